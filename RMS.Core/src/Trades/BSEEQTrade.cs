/*
 * Turns one delimited BSE equity trade line into a trade object and folds it into process-wide
 * position tables. The constructor parses the line and keeps the trade only if it is dated on the
 * business day with a positive price. A kept trade is appended to the global trade list, may
 * trigger an SMS, and updates the equity net position keyed by client, ISIN and segment; when
 * cross margin is on, it also updates cross positions keyed by segment, client and symbol. The
 * peak methods fill a separate peak position table and total variable margin per client or per
 * segment. ModiFyTrade posts a trade twice, switching the client code in between, and every shared
 * collection is created on first use.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using RMS.Rate;
using RMS.Logs;
using RMS.Global;
using RMS.Reports;
using RMS.Masters;

namespace RMS.Trades
{
    /// <summary>
    /// Equity trade for the BSEEQ segment, built from one exchange file line and posted to the
    /// shared position tables held in Global.Variables.
    /// </summary>
    public class BSEEQTrade : TradeBase
    {
        /// <summary>
        /// Date format used only for comma-delimited files; the constructor sets it before parsing,
        /// while pipe files use a literal slash format instead.
        /// </summary>
        private string _BSEEQDateFormat1;

        /*----------------------------------------Constructor to bind data members from BSE file---------------------------------------*/

        public BSEEQTrade()
        {

        }

        /// <summary>
        /// Parses sTrade by fixed column positions, so a line with fewer than 22 fields fails
        /// inside the first try, gets logged, and the trade is neither kept nor posted.
        /// </summary>
        public BSEEQTrade(string sTrade)
        {
            try
            {
                TradeExp = sTrade;
                _BSEEQDateFormat1 = "yyyy-MM-dd";

                // The delimiter follows a global setting: exactly "PIPE" splits on '|', and any
                // other value, including null, splits on commas.
                char[] Physe;
                if (Global.Variables.BseOnlineEqFileDeli == "PIPE")
                {
                    Physe = new char[] { '|' };
                }
                else
                {
                    Physe = new char[] { ',' };
                }

                string[] aTradeElements = sTrade.Split(Physe);

                Segment = "BSEEQ";
                // Scrip code and column 14 are joined with no separator, so "100" and "77" give
                // trade number "10077".
                TradeNo = aTradeElements[2].Trim() + aTradeElements[14].Trim();
                TradeStatus = aTradeElements[20].Trim();
                Symbol = aTradeElements[2].Trim();
                OtherSymbol = Symbol;
                // Dividing the price column by 100 turns a file value of "12345" into a rate of
                // 123.45.
                MarketRate = (double.Parse(aTradeElements[4].Trim())) / 100;
                UserID = aTradeElements[1].Trim();

                // Column 13 is trimmed before comparing, so "S " with padding counts as a sell.
                if (aTradeElements[13].Trim() == "S")
                {
                    // Sells are stored as negative quantities, so "S" with 50 in column 5 gives
                    // -50, and every other side value stays positive.
                    Quantity = Int32.Parse(aTradeElements[5].Trim()) * -1;
                }
                else
                {
                    Quantity = Int32.Parse(aTradeElements[5].Trim());
                }

                // Column 15 maps CLIENT to "1" and OWN to "2"; anything else, blank included,
                // becomes "3".
                if (aTradeElements[15].Trim() == "CLIENT")
                {
                    Pro = "1";
                }
                else if (aTradeElements[15].Trim() == "OWN")
                {
                    Pro = "2";
                }
                else
                {
                    Pro = "3";
                }

                OrgClientCode = aTradeElements[10].Trim();

                // Pipe files write the date with slashes and comma files with dashes; a mismatch
                // throws and the trade is dropped.
                if (Global.Variables.BseOnlineEqFileDeli == "PIPE")
                {
                    TradeDate = DateTime.ParseExact(aTradeElements[9].Trim(), "yyyy/MM/dd", Provider);
                }
                else
                {
                    TradeDate = DateTime.ParseExact(aTradeElements[9].Trim(), _BSEEQDateFormat1, Provider);
                }
                TradeTime = aTradeElements[8].Trim();
                OrderNo = aTradeElements[11].Trim();

                // A blank order time column becomes midnight, so OrderTime is never empty after a
                // successful parse.
                if (aTradeElements[19].Trim() == "")
                {
                    OrderTime = "00:00:00";
                }
                else
                {
                    if (Global.Variables.BseOnlineEqFileDeli == "PIPE")
                    {
                        // In pipe files, column 19 is kept whole and untrimmed.
                        OrderTime = aTradeElements[19].ToString();
                    }
                    else
                    {
                        // Comma files carry a date-time stamp here; characters 11 to 18 are the
                        // eight-character HH:mm:ss part, and a value shorter than 19 characters
                        // throws and drops the trade.
                        OrderTime = aTradeElements[19].Substring(11, 8);
                    }
                }
                // Index 21 is the highest column read, so it sets the 22-field minimum noted
                // above.
                CTCLID = aTradeElements[21].Trim();
                TrnSource = "NORMAL";
                Series = aTradeElements[17].Trim();
            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog(this, ex);
                return;
            }

            // Runs outside the parse try, but only once parsing has succeeded.
            UpdateClientCodeinTrade();
            // The global list is created even when this trade is later rejected, so later readers
            // of it see an empty list rather than null.
            if (Global.Variables.cBSEEQTrade == null)
                Global.Variables.cBSEEQTrade = new List<BSEEQTrade>();

            /// Gracefully fail and throw out dated/erraneous trades
            try
            {   
               
                // Only trades on the business day with a positive rate are kept.
                if ((this.TradeDate.Date == Global.Variables.BusinessDate.Date) && (MarketRate > 0))
                {
                    UpdateTrade();
                    Global.Variables.cBSEEQTrade.Add(this);
                    
                    // Indexing cSegmentInfo throws if the segment is missing, which lands in the
                    // catch below after the trade is already in the list but before any position
                    // is built.
                    if (Global.Variables.cSegmentInfo[Segment].SMSOFTRADEREQ == "Y")
                    {
                        if ((Global.Variables.SmsBatchmode == "N") && (Global.Variables.para["SMSBATCHTIME"] == "N"))
                            SendSms(Symbol + " " + (Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(Quantity).ToString() + "@" + (MarketRate.ToString()));
                    }

                    // Runs after the trade is listed and before its positions are built.
                    GetSegment();
                    AddToNetPosition();
                    if (Global.Variables.crossmargin == "Y")
                    {
                        // The trade is posted to the cross position of the file's original client
                        // code and then to that of the current ClientCode.
                        AddToNetPositionCross(OrgClientCode);
                        AddToNetPositionCross(this.ClientCode);
                    }
                }

            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog(this, ex);
            }
        }

        /*----------------------------------------Adding Trade to NETPosition--------------------------------------------------------*/
        private void AddToNetPosition()
        {
            // Builds or updates the net position under the key ClientCode + ISIN + Segment, so
            // ClientCode must be final before this runs; any failure is logged and leaves the
            // tables as they were at that point.
            BSEEQRate OBSEEQRate = null;
            NSEEQRate OnseRate = null;
            EQNETPosition aNetPosition = null;
            EQNETPosition Holding = null;

            try
            {
                // The client master entry, if any, is stored in the inherited clnt field; a
                // missing client leaves it null without stopping the posting.
                Global.Variables.cClientMaster.TryGetValue(ClientCode, out this.clnt);

                if (Global.Variables.cEQHolding == null)
                {
                    Global.Variables.cEQHolding = new Dictionary<string, EQNETPosition>();
                }

                if (Global.Variables.cEQNETPosition == null)
                {
                    Global.Variables.cEQNETPosition = new ConcurrentDictionary<string, EQNETPosition>();
                }

                // Only trades whose source is "NORMAL" reach the position tables; any other source
                // exits this method with nothing posted.
                if (TrnSource == "NORMAL")
                {
                    // When the token table is null or does not hold the scrip code, a rate built
                    // from the trade's own price stands in.
                    if (Global.Variables.cBSEEQRateToken != null)
                    {
                        // The symbol must parse as an integer scrip code; a non-numeric symbol
                        // throws a FormatException, which is logged, and no position is built.
                        if (Global.Variables.cBSEEQRateToken.TryGetValue(int.Parse(Symbol.Trim()), out OBSEEQRate))
                        {
                            OBSEEQRate = Global.Variables.cBSEEQRateToken[int.Parse(Symbol.Trim())];
                        }
                        else
                        {
                            // With no rate entry for the scrip, a rate built from the symbol and
                            // this trade's own price stands in, so the ISIN and bands come from
                            // that object.
                            OBSEEQRate = new BSEEQRate(Symbol.Trim(), MarketRate);
                        }
                    }
                    else
                    {
                        OBSEEQRate = new BSEEQRate(Symbol.Trim(), MarketRate);
                    }
                    Global.Variables.cEQNETPosition.TryGetValue(ClientCode + OBSEEQRate.ISINCode + Segment, out aNetPosition);

                    Varmargin = OBSEEQRate.VarRate;
                    if (aNetPosition == null)
                    {
                        aNetPosition = new EQNETPosition();
                        aNetPosition.VarRate = OBSEEQRate.VarRate;
                        aNetPosition.ISINCode = OBSEEQRate.ISINCode;
                        aNetPosition.ISINName = OBSEEQRate.ISINName;
                        aNetPosition.UpperPriceBand = OBSEEQRate.UpperPriceBand;
                        aNetPosition.LowerPriceBand = OBSEEQRate.LowerPriceBand;
                        aNetPosition.Client = ClientCode;
                        aNetPosition.Segment = Segment;
                        aNetPosition.Ltp = OBSEEQRate.Ltp;
                        aNetPosition.PreLtp = OBSEEQRate.PreclosePrice;
                        aNetPosition.Group = Series;
                        // Charges are calculated on the new position before its first trade is
                        // added.
                        aNetPosition.CalculateCharges();
                        aNetPosition.AddTrade(this, Exchange);

                        aNetPosition.Gsm = OBSEEQRate.GsmCat;

                        aNetPosition.SetType = OBSEEQRate.SetType;

                        this.ISIN = aNetPosition.ISINCode;

                        if (OBSEEQRate != null)
                        {
                            aNetPosition.TagBSEEQRate(ref OBSEEQRate);


                            // When the NSE rate table holds the same ISIN, the NSE settlement type
                            // replaces the BSE one and the NSE rate is tagged alongside.
                            if ((Global.Variables.cNSEEQRateIsin != null) && (Global.Variables.cNSEEQRateIsin.ContainsKey(aNetPosition.ISINCode)))
                            {
                                OnseRate = Global.Variables.cNSEEQRateIsin[aNetPosition.ISINCode];
                                aNetPosition.SetType = OnseRate.SetType;
                                aNetPosition.TagNSEEQRate(ref OnseRate);

                            }


                        }
                        else
                        {
                            Logs.LogWriter.WriteLog(Symbol + Series + "Scrip Code Not Found BSE EQ NORMAL" + "\r\n");
                        }

                        // A matching holding supplies the brought-forward quantity, value and DP
                        // holding; the holding's Group is then set to "NO".
                        if (Global.Variables.cEQHolding.TryGetValue(ClientCode + OBSEEQRate.ISINCode + Segment, out Holding))
                        {
                            aNetPosition.BfQty = Holding.NetQty;
                            aNetPosition.BfValue = Holding.BfValue;
                            aNetPosition.Poa_dpholding = Holding.Poa_dpholding;
                            Holding.Group = "NO";

                        }
                        // If the key is already present, TryAdd leaves the stored position in
                        // place and returns false, and this new object is not kept.
                        Global.Variables.cEQNETPosition.TryAdd(ClientCode + OBSEEQRate.ISINCode + Segment, aNetPosition);

                    }
                    else
                    {
                        // An existing position gets a BSE rate tagged only if it has none, so the
                        // first rate tagged stays in place.
                        if (aNetPosition._bseeqrate == null)
                        {

                            aNetPosition.TagBSEEQRate(ref OBSEEQRate);
                            if ((Global.Variables.cNSEEQRateIsin != null) && (Global.Variables.cNSEEQRateIsin.ContainsKey(aNetPosition.ISINCode)))
                            {
                                OnseRate = Global.Variables.cNSEEQRateIsin[aNetPosition.ISINCode];
                                aNetPosition.TagNSEEQRate(ref OnseRate);

                            }
                        }
                        aNetPosition.AddTrade(this, Exchange);
                    }
                }


            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog(this, ex);
            }
        }
        /*----------------------------------------------------------------------------------------------------------------------------*/
        public void AddToNetPositionPeak(string Type)
        {
            BSEEQRate OBSEEQRate = null;
            EQNETPosition aNetPositionpeak = null;

            try
            {
                Global.Variables.cClientMaster.TryGetValue(ClientCode, out this.clnt);


                if (Global.Variables.cPEQNETPosition == null)
                {
                    Global.Variables.cPEQNETPosition = new ConcurrentDictionary<string, EQNETPosition>();
                }

                if (TrnSource == "NORMAL")
                {
                    if (Global.Variables.cBSEEQRateToken != null)
                    {
                        if (Global.Variables.cBSEEQRateToken.TryGetValue(int.Parse(Symbol.Trim()), out OBSEEQRate))
                        {
                            OBSEEQRate = Global.Variables.cBSEEQRateToken[int.Parse(Symbol.Trim())];
                        }
                        else
                        {
                            OBSEEQRate = new BSEEQRate(Symbol.Trim(), MarketRate);
                        }
                    }
                    // A null token table leaves the rate null here, which throws and is logged
                    // before any peak position changes.
                    Global.Variables.cPEQNETPosition.TryGetValue(ClientCode + OBSEEQRate.ISINCode + Segment, out aNetPositionpeak);

                    Varmargin = OBSEEQRate.VarRate;
                    if (aNetPositionpeak == null)
                    {
                        aNetPositionpeak = new EQNETPosition();
                        aNetPositionpeak.VarRate = OBSEEQRate.VarRate;
                        aNetPositionpeak.ISINCode = OBSEEQRate.ISINCode;
                        aNetPositionpeak.ISINName = OBSEEQRate.ISINName;
                        aNetPositionpeak.UpperPriceBand = OBSEEQRate.UpperPriceBand;
                        aNetPositionpeak.LowerPriceBand = OBSEEQRate.LowerPriceBand;
                        aNetPositionpeak.Client = ClientCode;
                        aNetPositionpeak.Segment = Segment;
                        aNetPositionpeak.Ltp = OBSEEQRate.Ltp;
                        aNetPositionpeak.PreLtp = OBSEEQRate.PreclosePrice;
                        aNetPositionpeak.Group = Series;
                        aNetPositionpeak.AddTrade(this, Exchange);

                        Global.Variables.cPEQNETPosition.TryAdd(ClientCode + OBSEEQRate.ISINCode + Segment, aNetPositionpeak);

                    }
                    else
                    {
                        aNetPositionpeak.AddTrade(this, Exchange);

                    }
                }

                if (Type == "EXPEAK")
                {

                    //Total VarMargin
                    var ttvarmr = from m1 in Global.Variables.cPEQNETPosition
                                  where m1.Value.Segment == Segment
                                  group m1 by m1.Value.Client into g
                                  select new { client = g.Key, varm = g.Sum(c => c.Value.MTM) < 0 ? g.Sum(c => c.Value.VarMargin) - g.Sum(c => c.Value.MTM) : g.Sum(c => c.Value.VarMargin) };

                    // EXPEAK totals all clients in the segment and builds a segment peak record
                    // stamped with this trade's time.
                    PeakMarginSegment aNetPositionpeakSEG = new PeakMarginSegment(Segment, TradeTime, ttvarmr.Sum(x => x.varm));



                }
                else if (Type == "PEAK")
                {
                    //Total VarMargin
                    var ttvarmr = from m1 in Global.Variables.cPEQNETPosition
                                  where m1.Value.Segment == Segment && m1.Value.Client == ClientCode
                                  group m1 by m1.Value.Client into g
                                  select new { client = g.Key, varm = g.Sum(c => c.Value.MTM) < 0 ? g.Sum(c => c.Value.VarMargin) - g.Sum(c => c.Value.MTM) : g.Sum(c => c.Value.VarMargin) };

                    PeakMarginClient aNetPositionpeakseg = new PeakMarginClient(ClientCode, Segment, TradeTime, ttvarmr.Sum(x => x.varm));

                }

            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog(this, ex);
            }
        }
        /*----------------------------------------------------------------------------------------------------------------------------*/
        public void AddToNetPositionPeak()
        {
            BSEEQRate OBSEEQRate = null;
            EQNETPosition aNetPositionpeak = null;

            try
            {
                Global.Variables.cClientMaster.TryGetValue(ClientCode, out this.clnt);


                if (Global.Variables.cPEQNETPosition == null)
                {
                    Global.Variables.cPEQNETPosition = new ConcurrentDictionary<string, EQNETPosition>();
                }

                if (TrnSource == "NORMAL")
                {
                    if (Global.Variables.cBSEEQRateToken != null)
                    {
                        if (Global.Variables.cBSEEQRateToken.TryGetValue(int.Parse(Symbol.Trim()), out OBSEEQRate))
                        {
                            OBSEEQRate = Global.Variables.cBSEEQRateToken[int.Parse(Symbol.Trim())];
                        }
                        else
                        {
                            OBSEEQRate = new BSEEQRate(Symbol.Trim(), MarketRate);
                        }
                    }
                    Global.Variables.cPEQNETPosition.TryGetValue(ClientCode + OBSEEQRate.ISINCode + Segment, out aNetPositionpeak);

                    Varmargin = OBSEEQRate.VarRate;
                    if (aNetPositionpeak == null)
                    {
                        aNetPositionpeak = new EQNETPosition();
                        aNetPositionpeak.VarRate = OBSEEQRate.VarRate;
                        aNetPositionpeak.ISINCode = OBSEEQRate.ISINCode;
                        aNetPositionpeak.ISINName = OBSEEQRate.ISINName;
                        aNetPositionpeak.UpperPriceBand = OBSEEQRate.UpperPriceBand;
                        aNetPositionpeak.LowerPriceBand = OBSEEQRate.LowerPriceBand;
                        aNetPositionpeak.Client = ClientCode;
                        aNetPositionpeak.Segment = Segment;
                        aNetPositionpeak.Ltp = OBSEEQRate.Ltp;
                        aNetPositionpeak.PreLtp = OBSEEQRate.PreclosePrice;
                        aNetPositionpeak.Group = Series;
                        aNetPositionpeak.AddTrade(this, Exchange);

                        Global.Variables.cPEQNETPosition.TryAdd(ClientCode + OBSEEQRate.ISINCode + Segment, aNetPositionpeak);

                    }
                    else
                    {
                        aNetPositionpeak.AddTrade(this, Exchange);

                    }
                }

                //Total VarMargin
                var ttvarmr = from m1 in Global.Variables.cPEQNETPosition
                              where m1.Value.Segment == Segment
                              group m1 by m1.Value.Client into g
                              select new { client = g.Key, varm = g.Sum(c => c.Value.MTM) < 0 ? g.Sum(c => c.Value.VarMargin) - g.Sum(c => c.Value.MTM) : g.Sum(c => c.Value.VarMargin) };

                PeakMarginSegment aNetPositionpeakSEG = new PeakMarginSegment(Segment, TradeTime, ttvarmr.Sum(x => x.varm));

                // Same margin rule as the segment total, filtered to this client, so it has at
                // most one group.
                var ttvarm = from m1 in Global.Variables.cPEQNETPosition
                             where m1.Value.Segment == Segment && m1.Value.Client == ClientCode
                             group m1 by m1.Value.Client into g
                             select new { client = g.Key, varm = g.Sum(c => c.Value.MTM) < 0 ? g.Sum(c => c.Value.VarMargin) - g.Sum(c => c.Value.MTM) : g.Sum(c => c.Value.VarMargin) };

                PeakMarginClient aNetPositionpeakseg = new PeakMarginClient(ClientCode, Segment, TradeTime, ttvarm.Sum(x => x.varm));
                
            }
            catch (Exception ex)
            {
                Logs.LogWriter.WriteLog(this, ex);
            }
        }
        /*------------------------------------------------------------------*/
        public void ModiFyTrade(string NewClientCode)
        {
            try
            {
                // The first posting runs under the old client code with Modify set to "MODI".
                Modify = "MODI";
                AddToNetPosition();
                // For the second posting, Modify holds the previous client code and ClientCode is
                // switched to the new one.
                Modify = ClientCode;
                ClientCode = NewClientCode;
                // The business-date and rate checks of the constructor are not applied again here.
                AddToNetPosition();
            }
            catch  (Exception ex)
            {
                Logs.LogWriter.Log(ex);
            }

        }

        /// <summary>
        /// Keyed by Segment + client + OtherSymbol with no separators, so "BSEEQ", "C1" and "100"
        /// give "BSEEQC1100"; the signed quantity, price and current Modify value are passed on to
        /// addtrade.
        /// </summary>
        public void AddToNetPositionCross(string clnt)
        {
            EqNetPosCross aNetPositionCross = null;
            if (Global.Variables.cCrossNetEq == null)
            {
                Global.Variables.cCrossNetEq = new ConcurrentDictionary<string, EqNetPosCross>();
            }
            Global.Variables.cCrossNetEq.TryGetValue(Segment + clnt + OtherSymbol, out aNetPositionCross);
            if (aNetPositionCross == null)
            {
                // A new cross position starts with only client, segment and symbol set before the
                // trade is added below.
                aNetPositionCross = new EqNetPosCross();
                aNetPositionCross.ClientCode = clnt;
                aNetPositionCross.Segment = Segment;
                aNetPositionCross.Symbol = OtherSymbol;
                Global.Variables.cCrossNetEq.TryAdd(Segment + clnt + OtherSymbol, aNetPositionCross);

            }
            aNetPositionCross.addtrade(Modify, Quantity, MarketRate);

        }
    }
}
