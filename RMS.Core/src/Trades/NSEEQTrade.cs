/*
 * Parses one comma-separated NSE equity trade line into a trade object and, in the same
 * constructor, registers it and posts it to the shared net-position maps in Variables. Only a
 * trade that parses without error and is dated on the business date with a positive rate is added
 * to the trade list, may trigger an SMS and is posted to the net positions. Positions are keyed by
 * client, ISIN and segment, and are seeded from the rate master, the BSE rate map and any
 * brought-forward holding. Separate peak maps feed per-segment and per-client peak-margin figures.
 * Cross-margin positions are keyed by segment, client and symbol.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using RMS.Logs;
using RMS.Global;
using RMS.Reports;
using RMS.Rate;
using RMS.Masters;
namespace RMS.Trades
{
    public class NSEEQTrade : TradeBase
    {
        /// <summary>
        /// Date-time pattern shared by the trade, modify and order timestamps; it is set only by
        /// the parsing constructor.
        /// </summary>
        private string _NSEEQDateFormat;
        /// <summary>
        /// Builds an empty trade with no parsing, registration or position update.
        /// </summary>
        public NSEEQTrade()
        {
        }

        /// <summary>
        /// Columns read are 0-3, 5-16, 19-21, 23 and an optional 24; columns 4, 17, 18 and 22 are
        /// ignored.
        /// </summary>
        public NSEEQTrade(string sTrade)
        {
            try
            {

                TradeExp = sTrade;
                _NSEEQDateFormat = "dd MMM yyyy HH:mm:ss";

                
                // A plain comma split, so a field holding a comma would shift every later column.
                char[] cArr = { ',' };
                string[] sTradeArr = sTrade.Split(cArr);
                Segment = "NSEEQ";
                TradeNo = sTradeArr[0].Trim();
                TradeStatus = sTradeArr[1].Trim();
                Symbol = sTradeArr[2].Trim();
                // OtherSymbol is the symbol part of the cross-margin key in AddToNetPositionCross.
                OtherSymbol = sTradeArr[2].Trim();
                Series = sTradeArr[3].Trim();
                InstrumentType = sTradeArr[5].Trim();
                BookType = sTradeArr[6].Trim();
                // Column 7 is only a first rate: column 12 overwrites it below unless the early
                // return fires.
                MarketRate = double.Parse(sTradeArr[7].Trim());


                // Returning here leaves the constructor entirely, so a trade with a blank or "0"
                // user ID is partly filled and is never listed or posted to any position.
                if (sTradeArr[8] == null || sTradeArr[8].Trim() == string.Empty || sTradeArr[8].Trim() == "" || sTradeArr[8].Trim() == "0") return;

                UserID = sTradeArr[8].Trim();

                Branch = sTradeArr[9].Trim();
                // Side code "2" is a sell and is stored as a negative quantity. For example, side
                // 2 with quantity 100 gives -100. This column is trimmed before the compare.
                if (sTradeArr[10].Trim() == "2")
                {
                    Quantity = (int.Parse(sTradeArr[11].Trim()) * -1);
                }
                else
                {
                    Quantity = int.Parse(sTradeArr[11].Trim());
                }

                MarketRate = double.Parse(sTradeArr[12].Trim());
                Pro = sTradeArr[13].Trim();
                OrgClientCode = sTradeArr[14].Trim();
                TraderID = sTradeArr[15].Trim();
                // Trader ID and Settlerid both come from column 15.
                Settlerid = sTradeArr[15].Trim();
                TrnType = sTradeArr[16].Trim();
                try
                {
                    // If this parse fails, TradeDate keeps whatever value it already had, and the
                    // business-date check below decides whether the trade is posted.
                    TradeDate = DateTime.ParseExact(sTradeArr[19].Trim(), _NSEEQDateFormat, Provider);
                }
                catch (Exception ex)
                {
                    LogWriter.Log(ex);


                }
                TradeTime = TradeDate.ToString("HH:mm:ss");
                // A bad modify or order time is only logged, like the trade date, so the fields
                // after it are still filled in.
                try
                {
                    ModifyTime = DateTime.ParseExact(sTradeArr[20].Trim(), _NSEEQDateFormat, Provider).ToString("HH:mm:ss");
                }
                catch (Exception ex)
                {
                    LogWriter.Log(ex);
                }
                // Order number is read between the two time columns; column 22 is skipped.
                OrderNo = sTradeArr[21].Trim();
                try
                {
                    OrderTime = DateTime.ParseExact(sTradeArr[23].Trim(), _NSEEQDateFormat, Provider).ToString("HH:mm:ss");
                }
                catch (Exception ex)
                {
                    LogWriter.Log(ex);
                }



                // CTCLID is taken only when the line has exactly 25 columns; any other count gives
                // an empty string.
                if (sTradeArr.Length != 25)
                {
                    CTCLID = "";
                }
                else
                {
                    CTCLID = sTradeArr[24].Trim();
                }


                // Net-position methods act only on trades with this source.
                TrnSource = "NORMAL";



            }
            catch (Exception ex)
            {
                // Any other parse failure, such as too few columns or a non-numeric quantity or
                // rate, is logged and the constructor returns without registering the trade.
                LogWriter.WriteLog(this, ex);


                LogWriter.WriteLog(this.Symbol + this.Series + "trade Error");
                return;
            }

            // Runs before the business-date check, so client-code mapping applies even to trades
            // that are not posted.
            UpdateClientCodeinTrade();
            if (Variables.cNSEEQTrade == null)
            {

                Variables.cNSEEQTrade = new List<NSEEQTrade>();
            }
            try
            {
                // Example: a trade dated on the business date at rate 0 is dropped, as is one with
                // a positive rate dated a day earlier.
                if (TradeDate.Date == Variables.BusinessDate.Date && MarketRate > 0)
                {





                    UpdateTrade();

                    Variables.cNSEEQTrade.Add(this);

                    ///SMS Sending

                    try
                    {
                        // Any exception while checking the flags or sending is logged only, so the
                        // net-position steps below still run.
                        if (Variables.cSegmentInfo[Segment].SMSOFTRADEREQ == "Y" && Variables.SmsBatchmode == "N" && Variables.para["SMSBATCHTIME"] == "N")
                        {


                            SendSms(Symbol + " " + (Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(Quantity).ToString() + "@" + MarketRate.ToString());

                        }
                    }
                    catch (Exception ex)
                    {
                        LogWriter.WriteLog(this, ex);
                    }



                    GetSegment();
                    AddToNetPosition();

                    // Cross-margin is posted both under the exchange client code from column 14
                    // and under ClientCode as it stands after UpdateClientCodeinTrade.
                    if (Variables.crossmargin == "Y")
                    {
                        AddToNetPositionCross(OrgClientCode);
                        AddToNetPositionCross(this.ClientCode);
                    }

                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Finds or creates the position for this client, ISIN and segment, then applies the trade
        /// to it with AddTrade. A new position is seeded from the NSE rate, the BSE rate for the
        /// same ISIN and any brought-forward holding, and is then stored. Exceptions are logged and
        /// not rethrown.
        /// </summary>
        private void AddToNetPosition()
        {
            NSEEQRate EQRate = null;
            BSEEQRate Bserate = null;
            EQNETPosition NetP = null;
            EQNETPosition EqHoldInfo = null;
            try
            {

                // TryGetValue leaves clnt at its default when the client code is not in the
                // master.
                Variables.cClientMaster.TryGetValue(ClientCode, out clnt);





                // Both shared maps are created on first use; the holding map is a plain
                // Dictionary, the position map a concurrent one.
                if (Variables.cEQHolding == null)
                {
                    Variables.cEQHolding = new Dictionary<string, EQNETPosition>();
                }
                if (Variables.cEQNETPosition == null)
                {
                    Variables.cEQNETPosition = new ConcurrentDictionary<string, EQNETPosition>();
                }

                if (TrnSource == "NORMAL")
                {

                    // If the rate map is null or the symbol+series is not in it, a rate is built
                    // from the trade price.
                    if (Variables.cNSEEQRateSymbol == null || !Variables.cNSEEQRateSymbol.TryGetValue(Symbol + Series, out EQRate))
                    {
                        EQRate = new NSEEQRate(Symbol, Series, MarketRate);
                    }

                    // Example key: client "C1", ISIN "X1" and segment "NSEEQ" give "C1X1NSEEQ";
                    // the holding lookup below uses the same format.
                    Variables.cEQNETPosition.TryGetValue(ClientCode + EQRate.ISINCode + Segment, out NetP);

                    // Buy positive and sell negative

                    if (EQRate != null)
                    {
                        Varmargin = EQRate.VarRate;


                        if (NetP == null)
                        {

                            NetP = new EQNETPosition();


                            NetP.ISINCode = EQRate.ISINCode;
                            NetP.ISINName = EQRate.Symbol;
                            NetP.UpperPriceBand = EQRate.UpperPriceBand;
                            NetP.LowerPriceBand = EQRate.LowerPriceBand;

                            NetP.Client = ClientCode;
                            NetP.Segment = Segment;

                            NetP.Ltp = EQRate.Ltp;
                            NetP.PreLtp = EQRate.PreclosePrice;
                            NetP.VarRate = EQRate.VarRate;

                            NetP.Group = Series;


                            // Charges are calculated and both rates tagged before the first
                            // AddTrade, so the trade is applied to a fully seeded position.
                            NetP.CalculateCharges();
                            NetP.TagNSEEQRate(ref EQRate);

                            NetP.AddTrade(this, Exchange);

                            NetP.Gsm = EQRate.GsmCat;


                            // The trade's ISIN is set only when this trade creates the position.
                            ISIN = NetP.ISINCode;
                            NetP.SetType = EQRate.SetType;



                            // A BSE rate for the same ISIN overrides the settlement type taken
                            // from the NSE rate.
                            if (Variables.cBSEEQRateIsin != null && Variables.cBSEEQRateIsin.ContainsKey(NetP.ISINCode))
                            {
                                Bserate = Variables.cBSEEQRateIsin[NetP.ISINCode];
                                NetP.SetType = Bserate.SetType;
                                NetP.TagBSEEQRate(ref Bserate);
                            }


                            // The brought-forward quantity, value and DP holding come from the
                            // prior holding, and the shared holding object is changed by setting
                            // its Group.
                            if (Variables.cEQHolding.TryGetValue(ClientCode + EQRate.ISINCode + Segment, out EqHoldInfo))
                            {

                                NetP.BfQty = EqHoldInfo.NetQty;
                                NetP.BfValue = EqHoldInfo.BfValue;
                                NetP.Poa_dpholding = EqHoldInfo.Poa_dpholding;


                                EqHoldInfo.Group = "NO";
                            }



                            Variables.cEQNETPosition.TryAdd(ClientCode + EQRate.ISINCode + Segment, NetP);
                        }
                        else
                        {
                            // An existing position gets rates attached only if it has no NSE rate
                            // yet; the BSE rate is tagged only in that case too.
                            if (NetP._nseeqrate == null)
                            {
                                NetP.TagNSEEQRate(ref EQRate);
                                if (Variables.cBSEEQRateIsin != null && Variables.cBSEEQRateIsin.ContainsKey(NetP.ISINCode))
                                {
                                    Bserate = Variables.cBSEEQRateIsin[NetP.ISINCode];
                                    NetP.TagBSEEQRate(ref Bserate);
                                }
                            }


                            NetP.AddTrade(this, Exchange);
                        }


                    }
                    else
                    {
                        LogWriter.WriteLog(Symbol + Series + "Scrip Code Not Found NSE EQ NORMAL\r\n");
                    }

                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }

        }

        /// <summary>
        /// Posts the trade to the separate peak position map, then computes peak margin by Type:
        /// "EXPEAK" for the whole segment, "PEAK" for this client only, and any other value
        /// computes nothing. Per client the figure is total VarMargin, plus the loss when total MTM
        /// is negative. Example: VarMargin 1000 with MTM -200 gives 1200, with MTM +300 gives 1000.
        /// </summary>
        public void AddToNetPositionPeak(string Type)
        {
            NSEEQRate EQRate = null;

            EQNETPosition NetP = null;

            try
            {

                Variables.cClientMaster.TryGetValue(ClientCode, out clnt);


                if (Variables.cPEQNETPosition == null)
                {
                    // The peak map is kept apart from cEQNETPosition, so peak figures do not
                    // change the main positions.
                    Variables.cPEQNETPosition = new ConcurrentDictionary<string, EQNETPosition>();
                }

                if (TrnSource == "NORMAL")
                {

                    if (Variables.cNSEEQRateSymbol != null && !Variables.cNSEEQRateSymbol.TryGetValue(Symbol + Series, out EQRate))
                    {
                        EQRate = new NSEEQRate(Symbol, Series, MarketRate);
                    }


                    Variables.cPEQNETPosition.TryGetValue(ClientCode + EQRate.ISINCode + Segment, out NetP);

                    // Buy positive and sell negative

                    if (EQRate != null)
                    {
                        Varmargin = EQRate.VarRate;

                        if (NetP == null)
                        {



                            NetP = new EQNETPosition();


                            NetP.ISINCode = EQRate.ISINCode;
                            NetP.ISINName = EQRate.Symbol;
                            NetP.UpperPriceBand = EQRate.UpperPriceBand;
                            NetP.LowerPriceBand = EQRate.LowerPriceBand;

                            NetP.Client = ClientCode;
                            NetP.Segment = Segment;

                            NetP.Ltp = EQRate.Ltp;
                            NetP.PreLtp = EQRate.PreclosePrice;
                            NetP.VarRate = EQRate.VarRate;

                            NetP.Group = Series;

                            // Unlike the main map, a new peak position gets no charges, rate
                            // tagging or brought-forward holding before the trade is added.
                            NetP.AddTrade(this, Exchange);
                            Variables.cPEQNETPosition.TryAdd(ClientCode + EQRate.ISINCode + Segment, NetP);

                        }
                        else
                        {
                            NetP.AddTrade(this, Exchange);
                        }

                    }
                    else
                    {
                        LogWriter.WriteLog(Symbol + Series + "Scrip Code Not Found NSE EQ NORMAL\r\n");
                    }



                }

                if (Type == "EXPEAK")
                {

                    var PeakMargin = from x in Variables.cPEQNETPosition where x.Value.Segment == Segment group x by x.Value.Client into g select new bh<string, double>(g.Key, g.Sum(c => c.Value.MTM) < 0 ? g.Sum(c => c.Value.VarMargin) - g.Sum(c => c.Value.MTM) : g.Sum(c => c.Value.VarMargin));


                    // The segment total is summed over all clients and passed to
                    // PeakMarginSegment's constructor; the instance is not kept here.
                    PeakMarginSegment PMH = new PeakMarginSegment(Segment, this.TradeTime, PeakMargin.Sum(x => x.varm));
                }
                else if (Type == "PEAK")
                {
                    var PeakMargin = from x in Variables.cPEQNETPosition where x.Value.Segment == Segment && x.Value.Client == ClientCode group x by x.Value.Client into g select new bh<string, double>(g.Key, g.Sum(c => c.Value.MTM) < 0 ? g.Sum(c => c.Value.VarMargin) - g.Sum(c => c.Value.MTM) : g.Sum(c => c.Value.VarMargin));

                    // The same formula, filtered to this client and passed to PeakMarginClient.
                    PeakMarginClient PMH = new PeakMarginClient(ClientCode, Segment, this.TradeTime, PeakMargin.Sum(x => x.varm));

                }

            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }

        }
        /// <summary>
        /// Does the same posting as the Type overload, then always computes both the segment-wide
        /// and the client-only peak margin at this trade's time.
        /// </summary>
        public void AddToNetPositionPeak()
        {
            NSEEQRate EQRate = null;

            EQNETPosition NetP = null;

            try
            {

                Variables.cClientMaster.TryGetValue(ClientCode, out clnt);


                if (Variables.cPEQNETPosition == null)
                {
                    Variables.cPEQNETPosition = new ConcurrentDictionary<string, EQNETPosition>();
                }

                if (TrnSource == "NORMAL")
                {

                    if (Variables.cNSEEQRateSymbol != null && !Variables.cNSEEQRateSymbol.TryGetValue(Symbol + Series, out EQRate))
                    {
                        EQRate = new NSEEQRate(Symbol, Series, MarketRate);
                    }


                    Variables.cPEQNETPosition.TryGetValue(ClientCode + EQRate.ISINCode + Segment, out NetP);

                    // Buy positive and sell negative

                    if (EQRate != null)
                    {
                        Varmargin = EQRate.VarRate;

                        if (NetP == null)
                        {



                            NetP = new EQNETPosition();


                            NetP.ISINCode = EQRate.ISINCode;
                            NetP.ISINName = EQRate.Symbol;
                            NetP.UpperPriceBand = EQRate.UpperPriceBand;
                            NetP.LowerPriceBand = EQRate.LowerPriceBand;

                            NetP.Client = ClientCode;
                            NetP.Segment = Segment;

                            NetP.Ltp = EQRate.Ltp;
                            NetP.PreLtp = EQRate.PreclosePrice;
                            NetP.VarRate = EQRate.VarRate;

                            NetP.Group = Series;

                            NetP.AddTrade(this, Exchange);
                            Variables.cPEQNETPosition.TryAdd(ClientCode + EQRate.ISINCode + Segment, NetP);

                        }
                        else
                        {
                            NetP.AddTrade(this, Exchange);
                        }

                    }
                    else
                    {
                        LogWriter.WriteLog(Symbol + Series + "Scrip Code Not Found NSE EQ NORMAL\r\n");
                    }



                }




                var PeakMargin = from x in Variables.cPEQNETPosition where x.Value.Segment == Segment group x by x.Value.Client into g select new bh<string, double>(g.Key, g.Sum(c => c.Value.MTM) < 0 ? g.Sum(c => c.Value.VarMargin) - g.Sum(c => c.Value.MTM) : g.Sum(c => c.Value.VarMargin));


                PeakMarginSegment PMH = new PeakMarginSegment(Segment, this.TradeTime, PeakMargin.Sum(x => x.varm));
                // Same formula as above, restricted to the current client before grouping.
                var PeakMargin1 = from x in Variables.cPEQNETPosition where x.Value.Segment == Segment && x.Value.Client == ClientCode group x by x.Value.Client into g select new bh<string, double>(g.Key, g.Sum(c => c.Value.MTM) < 0 ? g.Sum(c => c.Value.VarMargin) - g.Sum(c => c.Value.MTM) : g.Sum(c => c.Value.VarMargin));

                PeakMarginClient PMHC = new PeakMarginClient(ClientCode, Segment, this.TradeTime, PeakMargin1.Sum(x => x.varm));

            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }

        }

        /// <summary>
        /// Applies the trade twice through AddToNetPosition: first under the current client with
        /// Modify set to "MODI", then under NewClientCode with Modify holding the previous client
        /// code. How each pass changes the position is left to AddTrade's use of Modify.
        /// </summary>
        public void ModiFyTrade(string NewClientCode)
        {
            try
            {

                Modify = "MODI";
                this.AddToNetPosition();
                // Modify must capture the old client code before ClientCode is overwritten on the
                // next line.
                Modify = ClientCode;
                ClientCode = NewClientCode;
                this.AddToNetPosition();
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }


        /// <summary>
        /// Finds or creates the cross-margin entry for the given client and posts the signed
        /// quantity and rate with the current Modify value.
        /// </summary>
        public void AddToNetPositionCross(string clnt)
        {
            EqNetPosCross CrossM = null;
            if (Variables.cCrossNetEq == null)
            {
                Variables.cCrossNetEq = new ConcurrentDictionary<string, EqNetPosCross>();
            }
            // The key joins the parts with no separator: segment "NSEEQ", client "C1" and symbol
            // "ABC" give "NSEEQC1ABC".
            Variables.cCrossNetEq.TryGetValue(Segment + clnt + OtherSymbol, out CrossM);

            if (CrossM == null)
            {
                CrossM = new EqNetPosCross();
                CrossM.ClientCode = clnt;
                CrossM.Segment = Segment;
                CrossM.Symbol = OtherSymbol;
                Variables.cCrossNetEq.TryAdd(Segment + clnt + OtherSymbol, CrossM);
            }

            // A sell reaches here as a negative Quantity, because the sign is applied at parse
            // time.
            CrossM.addtrade(Modify, Quantity, this.MarketRate);
        }


    }
}
