/*
 * Turns NSE commodity trade records into trade objects and posts them into shared net-position
 * dictionaries held in Variables. The string constructor parses one comma-separated line by fixed
 * field index. Only a trade dated on the business date is added to Variables.cNSECOMTrade and
 * posted through AddToNetPosition. The DataRow constructor fills its fields through PS03Position
 * and posts at once. AddToNetPosition feeds up to four dictionaries (client, brought-forward,
 * exchange, date-range), each keyed by a string built from the contract fields, and attaches the
 * contract's NSECOMRate when Variables.cNSECOMRateSymbol holds it. The peak-margin methods post
 * into separate peak dictionaries, and ModiFyTrade posts the same trade twice to move it to
 * another client.
 */
using System;
using System.Data;
using RMS.Global;
using RMS.Logs;
using RMS.Rate;
using RMS.Reports;
using Oracle.ManagedDataAccess.Client;


namespace RMS.Trades
{
    /// <summary>
    /// The trade fields, Provider, clnt, Series and the CreateNewNetPosition helpers used here come
    /// from FOTradeBase. This class adds the parsing of the NSE commodity line and the posting
    /// keyed on NSECOMRate lookups.
    /// </summary>
    public class NSECOMTrade : FOTradeBase
    {
        /// <summary>
        /// Holds the timestamp format for fields 21, 22 and 25. Only the string constructor sets
        /// it, so it stays null for objects built from a DataRow or with the empty constructor.
        /// </summary>
        private string _NSECOMDateFormat;
        /// <summary>
        /// Expiry format, applied after every space is removed from field 4, so an expiry written
        /// with spaces between day, month and year still parses.
        /// </summary>
        private string _NSECOMDateFormat1;

        //This is the constructor for the NSE commodity trade. It gets the messages as parameter and parse it and saves it in the class properties
        public NSECOMTrade()
        {

        }
        /// <summary>
        /// Indexes up to 24 are read, so a shorter line throws once an absent field is reached. The
        /// outer catch logs it, and the half-filled object is never listed or posted.
        /// </summary>
        public NSECOMTrade(string sTrade)
        {
            try
            {

                _NSECOMDateFormat = "dd MMM yyyy HH:mm:ss";
                _NSECOMDateFormat1 = "ddMMMyyyy";
                
                char[] delimiter = { ',' };
                // Split keeps empty entries, so a blank column still takes its slot and the field
                // positions never shift.
                string[] aTrade = sTrade.Split(delimiter);

                Segment = "NSECOM";

                TradeNo = aTrade[0].Trim();
                TradeStatus = aTrade[1].Trim();
                Symbol = aTrade[3].Trim();
                OtherSymbol = aTrade[3].Trim();
                // A malformed expiry throws FormatException here, and the outer catch logs it
                // before any position is touched.
                ExpiryDate = DateTime.ParseExact(aTrade[4].Trim().Replace(" ", ""), _NSECOMDateFormat1, Provider);
                // A blank strike gives 0, which appears as "0.0000" in the position and rate keys.
                if (aTrade[5].Trim().Length > 0)
                {
                    StrikePrice = double.Parse(aTrade[5].Trim());
                }
                else
                {
                    StrikePrice = 0;
                }
                InstrumentType = aTrade[2].Trim();

                // OptionType ends as the trimmed field 6, except that blank, "XX" and "FF" all
                // become "FX". For example, "CE" stays "CE", while "" and "FF" give "FX". FX is
                // the value treated as the non-option case in the SMS text and in the PS03
                // previous-close rule.
                if (aTrade[6].Trim().Length > 0)
                {
                    OptionType = aTrade[6].Trim();
                }
                if (aTrade[6].Trim() == "XX" || aTrade[6].Trim() == "FF")
                {
                    OptionType = "FX";
                }
                if (OptionType == null || OptionType == "")
                {
                    OptionType = "FX";
                }

                // The field is compared before trimming, so a field of only spaces is not empty
                // here and BookType becomes the empty string after Trim.
                if(aTrade[9] == string.Empty)
                {
                    BookType = "RL";
                }
                else
                {
                    BookType = aTrade[9].Trim();
                }

                // Field 15 is parsed before the user check, so a bad rate throws even for a trade
                // that would otherwise return early.
                MarketRate = double.Parse(aTrade[15].Trim());
                // A blank or "0" user id ends the constructor here. The trade keeps only the
                // fields set so far and is neither listed nor posted.
                if (aTrade[11] == null || aTrade[11].Trim() == string.Empty || aTrade[11].Trim() == "" || aTrade[11].Trim() == "0")
                {
                    return;
                }
                UserID = aTrade[11].Trim();
                Branch = aTrade[12].Trim();

                // The trimmed value "2" makes a sell, so " 2" is a sell too. Every other value is
                // treated as a buy. Sells are stored as negative quantities, so a sell of 5
                // becomes -5.
                if (aTrade[13].Trim() == "2") // 2 - SELL
                    Quantity = Int32.Parse(aTrade[14].Trim()) * -1;
                else// 1 - BUY
                    Quantity = Int32.Parse(aTrade[14].Trim());

                // Pro, OrgClientCode and Settlerid come straight from fields 16 to 18. The CM rule
                // below may still rewrite OrgClientCode.
                Pro = aTrade[16].Trim();
                OrgClientCode = aTrade[17].Trim();
                Settlerid = aTrade[18].Trim();
                TraderID = "";
                TrnType = aTrade[10].Trim();
                // TradeDate supplies both the trading day, which is compared with the business
                // date below, and TradeTime. ModifyTime keeps only the clock part of field 22.
                TradeDate = DateTime.ParseExact(aTrade[21].Trim(), _NSECOMDateFormat, Provider);
                TradeTime = TradeDate.ToString("HH:mm:ss");
                ModifyTime = DateTime.ParseExact(aTrade[22].Trim(), _NSECOMDateFormat, Provider).ToString("HH:mm:ss");
                OrderNo = aTrade[23].Trim();
                TmCode = aTrade[24].Trim();
                // When the CM parameter is Y and TmCode is not NIL in any letter case,
                // OrgClientCode is rewritten. If TmCode differs from Settlerid, it becomes
                // Settlerid. Otherwise it becomes TmCode, a hyphen and the old value: TmCode and
                // Settlerid both "T1" with client "C9" gives "T1-C9". The two tests exclude each
                // other because the first changes neither TmCode nor Settlerid.
                if (Variables.para["CM"] == "Y" && TmCode != null && TmCode.ToUpper() != "NIL" && TmCode != Settlerid)
                {
                    OrgClientCode = Settlerid;
                }
                if (Variables.para["CM"] == "Y" && TmCode != null && TmCode.ToUpper() != "NIL" && TmCode == Settlerid)
                {
                    OrgClientCode = TmCode + "-" + OrgClientCode;
                }
                TrnSource = "NORMAL";
                // Only a 27-field line carries an order time and CTCLID. Any other length, such as
                // 25 or 28 fields, falls back to the trade time and an empty CTCLID. Hyphens in
                // field 25 become spaces so it matches the same timestamp format as fields 21 and
                // 22.
                if (aTrade.Length == 27)
                {
                    if (aTrade[25] != null && aTrade[25].Trim().Length > 0)
                    {
                        OrderTime = DateTime.ParseExact(aTrade[25].Trim().Replace("-", " "), _NSECOMDateFormat, Provider).ToString("HH:mm:ss");
                    }
                    else
                        OrderTime = TradeDate.ToString("HH:mm:ss");
                    if (aTrade[26] != null)
                    {
                        CTCLID = aTrade[26].Trim();
                    }
                    else
                        CTCLID = "";
                }
                else
                {
                    OrderTime = TradeDate.ToString("HH:mm:ss");
                    CTCLID = "";
                }
                // Called before any posting, since AddToNetPosition keys on ClientCode and this
                // constructor never sets ClientCode directly.
                UpdateClientCodeinTrade();

                if (Variables.cNSECOMTrade == null)
                {
                    Variables.cNSECOMTrade = new System.Collections.Generic.List<NSECOMTrade>();
                }
               
                try
                {

                    // Trades from any other day are parsed but left out of the list, the positions
                    // and the SMS. A posting error is caught by the inner catch, so the trade may
                    // already be in the list when posting fails.
                    if (TradeDate.Date == Variables.BusinessDate.Date)
                    {
                        UpdateTrade();
                        Variables.cNSECOMTrade.Add(this);
                        GetSegment();
                        AddToNetPosition();
                        if (Variables.cSegmentInfo[Segment].SMSOFTRADEREQ == "Y" && Variables.para["SMSBATCHTIME"] == "N")
                        {
                            SendSms(Symbol + " " + ExpiryDate.ToString("MMM-yyyy") + " " + (OptionType != "FX" ? OptionType + StrikePrice.ToString() : "") + (Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(Quantity).ToString() + "@" + MarketRate.ToString());
                        }
                    }

                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(this, ex);
                }

            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Rebuilds a trade from a data row through PS03Position and posts it straight to the net
        /// positions. There is no business-date check and no entry in Variables.cNSECOMTrade.
        /// Errors go to LogWriter.Log rather than WriteLog.
        /// </summary>
        public NSECOMTrade(DataRow dr)
        {
            try
            {
                PS03Position(dr);
                UpdateClientCodeinTrade();
                AddToNetPosition();
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
       
        //This method adds the trade to the current netposition dictionary
        private void AddToNetPosition()
        {
            // Rate is shared across all the steps below. A TryGetValue miss resets it to null, but
            // a step that skips its lookup keeps whatever an earlier step found.
            NSECOMRate Rate = null;

            FONETPosition pst = null;
            FONETPosition pstex = null;
            FONETPosition pstbf = null;
            FONETPosition pstdtrng = null;
            try
            {
                // Fills the inherited clnt field, which is null when the client code is unknown.
                // The lookup result is not checked here.
                Variables.cClientMaster.TryGetValue(ClientCode, out clnt);
                // Each dictionary is created on first use, so the first trade posted builds all
                // four.
                if (Variables.cFONETPosition == null)
                {
                    Variables.cFONETPosition = new System.Collections.Concurrent.ConcurrentDictionary<string, FONETPosition>();
                }

                if (Variables.cFONETBFPosition == null)
                {
                    Variables.cFONETBFPosition = new System.Collections.Concurrent.ConcurrentDictionary<string, FONETPosition>();
                }

                if (Variables.cFONETPositionExchange == null)
                {
                    Variables.cFONETPositionExchange = new System.Collections.Concurrent.ConcurrentDictionary<string, FONETPosition>();
                }


                

                if (Variables.cFONETPositiondtrng == null)
                {
                    Variables.cFONETPositiondtrng = new System.Collections.Concurrent.ConcurrentDictionary<string, FONETPosition>();
                }
                
                
                // The key joins client code, instrument, symbol, expiry as ddMMyyyy, option type,
                // strike with four decimals and segment; a strike of 100 adds "100.0000". The rate
                // key is the same without the client code and segment. Any field changed after
                // posting, as in ModiFyTrade, yields a different key.
                Variables.cFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out pst);
                if (pst == null)
                {
                    // A new position is stored, and the trade posted to it, even when no rate
                    // exists for the contract yet; a later trade tags the rate once it is loaded.
                    CreateNewNetPosition(ref pst);                    
                    if(Variables.cNSECOMRateSymbol!=null)
                    Variables.cNSECOMRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out Rate);
                    if (Rate != null)
                    {
                        // For a PS03 trade, the trade's own MarketRate is replaced by the previous
                        // close before it is posted, unless average-rate mode is on. With both
                        // average-rate flags on, only FX contracts still take the previous close.
                        if (TrnSource == "PS03")
                        {
                            if (!Variables.NetPositionAvgRate)
                                MarketRate = Rate.PreclosePrice;

                            else if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && OptionType == "FX")
                                MarketRate = Rate.PreclosePrice;
                        }

                        pst.Comultiplier = Rate.Comultipler;
                        pst.LotSize = Rate.MktLot;
                        pst.Ltp = Rate.Ltp;
                        pst.PreLtp = Rate.PreclosePrice;
                        pst.PositionType = "NORMAL"; 
                        // The trade takes lot size and multiplier from the rate here. On an
                        // existing position it takes the position's values instead.
                        LotSize = Rate.MktLot;
                        CoMultiplier = Rate.Comultipler;
                    }
                    Variables.cFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, pst);
                    // The position is already stored in the dictionary when the trade is added,
                    // and the rate is tagged only after AddTrade.
                    pst.AddTrade(this, Exchange);
                    if (Rate != null)
                    {
                        pst.TagNSECOMRate(ref Rate);
                    }
                }
                else
                {
                    // An existing position supplies lot size and multiplier to the trade. Its rate
                    // is tagged here only if none was attached when it was created.
                    LotSize = pst.LotSize;
                    CoMultiplier = pst.Comultiplier;
                    pst.PositionType = "NORMAL";
                    if (pst._nsecomrate == null && Variables.cNSECOMRateSymbol != null)
                    {
                        if (Variables.cNSECOMRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out Rate))
                        {
                            pst.TagNSECOMRate(ref Rate);
                        }
                    }
                    pst.AddTrade(this, Exchange);
                }

                // PS03 Trade for Multi Day Position List Addition

                if (TrnSource == "PS03")
                {
                    // Brought-forward positions use the same key format as client positions, so
                    // one contract can have an entry in both cFONETPosition and cFONETBFPosition.
                    Variables.cFONETBFPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out pstbf);

                    if (pstbf == null)
                    {
                        // A brought-forward position is created only if a rate exists for the
                        // contract. Rate is reused from the client-position step above, or looked
                        // up here when that step left it empty.
                        if (Rate == null && Variables.cNSECOMRateSymbol != null)
                            Variables.cNSECOMRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out Rate);
                        if(Rate!=null)
                        {
                            CreateNewNetPosition(ref pstbf);
                            // The previous-close rule runs again because the client step applies
                            // it only when it creates a new client position. A trade posted to an
                            // existing client position at its own rate can therefore reach this
                            // position at the previous close.
                            if (!Variables.NetPositionAvgRate)
                                MarketRate = Rate.PreclosePrice;

                            else if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && OptionType == "FX")
                                MarketRate = Rate.PreclosePrice;
                            pstbf.Comultiplier = Rate.Comultipler;
                            pstbf.LotSize = Rate.MktLot;
                            pstbf.Ltp = Rate.Ltp;
                            pstbf.PreLtp = Rate.PreclosePrice;
                            pstbf.PositionType = "PS03";
                            Variables.cFONETBFPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, pstbf);
                            pstbf.AddTrade(this, Exchange);

                            if (Rate != null)
                            {
                                pstbf.TagNSECOMRate(ref Rate);
                            }
                        }
                    }
                    else
                    {
                        // An existing brought-forward position is marked PS03 again and receives
                        // the trade at whatever MarketRate it holds now.
                        pstbf.PositionType = "PS03";
                        if (pstbf._nsecomrate == null && Variables.cNSECOMRateSymbol != null)
                        {
                            if (Variables.cNSECOMRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out Rate))
                            {
                                pstbf.TagNSECOMRate(ref Rate);
                            }
                        }
                        pstbf.AddTrade(this, Exchange);

                    }
                }
                // Only NORMAL trades reach the exchange and date-range positions. PS03 trades stop
                // after the client and brought-forward steps, and any other source stops after the
                // client step.
                if (TrnSource == "NORMAL")
                {
                    // Exchange Postion
                    Variables.cFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out pstex);

                    // The exchange position is keyed by OrgClientCode, not ClientCode. Trades
                    // booked under different ClientCode values but the same OrgClientCode, such as
                    // the TmCode-prefixed value built in the constructor, therefore share one
                    // entry. PositionType is EXPOS whether or not a rate is found.
                    if (pstex == null)
                    {
                        if (Variables.cNSECOMRateSymbol != null)
                        {
                            Variables.cNSECOMRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out Rate);
                        }
                        CreateNewNetPositionEx(ref pstex);
                        pstex.PositionType = "EXPOS";
                        if (Rate != null)
                        {
                            pstex.Comultiplier = Rate.Comultipler;
                            pstex.LotSize = Rate.MktLot;
                            pstex.Ltp = Rate.Ltp;
                            pstex.PreLtp = Rate.PreclosePrice;

                            pstex.TagNSECOMRate(ref Rate);
                        }
                        Variables.cFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, pstex);
                        pstex.AddTrade(this, Exchange);
                    }
                    else
                    {
                        if (pstex._nsecomrate == null && Variables.cNSECOMRateSymbol != null)
                        {
                            if (Variables.cNSECOMRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out Rate))
                            {
                                pstex.TagNSECOMRate(ref Rate);
                            }
                        }
                        pstex.AddTrade(this, Exchange);
                    }

                    //exchange position date wise
                    Variables.cFONETPositiondtrng.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out pstdtrng);

                    // Like the client and exchange positions, a date-range position is stored
                    // even without a rate. When the rate table exists but lacks the contract, prices,
                    // multiplier and lot size are set to zero.
                    if (pstdtrng == null)
                    {
                        CreateNewNetPositiondtrng(ref pstdtrng);
                        if (Variables.cNSECOMRateSymbol != null)
                        {
                            if (Variables.cNSECOMRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out Rate))
                            {
                                pstdtrng.PreLtp = Rate.PreclosePrice;
                                pstdtrng.Ltp = Rate.Ltp;
                                pstdtrng.Comultiplier = Rate.Comultipler;
                                pstdtrng.LotSize = Rate.MktLot;

                            }
                            else
                            {
                                pstdtrng.PreLtp = 0;
                                pstdtrng.Ltp = 0;
                                pstdtrng.Comultiplier = 0;
                                pstdtrng.LotSize = 0;
                            }
                        }
                        pstdtrng.PositionType = "DTRNGT";
                        Variables.cFONETPositiondtrng.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, pstdtrng);
                        pstdtrng.AddTrade(this, Exchange);
                        // Rate comes from the lookup just above. When the rate table is null it is
                        // still null, because every earlier lookup was skipped too, and the
                        // missing-scrip message is written.
                        if (Rate != null)
                        {
                            pstdtrng.TagNSECOMRate(ref Rate);
                        }
                        else
                        {
                            LogWriter.WriteLog(Symbol + Series + "Scrip Code Not Found nse fo\r\n");
                        }
                    }
                    else
                    {
                        if (pstdtrng._nsecomrate == null && Variables.cNSECOMRateSymbol != null)
                        {
                            if (Variables.cNSECOMRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out Rate))
                            {
                                pstdtrng.TagNSECOMRate(ref Rate);
                            }
                        }
                        pstdtrng.AddTrade(this, Exchange);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        //This method is used from admin client when modifying the trade from client to another.
        public void ModiFyTrade(string NewClientCode)
        {
            // Posts the trade twice: first with Modify set to MODI under the current client code,
            // then with Modify holding that old client code and ClientCode switched to
            // NewClientCode. The swap must follow the first call, since both calls build their
            // keys from ClientCode. OrgClientCode does not change, so for a NORMAL trade the same
            // exchange entry receives AddTrade in both calls.
            try
            {
                Modify = "MODI";
                AddToNetPosition();
                Modify = ClientCode;
                ClientCode = NewClientCode;
                AddToNetPosition();
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        //Called from the PEAK Trade
        public void AddToNetPositionForPeakMargin(String ptype)
        {
            // Posts only when ptype is PEAK, using the client key, or EXPEAK, using the
            // OrgClientCode key; any other value does nothing. Keys format the strike with two
            // decimals, so 100.5 gives "100.50", while the rate lookup still uses "100.5000". Peak
            // keys therefore differ from the regular position keys for the same contract.
            FONETPosition pst = null;
            FONETPosition pstex = null;
            NSECOMRate Rate = null;
            try
            {
                if (ptype == "PEAK")
                {
                    if (Variables.cPFONETPosition == null)
                    {
                        Variables.cPFONETPosition = new System.Collections.Concurrent.ConcurrentDictionary<string, FONETPosition>();
                    }

                    Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out pst);

                    if (pst == null)
                    {
                        CreateNewNetPosition(ref pst);

                        pst.PositionType = ptype;
                        if (Variables.cNSECOMRateSymbol != null)
                        {
                            Variables.cNSECOMRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out Rate);
                        }
                        // Unlike AddToNetPosition, no rate is tagged on the position. A PS03 trade
                        // takes the previous close only when average-rate mode is off.
                        if (Rate != null)
                        {
                            if (TrnSource == "PS03" && !Variables.NetPositionAvgRate)
                                MarketRate = Rate.PreclosePrice;
                            pst.Comultiplier = Rate.Comultipler;
                            pst.LotSize = Rate.MktLot;
                            pst.Ltp = Rate.Ltp;
                            pst.PreLtp = Rate.PreclosePrice;
                            LotSize = Rate.MktLot;
                            CoMultiplier = Rate.Comultipler;
                        }
                        Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, pst);
                    }

                    // The trade is added whether the peak position was just created or already
                    // existed.
                    pst.AddTrade(this, Exchange);
                }
                else if (ptype == "EXPEAK")
                {
                    if (Variables.cPFONETPositionExchange == null)
                    {
                        Variables.cPFONETPositionExchange = new System.Collections.Concurrent.ConcurrentDictionary<string, FONETPosition>();
                    }

                    Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out pstex);

                    if (pstex == null)
                    {
                        CreateNewNetPositionEx(ref pstex);

                        pstex.PositionType = ptype;
                        if (Variables.cNSECOMRateSymbol != null)
                        {
                            Variables.cNSECOMRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out Rate);
                        }

                        if (Rate != null)
                        {
                            if (TrnSource == "PS03" && !Variables.NetPositionAvgRate)
                                MarketRate = Rate.PreclosePrice;
                            pstex.Comultiplier = Rate.Comultipler;
                            pstex.LotSize = Rate.MktLot;
                            pstex.Ltp = Rate.Ltp;
                            pstex.PreLtp = Rate.PreclosePrice;
                            LotSize = Rate.MktLot;
                            CoMultiplier = Rate.Comultipler;
                        }

                        Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, pstex);

                    }
                    pstex.AddTrade(this, Exchange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }


        /// <summary>
        /// Does both peak postings in one call: first the PEAK client position, then the EXPEAK
        /// exchange position, with the same rules as the overload taking ptype. MarketRate may
        /// already hold the previous close from the first step when the exchange step posts.
        /// </summary>
        public void AddToNetPositionForPeakMargin()
        {
            FONETPosition pst = null;
            FONETPosition pstex = null;
            NSECOMRate Rate = null;
            try
            {
                if (Variables.cPFONETPosition == null)
                {
                    Variables.cPFONETPosition = new System.Collections.Concurrent.ConcurrentDictionary<string, FONETPosition>();
                }

                Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out pst);

                if (pst == null)
                {
                    CreateNewNetPosition(ref pst);

                    pst.PositionType = "PEAK";
                    if (Variables.cNSECOMRateSymbol != null)
                    {
                        Variables.cNSECOMRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out Rate);
                    }

                    if (Rate != null)
                    {
                        if (TrnSource == "PS03" && !Variables.NetPositionAvgRate)
                            MarketRate = Rate.PreclosePrice;
                        pst.Comultiplier = Rate.Comultipler;
                        pst.LotSize = Rate.MktLot;
                        pst.Ltp = Rate.Ltp;
                        pst.PreLtp = Rate.PreclosePrice;
                        LotSize = Rate.MktLot;
                        CoMultiplier = Rate.Comultipler;
                    }
                    Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, pst);
                }

                pst.AddTrade(this, Exchange);

                if (Variables.cPFONETPositionExchange == null)
                {
                    Variables.cPFONETPositionExchange = new System.Collections.Concurrent.ConcurrentDictionary<string, FONETPosition>();
                }

                Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out pstex);

                if (pstex == null)
                {
                    CreateNewNetPositionEx(ref pstex);
                    pstex.PositionType = "EXPEAK";
                    if (Variables.cNSECOMRateSymbol != null)
                    {
                        // The rate is looked up again for the exchange position, so a miss here
                        // resets Rate to null even if the client step found it.
                        Variables.cNSECOMRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out Rate);
                    }

                    if (Rate != null)
                    {
                        if (TrnSource == "PS03" && !Variables.NetPositionAvgRate)
                            MarketRate = Rate.PreclosePrice;
                        pstex.Comultiplier = Rate.Comultipler;
                        pstex.LotSize = Rate.MktLot;
                        pstex.Ltp = Rate.Ltp;
                        pstex.PreLtp = Rate.PreclosePrice;
                        LotSize = Rate.MktLot;
                        CoMultiplier = Rate.Comultipler;
                    }
                    Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, pstex);
                }
                pstex.AddTrade(this, Exchange);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Builds a peak-margin client position from a data row. Fields come from PS03Position, and
        /// only the PEAK client dictionary is updated, not the exchange peak dictionary or the
        /// regular positions.
        /// </summary>
        public void bfpostioncreate(DataRow rw)
        {
            try
            {
                PS03Position(rw);
                UpdateClientCodeinTrade();
                AddToNetPositionForPeakMargin("PEAK");
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

    }
}
