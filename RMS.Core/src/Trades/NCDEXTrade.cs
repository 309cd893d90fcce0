/*
 * Turns NCDEX trade records into trade objects and folds each one into shared net-position
 * dictionaries held on Variables. The string constructor parses a comma-separated line field by
 * field. A trade dated on the business date is stored in Variables.cNCDEXTrade, may send an SMS,
 * and then goes through AddToNetPosition; a DataRow goes through PS03Position instead and skips
 * the date check. AddToNetPosition finds or creates one position per view under a key of client,
 * instrument, symbol, expiry, option type, strike and segment, copies lot size, multiplier and
 * prices from the NCDEX rate stored under the same key without client and segment, and calls
 * AddTrade. The peak-margin methods repeat this for separate PEAK and EXPEAK dictionaries, and
 * ModiFyTrade feeds one trade under the old client code and then the new one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using RMS.Global;
using RMS.Logs;
using RMS.Rate;
using RMS.Reports;

namespace RMS.Trades
{
    /// <summary>
    /// An NCDEX trade that builds itself from an exchange line or a DataRow and pushes itself into
    /// the shared position views on Variables.
    /// </summary>
    public class NCDEXTrade : FOTradeBase
    {
        #region Declaration

        /// <summary>
        /// Format of the trade and order time fields (indexes 21 and 22); ParseExact fails on any
        /// other layout.
        /// </summary>
        private string _NCDEXDateFormat;
        /// <summary>
        /// Format of the expiry field (index 4), a two-digit day, three-letter month and four-digit
        /// year with no separators.
        /// </summary>
        private string _NCDEXDateFormat1;

        #endregion Declaration

        #region CONSTRUCTOR

        /// <summary>
        /// Builds an empty trade: no field is parsed, both formats stay null and no position or
        /// list is touched.
        /// </summary>
        public NCDEXTrade()
        {
        }

        /// <summary>
        /// Parses one exchange line, and only when the trade date equals Variables.BusinessDate
        /// does it store the trade and update positions; a trade from another day is parsed but
        /// kept nowhere.
        /// </summary>
        public NCDEXTrade(string sTrade)
        {
            try
            {
                TradeExp = sTrade;
                _NCDEXDateFormat = "dd MMM yyyy HH:mm:ss";
                _NCDEXDateFormat1 = "ddMMMyyyy";
                // Fields are comma separated and the parser reads up to index 25, so a line needs
                // at least 26 fields; a shorter line throws, the outer catch logs it, and the
                // trade is dropped.
                string[] s = sTrade.Split(',');
                TradeNo = s[0].Trim();
                TradeStatus = s[1].Trim();
                InstrumentType = s[2].Trim();
                Symbol = s[3].Trim();
                ExpiryDate = DateTime.ParseExact(s[4].Trim(), _NCDEXDateFormat1, Provider);
                // An empty strike becomes 0, which later appears as "0.00" in every position and
                // rate key.
                if (s[5].Trim().Length > 0) StrikePrice = double.Parse(s[5].Trim()); else StrikePrice = 0;
                // An empty option type becomes "FX", which the rest of the file treats as a
                // future: the symbol is not cut, the SMS shows no option part, and some PS03
                // pricing depends on it.
                if (s[6].Trim().Length > 0) OptionType = s[6].Trim(); else OptionType = "FX";
                // For options the last 9 characters of the symbol are dropped, so a 15-character
                // symbol keeps its first 6; a symbol shorter than 9 throws, and the outer catch
                // drops the trade.
                if (OptionType != "FX")
                    Symbol = Symbol.Substring(0, Symbol.Length - 9);
                BookType = s[9].Trim();
                MarketType = s[10].Trim();
                UserID = s[11].Trim();
                Branch = s[12].Trim();
                // A side code of "2" stores the quantity negative, so 10 becomes -10; any other
                // code keeps it positive, and the SMS and positions read direction from this sign.
                if (s[13].Trim() == "2")
                {
                    Quantity = int.Parse(s[14].Trim()) * -1;
                }
                else
                {
                    Quantity = int.Parse(s[14].Trim());
                }
                MarketRate = double.Parse(s[15].Trim());
                Pro = s[16].Trim();
                OrgClientCode = s[17].Trim();
                // Substring runs on the untrimmed field, so the time must start at character 12 of
                // the raw text, matching the layout in _NCDEXDateFormat where the time follows the
                // day, month, year and three spaces.
                TradeTime = s[21].Substring(12, 8).Trim();
                OrderNo = s[23];
                // The trade date must match _NCDEXDateFormat exactly; a mismatch throws and the
                // outer catch drops the trade before any list or position is touched.
                TradeDate = DateTime.ParseExact(s[21].Trim(), _NCDEXDateFormat, Provider);
                OrderTime = s[22].Substring(12, 8).Trim();
                // Index 25 is the highest index read, which is why a line needs at least 26
                // fields.
                CTCLID = s[25];
                Segment = "NCDEX";
                TrnSource = "NORMAL";

                // Runs before the date check, so every position method below uses the ClientCode
                // this call leaves.
                UpdateClientCodeinTrade();
                // The list is created here even when this trade ends up not being added to it.
                if (Variables.cNCDEXTrade == null) Variables.cNCDEXTrade = new System.Collections.Generic.List<RMS.Trades.NCDEXTrade>();
                try
                {
                    if (TradeDate.Date == Variables.BusinessDate.Date)
                    {
                        // Order inside this branch: UpdateTrade, then the trade list, then the
                        // optional SMS, then GetSegment, and last the positions.
                        UpdateTrade();
                        Variables.cNCDEXTrade.Add(this);
                        // The SMS step has its own catch, so a failure in the flag lookups or in
                        // SendSms is logged and GetSegment and AddToNetPosition still run.
                        try
                        {
                            // Sends only when the segment asks for trade SMS and batching is off.
                            // For a future selling 5 at 100 the text is symbol, space, expiry as
                            // MMM-yyyy, space, then "(-) 5@100"; an option adds its type and
                            // strike, such as "CE500", before the sign.
                            if (Variables.cSegmentInfo[Segment].SMSOFTRADEREQ == "Y" && Variables.para["SMSBATCHTIME"] == "N")
                                SendSms(Symbol + " " + ExpiryDate.ToString("MMM-yyyy") + " " + (OptionType != "FX" ? OptionType + StrikePrice.ToString() : "") + (Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(Quantity).ToString() + "@" + MarketRate.ToString());
                        }
                        catch (Exception smsEx)
                        {
                            LogWriter.WriteLog(this, smsEx);
                        }
                        GetSegment();
                        AddToNetPosition();
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures after parsing; by then the trade may already be in
                    // cNCDEXTrade even though its positions are incomplete.
                    LogWriter.WriteLog(this, ex);
                }
            }
            catch (Exception ex)
            {
                // Catches parsing failures such as a short line, a bad number or a bad date; the
                // trade is then in no list and no position.
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Fills the trade through PS03Position and goes straight to the position views; unlike the
        /// string constructor there is no business-date check, no entry in cNCDEXTrade and no SMS.
        /// </summary>
        public NCDEXTrade(DataRow dr)
        {
            try
            {
                PS03Position(dr);
                UpdateClientCodeinTrade();
                AddToNetPosition();
            }
            catch (Exception SysEx)
            {
                LogWriter.Log(SysEx);
            }
        }

        /// <summary>
        /// Feeds this trade into the normal view and then, by TrnSource, either the PS03 view or
        /// the exchange and day-range views. Each view is looked up by key, created and tagged with
        /// a rate when missing, then updated through AddTrade. Any exception stops the remaining
        /// views, but views already updated keep the trade.
        /// </summary>
        private void AddToNetPosition()
        {
            #region

            NCDEXRate _rate = null;
            FONETPosition ClientPosition = null;
            FONETPosition ClientPositionExchange = null;
            FONETPosition ClientPositionBF = null;
            FONETPosition ClientPositionDTRNG = null;

            try
            {
                // The result goes into the inherited clnt field, which TryGetValue sets to its
                // default when the client is unknown; a null ClientCode throws here and no view is
                // updated.
                Variables.cClientMaster.TryGetValue(ClientCode, out clnt);
                // The four view dictionaries are created lazily, so the first trade to reach here
                // creates any that are null.
                if (Variables.cFONETPosition == null) Variables.cFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
                if (Variables.cFONETBFPosition == null) Variables.cFONETBFPosition = new ConcurrentDictionary<string, FONETPosition>();
                if (Variables.cFONETPositionExchange == null) Variables.cFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                if (Variables.cFONETPositiondtrng == null) Variables.cFONETPositiondtrng = new ConcurrentDictionary<string, FONETPosition>();
                // Normal-view key: ClientCode, InstrumentType, Symbol, expiry as eight digits,
                // OptionType and the strike with two decimals, then Segment; a future with no
                // strike ends in "FX0.00NCDEX".
                Variables.cFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out ClientPosition);
                if (ClientPosition == null)
                {
                    // A new normal position is stored and fed this trade even when no rate is
                    // found; it lacks prices until a later trade tags the rate.
                    CreateNewNetPosition(ref ClientPosition);

                    //Get Scrip Information
                    if (Variables.cNCDEXRateSymbol != null)
                        Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _rate);

                    if (_rate != null)
                    {
                        // For PS03 trades the trade's own rate is replaced by the previous close,
                        // except that with NetPositionAvgRate on only futures ("FX") still take
                        // it, and only when NetOpPositionAvgRate is also on. This happens before
                        // AddTrade, so the position is fed the replaced rate.
                        if (TrnSource == "PS03")
                        {
                            if (Variables.NetPositionAvgRate)
                            { }
                            else { MarketRate = _rate.PreclosePrice; };

                            if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && OptionType == "FX")
                                MarketRate = _rate.PreclosePrice;
                        }
                        ClientPosition.Comultiplier = _rate.Comultipler;
                        ClientPosition.LotSize = _rate.MktLot;

                        ClientPosition.Ltp = _rate.Ltp;
                        ClientPosition.PreLtp = _rate.PreclosePrice;

                        ClientPosition.PositionType = "NORMAL";
                        // The trade takes lot size and multiplier from the rate, so later code on
                        // this trade sees the same values as the position.
                        LotSize = _rate.MktLot;
                        CoMultiplier = _rate.Comultipler;
                    }
                    Variables.cFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, ClientPosition);

                    // The trade is added before the rate is tagged here, while the exchange view
                    // tags first and adds after.
                    ClientPosition.AddTrade(this, this.Exchange);

                    if (_rate != null)
                        ClientPosition.TagNCDEXRate(ref _rate);
                }
                else
                {
                    // For an existing position the trade takes lot size and multiplier from it;
                    // these stay at whatever CreateNewNetPosition set when the position was first
                    // made without a rate.
                    LotSize = ClientPosition.LotSize;
                    CoMultiplier = ClientPosition.Comultiplier;
                    ClientPosition.PositionType = "NORMAL";

                    // A rate is tagged only when the position has none, so it is looked up again
                    // on each trade until one is found.
                    if (ClientPosition._ncdexrate == null)
                        if (Variables.cNCDEXRateSymbol != null)
                            if (Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _rate))
                                ClientPosition.TagNCDEXRate(ref _rate);

                    ClientPosition.AddTrade(this, this.Exchange);
                }
                // PS03 trades also feed the separate PS03 view under the same key as the normal
                // view.
                if (TrnSource == "PS03")
                {
                    Variables.cFONETBFPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out ClientPositionBF);
                    if (ClientPositionBF == null)
                    {
                        CreateNewNetPosition(ref ClientPositionBF);

                        //Get Scrip Information
                        if (Variables.cNCDEXRateSymbol != null)
                            Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _rate);

                        // Unlike the other views, a new PS03 position is stored and fed this trade
                        // only when a rate is found; otherwise it is discarded and the trade is
                        // missing from this view.
                        if (_rate != null)
                        {
                            ClientPositionBF.Comultiplier = _rate.Comultipler;
                            if (Variables.NetPositionAvgRate)
                            {
                            }
                            else
                            {
                                // The same rate replacement as in the normal view runs again,
                                // before this view's AddTrade.
                                MarketRate = _rate.PreclosePrice;
                            }
                            if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && OptionType == "FX")
                                MarketRate = _rate.PreclosePrice;
                            ClientPositionBF.LotSize = _rate.MktLot;
                            ClientPositionBF.Ltp = _rate.Ltp;
                            ClientPositionBF.PreLtp = _rate.PreclosePrice;
                            ClientPositionBF.PositionType = "PS03";
                            Variables.cFONETBFPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, ClientPositionBF);

                            ClientPositionBF.AddTrade(this, this.Exchange);

                            if (_rate != null)
                                ClientPositionBF.TagNCDEXRate(ref _rate);
                        }
                    }
                    else
                    {
                        // An existing PS03 position is relabelled and tagged with a rate if it
                        // still lacks one, then fed the trade.
                        ClientPositionBF.PositionType = "PS03";
                        if (ClientPositionBF._ncdexrate == null)
                            if (Variables.cNCDEXRateSymbol != null)
                                if (Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _rate))
                                    ClientPositionBF.TagNCDEXRate(ref _rate);

                        ClientPositionBF.AddTrade(this, this.Exchange);
                    }
                }
                // Only NORMAL trades reach the exchange and day-range views; PS03 trades stop
                // after the PS03 view.
                if (TrnSource == "NORMAL")
                {
                    #region "Position for Exchange"

                    // Keyed by OrgClientCode, the client code read from field 17, rather than
                    // ClientCode, so trades moved to another ClientCode still group under the code
                    // on the exchange record.
                    Variables.cFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out ClientPositionExchange);
                    if (ClientPositionExchange == null)
                    {
                        // This reuses _rate from the lookup made for the normal view above, looking
                        // it up again when none was found; a new exchange position is created even
                        // when no rate is available.
                        if (_rate == null && Variables.cNCDEXRateSymbol != null)
                            Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _rate);
                        CreateNewNetPositionEx(ref ClientPositionExchange);
                        ClientPositionExchange.PositionType = "EXPOS";
                        if (_rate != null)
                        {
                            ClientPositionExchange.Comultiplier = _rate.Comultipler;
                            ClientPositionExchange.LotSize = _rate.MktLot;

                            ClientPositionExchange.Ltp = _rate.Ltp;
                            ClientPositionExchange.PreLtp = _rate.PreclosePrice;
                            // Tagged before AddTrade, unlike the normal view.
                            ClientPositionExchange.TagNCDEXRate(ref _rate);
                        }
                        Variables.cFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, ClientPositionExchange);

                        ClientPositionExchange.AddTrade(this, this.Exchange);
                    }
                    else
                    {
                        // As in the other views, a rate is tagged only once, on the first trade
                        // that finds one.
                        if (ClientPositionExchange._ncdexrate == null)
                            if (Variables.cNCDEXRateSymbol != null)
                                if (Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _rate))
                                    ClientPositionExchange.TagNCDEXRate(ref _rate);

                        ClientPositionExchange.AddTrade(this, this.Exchange);
                    }

                    #endregion "Position for Exchange"

                    #region dtrangelot

                    // The day-range view is built only when the DTRNG parameter is "Y".
                    if (Variables.para["DTRNG"] == "Y")
                    {
                        // Keyed by ClientCode like the normal view, not by OrgClientCode.
                        Variables.cFONETPositiondtrng.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out ClientPositionDTRNG);
                        if (ClientPositionDTRNG == null)
                        {
                            // Like the other views, a day-range position is stored even without
                            // a rate, with zero prices, and the missing scrip is logged.
                            CreateNewNetPositiondtrng(ref ClientPositionDTRNG);

                            //Get Scrip Information
                            if (Variables.cNCDEXRateSymbol != null)
                                if (Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _rate))
                                {
                                    ClientPositionDTRNG.PreLtp = _rate.PreclosePrice;
                                    ClientPositionDTRNG.Ltp = _rate.Ltp;
                                    ClientPositionDTRNG.Comultiplier = _rate.Comultipler;
                                    ClientPositionDTRNG.LotSize = _rate.MktLot;
                                }
                                else
                                {
                                    // With no rate the prices are zeroed, while multiplier and lot
                                    // size keep what CreateNewNetPositiondtrng gave them.
                                    ClientPositionDTRNG.PreLtp = 0;
                                    ClientPositionDTRNG.Ltp = 0;
                                }
                            ClientPositionDTRNG.PositionType = "DTRNGT";
                            Variables.cFONETPositiondtrng.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, ClientPositionDTRNG);

                            ClientPositionDTRNG.AddTrade(this, this.Exchange);

                            // _rate here holds only this view's lookup, because TryGetValue
                            // overwrote it above; when no rate dictionary exists it is still null
                            // from the earlier views.
                            if (_rate != null)
                                ClientPositionDTRNG.TagNCDEXRate(ref _rate);
                            else
                                LogWriter.WriteLog(Symbol + Series + "Scrip Code Not Found nse fo\r\n");
                        }
                        else
                        {
                            if (ClientPositionDTRNG._ncdexrate == null)
                                if (Variables.cNCDEXRateSymbol != null)
                                    if (Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _rate))
                                        ClientPositionDTRNG.TagNCDEXRate(ref _rate);

                            ClientPositionDTRNG.AddTrade(this, this.Exchange);
                        }
                    }

                    #endregion dtrangelot
                }
            }
            catch (Exception ex)
            {
                // Logs and returns, so views after the failing step do not get this trade.
                LogWriter.WriteLog(this, ex);
            }

            #endregion
        }

        /// <summary>
        /// Moves the trade to NewClientCode by feeding it twice: once under the current ClientCode
        /// with Modify set to "MODI", then under the new code with Modify holding the old code.
        /// What each Modify value does is decided by AddTrade. ClientCode must change between the
        /// two calls because it builds the normal and day-range keys; the exchange view is keyed by
        /// OrgClientCode, so both calls reach the same exchange position.
        /// </summary>
        public void ModiFyTrade(string NewClientCode)
        {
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

        /// <summary>
        /// Builds the peak-margin views: "PEAK" is keyed by ClientCode and "EXPEAK" by
        /// OrgClientCode. Any other ptype does nothing. Like the normal view, a position is
        /// stored and fed even when no rate is found.
        /// </summary>
        public void AddToNetPositionForPeakMargin(string ptype)
        {
            FONETPosition ClientPosition = null;
            FONETPosition ClientPositionExchange = null;
            NCDEXRate _rate = null;
            try
            {
                if (ptype == "PEAK")
                {
                    if (Variables.cPFONETPosition == null) Variables.cPFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
                    Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out ClientPosition);
                    if (ClientPosition == null)
                    {
                        CreateNewNetPosition(ref ClientPosition);
                        // PositionType is set before the rate lookup, so it is "PEAK" even when no
                        // rate is found.
                        ClientPosition.PositionType = ptype;
                        if (Variables.cNCDEXRateSymbol != null)
                            Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _rate);
                        if (_rate != null)
                        {
                            // Unlike the normal view, the PS03 rate replacement here ignores
                            // NetOpPositionAvgRate and option type: it runs whenever
                            // NetPositionAvgRate is off.
                            if (TrnSource == "PS03")
                                if (!Variables.NetPositionAvgRate)
                                {
                                    MarketRate = _rate.PreclosePrice;
                                }
                            ClientPosition.Comultiplier = _rate.Comultipler;
                            ClientPosition.LotSize = _rate.MktLot;
                            ClientPosition.Ltp = _rate.Ltp;
                            ClientPosition.PreLtp = _rate.PreclosePrice;
                            LotSize = _rate.MktLot;
                            CoMultiplier = _rate.Comultipler;
                        }
                        Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, ClientPosition);
                    }
                    // Runs for both new and existing positions; no rate is tagged with
                    // TagNCDEXRate in the peak views.
                    ClientPosition.AddTrade(this, this.Exchange);
                }
                else if (ptype == "EXPEAK")
                {
                    // EXPEAK is keyed by OrgClientCode, as the exchange view is.
                    if (Variables.cPFONETPositionExchange == null) Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();

                    Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out ClientPositionExchange);
                    if (ClientPositionExchange == null)
                    {
                        CreateNewNetPositionEx(ref ClientPositionExchange);
                        ClientPositionExchange.PositionType = ptype;
                        if (Variables.cNCDEXRateSymbol != null)
                            Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _rate);
                        if (_rate != null)
                        {
                            if (TrnSource == "PS03")
                            {
                                if (!Variables.NetPositionAvgRate)
                                    MarketRate = _rate.PreclosePrice;
                            }
                            ClientPositionExchange.Comultiplier = _rate.Comultipler;
                            ClientPositionExchange.LotSize = _rate.MktLot;
                            ClientPositionExchange.Ltp = _rate.Ltp;
                            ClientPositionExchange.PreLtp = _rate.PreclosePrice;
                            LotSize = _rate.MktLot;
                            CoMultiplier = _rate.Comultipler;
                        }
                        Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, ClientPositionExchange);
                    }
                    ClientPositionExchange.AddTrade(this, this.Exchange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Builds both peak views in one call, PEAK under ClientCode and then EXPEAK under
        /// OrgClientCode, with the same rules as the ptype overload; one try covers both, so a
        /// failure in PEAK skips EXPEAK.
        /// </summary>
        public void AddToNetPositionForPeakMargin()
        {
            FONETPosition ClientPosition = null;
            FONETPosition ClientPositionExchange = null;
            NCDEXRate _rate = null;
            try
            {
                if (Variables.cPFONETPosition == null) Variables.cPFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
                Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out ClientPosition);
                if (ClientPosition == null)
                {
                    CreateNewNetPosition(ref ClientPosition);
                    ClientPosition.PositionType = "PEAK";
                    if (Variables.cNCDEXRateSymbol != null)
                        Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _rate);
                    if (_rate != null)
                    {
                        if (TrnSource == "PS03")
                            if (!Variables.NetPositionAvgRate)
                            {
                                MarketRate = _rate.PreclosePrice;
                            }
                        ClientPosition.Comultiplier = _rate.Comultipler;
                        ClientPosition.LotSize = _rate.MktLot;
                        ClientPosition.Ltp = _rate.Ltp;
                        ClientPosition.PreLtp = _rate.PreclosePrice;
                        LotSize = _rate.MktLot;
                        CoMultiplier = _rate.Comultipler;
                    }
                    Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, ClientPosition);
                }
                // The trade reaches the PEAK position before the EXPEAK lookup starts, and _rate
                // is looked up again for EXPEAK.
                ClientPosition.AddTrade(this, this.Exchange);
                if (Variables.cPFONETPositionExchange == null) Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();

                Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out ClientPositionExchange);
                if (ClientPositionExchange == null)
                {
                    CreateNewNetPositionEx(ref ClientPositionExchange);
                    ClientPositionExchange.PositionType = "EXPEAK";
                    if (Variables.cNCDEXRateSymbol != null)
                        Variables.cNCDEXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out _rate);
                    if (_rate != null)
                    {
                        if (TrnSource == "PS03")
                        {
                            if (!Variables.NetPositionAvgRate)
                                MarketRate = _rate.PreclosePrice;
                        }
                        ClientPositionExchange.Comultiplier = _rate.Comultipler;
                        ClientPositionExchange.LotSize = _rate.MktLot;
                        ClientPositionExchange.Ltp = _rate.Ltp;
                        ClientPositionExchange.PreLtp = _rate.PreclosePrice;
                        LotSize = _rate.MktLot;
                        CoMultiplier = _rate.Comultipler;
                    }
                    Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, ClientPositionExchange);
                }
                // Lot size and multiplier on the trade are last set by whichever of the two views
                // was newly created with a rate.
                ClientPositionExchange.AddTrade(this, this.Exchange);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Fills the trade through PS03Position like the DataRow constructor, but feeds only the
        /// PEAK view, not the normal, PS03, exchange or EXPEAK views.
        /// </summary>
        public void bfpostioncreate(DataRow rw)
        {
            try
            {
                PS03Position(rw);
                UpdateClientCodeinTrade();
                // With ptype "PEAK" the peak overload keys by ClientCode, so this must follow
                // UpdateClientCodeinTrade.
                AddToNetPositionForPeakMargin("PEAK");
            }
            catch (Exception SysEx)
            {
                LogWriter.Log(SysEx);
            }
        }

        #endregion CONSTRUCTOR
    }
}
