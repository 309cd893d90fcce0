/*
 * Builds MCXCD trades and posts them into shared net-position dictionaries on Variables. A trade
 * comes either from a comma-separated exchange record or from a carried-forward DataRow. The
 * string constructor reads fields by fixed position and keeps only trades dated on
 * Variables.BusinessDate. It appends those to Variables.cMCXCDTrade, may send an SMS, and then
 * calls AddToNetPosition. That method finds or creates positions keyed by client or OrgClientCode
 * plus contract, tags contract rates from cMCXCDRateSymbol and calls AddTrade on each. The
 * peak-margin methods do the same into separate peak dictionaries. Errors are logged and not
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

using System.Data;

using RMS.Reports;
using RMS.Rate;
using RMS.Global;
using RMS.Logs;
namespace RMS.Trades
{
    /// <summary>
    /// One MCXCD trade. The fields it sets here (ClientCode, Quantity, MarketRate, LotSize,
    /// CoMultiplier, TrnSource, Modify) are inherited from FOTradeBase and are read back by the net
    /// positions through AddTrade.
    /// </summary>
    public class MCXCDTrade : FOTradeBase
    {
        #region MCXRFormatdates
        /// <summary>
        /// Format for the trade and order timestamps. Only the string constructor sets it, so
        /// trades built from a DataRow or with no arguments leave both formats null.
        /// </summary>
        private string _MCXCDDateFormat;
        /// <summary>
        /// Format for the expiry field: day, abbreviated month and four-digit year, with no
        /// separators.
        /// </summary>
        private string _MCXCDDateFormat1;
        #endregion MCXRFormatdates


        /// <summary>
        /// Leaves every field at its default and posts nothing, so the caller must fill the trade
        /// before posting it.
        /// </summary>
        public MCXCDTrade() { }

        public MCXCDTrade(string sTrade)
        {
            try
            {
                // The raw record is kept as it arrived, before any field is split out or trimmed.
                TradeExp = sTrade;

                _MCXCDDateFormat = "dd MMM yyyy HH:mm:ss";
                _MCXCDDateFormat1 = "ddMMMyyyy";

                // Fields are read by fixed position after a plain comma split, so a record with
                // fewer than 35 fields throws here or further down. The outer catch then logs the
                // error and ends construction, and the object is never added to cMCXCDTrade or to
                // any position.
                string[] TradeExpModified = sTrade.Split(new char[] { ',' });
                TradeNo = TradeExpModified[0].Trim();
                TradeStatus = TradeExpModified[1].Trim();
                InstrumentType = TradeExpModified[3].Trim();
                Symbol = TradeExpModified[4].Trim();
                // ParseExact uses the inherited Provider, so month abbreviations must match that
                // culture. A mismatch throws, and the outer catch drops the trade.
                ExpiryDate = DateTime.ParseExact(TradeExpModified[5].Trim(), this._MCXCDDateFormat1, Provider);


                // A blank strike becomes 0. It still forms part of every position key as "0.0000",
                // so futures and options on one symbol never share a key.
                if (TradeExpModified[7].Trim().Length > 0)
                {
                    StrikePrice = double.Parse(TradeExpModified[7].Trim());
                }
                else
                {
                    StrikePrice = 0;
                }

                // A blank option type becomes "FX". Later code compares against that value in the
                // averaging rule and in the SMS text, which then omits both option type and
                // strike.
                if (TradeExpModified[8].Trim().Length > 0)
                {
                    OptionType = TradeExpModified[8].Trim();
                }
                else
                {
                    OptionType = "FX";
                }
                BookType = TradeExpModified[11].Trim();
                MarketType = TradeExpModified[12].Trim();
                UserID = TradeExpModified[13].Trim();
                Branch = TradeExpModified[14].Trim();

                // Side "2" makes the quantity negative, and any other value counts as a buy. The
                // side field is trimmed before the compare, so " 2" is a sell too.
                if (TradeExpModified[15].Trim() == "2")
                {
                    // Example: side "2" with quantity field "5" gives Quantity -5. A non-numeric
                    // quantity throws and the trade is dropped.
                    Quantity = (int.Parse(TradeExpModified[16].Trim()) * -1);
                }
                else
                {
                    Quantity = int.Parse(TradeExpModified[16].Trim().Trim());
                }

                // double.Parse uses the current culture, not Provider, so the decimal separator
                // follows the machine settings.
                MarketRate = double.Parse(TradeExpModified[17].Trim());
                Pro = TradeExpModified[18].Trim();
                OrgClientCode = TradeExpModified[19].Trim();
                // The time is cut from the untrimmed field at character 12 for 8 characters, which
                // matches "HH:mm:ss" in the dd MMM yyyy HH:mm:ss layout. A leading space in the
                // field shifts the cut.
                TradeTime = TradeExpModified[24].Substring(12, 8).Trim();
                OrderNo = TradeExpModified[26].Trim();
                // Unlike the Substring above, this parse trims the field first. Its result decides
                // below whether the trade is posted at all.
                TradeDate = DateTime.ParseExact(TradeExpModified[24].Trim(), this._MCXCDDateFormat, Provider);
                // The order time uses the same cut as the trade time, but field 29 is never parsed
                // as a date, so its layout is not checked.
                OrderTime = TradeExpModified[29].Substring(12, 8).Trim();
                CTCLID = TradeExpModified[34].Trim();
                // Segment is the last part of every position key and the key into
                // Variables.cSegmentInfo. TrnSource "NORMAL" sends the trade to the exchange and
                // intraday positions and keeps it out of the back-office branch.
                Segment = "MCXCD";
                TrnSource = "NORMAL";
                // No field in this record sets ClientCode, and AddToNetPosition keys client
                // positions by it. This call must therefore run before posting.
                UpdateClientCodeinTrade();

                // The shared trade list is created on first use by whichever trade arrives first.
                if (Variables.cMCXCDTrade == null)
                {
                    Variables.cMCXCDTrade = new List<MCXCDTrade>();
                }
                try
                {
                    // Trades not dated on the business date are parsed and then dropped without a
                    // log entry. They are neither listed nor posted.
                    if (TradeDate.Date == Variables.BusinessDate.Date)
                    {
                        UpdateTrade();


                        // The trade is listed before the SMS and the posting. An exception in
                        // either of those leaves it in cMCXCDTrade without, or with only part of,
                        // its position updates.
                        Variables.cMCXCDTrade.Add(this);
                        if (Variables.cSegmentInfo[Segment].SMSOFTRADEREQ == "Y" && Variables.para["SMSBATCHTIME"] == "N")
                        {
                            SendSms(Symbol + " " + ExpiryDate.ToString("MMM-yyyy") + " " + (OptionType != "FX" ? OptionType + StrikePrice.ToString() : "") + (Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(Quantity) + "@" + MarketRate);
                        }
                        GetSegment();
                        AddToNetPosition();
                    }
                }
                catch (Exception ex)
                {
                    // Failures after parsing are logged against this trade. The outer catch below
                    // only sees parse failures.
                    LogWriter.WriteLog(this, ex);
                }
            }
            catch (Exception ex)
            {
                // Any parse or index failure ends construction here. The object is left partly
                // filled and is not listed.
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Fills the trade from a carried-forward row through PS03Position, then posts it. There is
        /// no business-date check and no entry in cMCXCDTrade. Which branches of AddToNetPosition
        /// it reaches depends on the TrnSource that PS03Position leaves.
        /// </summary>
        public MCXCDTrade(DataRow dr)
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
        /// <summary>
        /// Posts this trade into up to four dictionaries in a fixed order: client, back office,
        /// exchange and intraday. The _mcxcdrate found in an earlier stage is reused by the later
        /// ones. Each key joins ClientCode or OrgClientCode, InstrumentType, Symbol, expiry as
        /// ddMMyyyy, OptionType, strike as "0.0000" and Segment. Example: strike 83.5 gives
        /// "83.5000". The rate key uses the same contract parts without client and segment.
        /// </summary>
        private void AddToNetPosition()
        {
            MCXCDRate _mcxcdrate = null;
            FONETPosition _FONetPosition = null;
            FONETPosition _FONetPositionEx = null;
            FONETPosition _FONetPositionBF = null;
            FONETPosition _FONETPositionDIEX = null;
            try
            {
                // The lookup result goes into the inherited clnt field. An unknown client leaves
                // it null, and a null cClientMaster throws into the catch below before anything is
                // posted.
                Variables.cClientMaster.TryGetValue(ClientCode, out clnt);
                if (Variables.cFONETPosition == null)
                {
                    Variables.cFONETPosition = new ConcurrentDictionary<string, FONETPosition>();       //client
                }
                if (Variables.cFONETBFPosition == null)
                {
                    Variables.cFONETBFPosition = new ConcurrentDictionary<string, FONETPosition>();     //Clientdetalils pos03
                }
                if (Variables.cFONETPositionExchange == null)
                {
                    Variables.cFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();     //allclient all trades in one record
                }
                if (Variables.cFONETPositiondtrng == null)
                {
                    Variables.cFONETPositiondtrng = new ConcurrentDictionary<string, FONETPosition>();
                }
                
                // The client position is looked up by ClientCode, so trades of different clients
                // on one contract stay apart.
                Variables.cFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out _FONetPosition);
                // A new client position is stored and the trade applied to it even when no
                // contract rate is found; it lacks prices until a later trade tags the rate.
                if (_FONetPosition == null)
                {
                    this.CreateNewNetPosition(ref _FONetPosition);

                    if (Variables.cMCXCDRateSymbol != null)
                    {
                        Variables.cMCXCDRateSymbol.TryGetValue(InstrumentType + Symbol + this.ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _mcxcdrate);
                    }
                    if (_mcxcdrate != null)
                    {
                        // For a PS03 trade, MarketRate becomes the previous close when averaging
                        // is off. It also does so when both averaging flags are on and OptionType
                        // is "FX". Otherwise the trade rate is kept. This runs before AddTrade,
                        // and the changed rate stays on the trade for the later positions.
                        if (TrnSource == "PS03")
                        {
                            if (!Variables.NetPositionAvgRate)
                            {
                                this.MarketRate = _mcxcdrate.PreclosePrice;
                            }
                            else if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && OptionType=="FX")
                            {
                                this.MarketRate = _mcxcdrate.PreclosePrice;
                            }
                        }
                       
                       // A new position takes its multiplier, lot size and prices from the rate.
                       // The trade copies lot size and multiplier too, so both agree from the
                       // first trade.
                       _FONetPosition.Comultiplier = _mcxcdrate.Comultipler;
                        _FONetPosition.LotSize = _mcxcdrate.MktLot;
                        _FONetPosition.Ltp = _mcxcdrate.Ltp;
                        _FONetPosition.PreLtp = _mcxcdrate.PreclosePrice;
                        _FONetPosition.PositionType = "NORMAL";
                        LotSize = _mcxcdrate.MktLot;
                        CoMultiplier = _mcxcdrate.Comultipler;
                    }
                    // The position is stored before the trade is applied. TryAdd ignores a key
                    // already present, and the trade then goes to this local object rather than
                    // the stored one.
                    Variables.cFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + this.ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, _FONetPosition);
                    _FONetPosition.AddTrade(this, Exchange);
                    if (_mcxcdrate != null)
                    {
                        // On a new client position the rate is tagged after AddTrade. On a new
                        // exchange position below it is tagged before.
                        _FONetPosition.TagMCXCDRate(ref _mcxcdrate);
                    }
                }
                else
                {
                    // An existing position supplies lot size, multiplier and its tagged rate. No
                    // PS03 rate override happens on this path, so the trade keeps its own
                    // MarketRate here.
                    LotSize = _FONetPosition.LotSize;
                    CoMultiplier = _FONetPosition.Comultiplier;
                    _mcxcdrate = _FONetPosition._mcxcdrate;
                    _FONetPosition.PositionType = "NORMAL";
                    // A position created before its contract rate was loaded gets the rate on the
                    // first later trade that finds it.
                    if (_FONetPosition._mcxcdrate == null && Variables.cMCXCDRateSymbol != null)
                    {
                        if (Variables.cMCXCDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _mcxcdrate))
                        {
                            _FONetPosition.TagMCXCDRate(ref _mcxcdrate);
                        }
                    }
                    _FONetPosition.AddTrade(this, Exchange);

                }
                // Add to backofficePosition
                if (TrnSource == "PS03")
                {                 
                    Variables.cFONETBFPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out _FONetPositionBF);
                    if (_FONetPositionBF == null)
                    {
                        // A new back-office position is made only when a rate is known. Without
                        // one, the PS03 trade is kept out of cFONETBFPosition entirely, though it
                        // did reach the client position.
                        if (_mcxcdrate != null)
                        {
                            this.CreateNewNetPosition(ref _FONetPositionBF);
                            // Same rate rule as in the client branch. It also applies when the
                            // client position already existed and the override there was skipped.
                            if (!Variables.NetPositionAvgRate)
                            {
                                this.MarketRate = _mcxcdrate.PreclosePrice;
                            }
                            else if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && OptionType == "FX")
                            {
                                this.MarketRate = _mcxcdrate.PreclosePrice;
                            }

                            _FONetPositionBF.Comultiplier = _mcxcdrate.Comultipler;
                            _FONetPositionBF.LotSize = _mcxcdrate.MktLot;
                            _FONetPositionBF.Ltp = _mcxcdrate.Ltp;
                            _FONetPositionBF.PreLtp = _mcxcdrate.PreclosePrice;
                            _FONetPositionBF.PositionType = "PS03";
                            LotSize = _mcxcdrate.MktLot;
                            CoMultiplier = _mcxcdrate.Comultipler;
                            Variables.cFONETBFPosition.TryAdd(ClientCode + InstrumentType + Symbol + this.ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, _FONetPositionBF);
                            _FONetPositionBF.AddTrade(this, Exchange);
                            if (_mcxcdrate != null)
                            {
                                _FONetPositionBF.TagMCXCDRate(ref _mcxcdrate);
                            }
                        }
                    }
                    else
                    {
                        _FONetPositionBF.PositionType = "PS03";
                        if (_FONetPositionBF._mcxcdrate == null && Variables.cMCXCDRateSymbol != null)
                        {
                            if (Variables.cMCXCDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _mcxcdrate))
                            {
                                _FONetPositionBF.TagMCXCDRate(ref _mcxcdrate);
                            }
                        }
                        _FONetPositionBF.AddTrade(this, Exchange);
                    }
                }
                // Only live trades reach the exchange and intraday positions. Carried-forward rows
                // stop after the back-office branch.
                if (TrnSource == "NORMAL")
                {
                    //Add to exchange position
                    Variables.cFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out _FONetPositionEx);
                    if (_FONetPositionEx == null)
                    {
                        // The rate comes from the client stage. A new exchange position made
                        // without one stays untagged until a later trade finds a rate in the
                        // existing-position branch.
                        this.CreateNewNetPositionEx(ref _FONetPositionEx);
                        _FONetPositionEx.PositionType = "EXPOS";
                        if (_mcxcdrate != null)
                        {
                            _FONetPositionEx.Comultiplier = _mcxcdrate.Comultipler;
                            _FONetPositionEx.LotSize = _mcxcdrate.MktLot;
                            LotSize = _mcxcdrate.MktLot;
                            CoMultiplier = _mcxcdrate.Comultipler;
                            _FONetPositionEx.Ltp = _mcxcdrate.Ltp;
                            _FONetPositionEx.PreLtp = _mcxcdrate.PreclosePrice;
                            _FONetPositionEx.TagMCXCDRate(ref _mcxcdrate);
                        }
                        Variables.cFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + this.ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, _FONetPositionEx);
                        _FONetPositionEx.AddTrade(this, Exchange);
                    }
                    else
                    {
                        if (_FONetPositionEx._mcxcdrate == null && Variables.cMCXCDRateSymbol != null)
                        {
                            if (Variables.cMCXCDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _mcxcdrate))
                            {
                                _FONetPositionEx.TagMCXCDRate(ref _mcxcdrate);
                            }
                        }
                        _FONetPositionEx.AddTrade(this, Exchange);
                    }

                    //Intraday mcxcd
                    if (Variables.para["DTRNG"] == "Y")
                    {
                        Variables.cFONETPositiondtrng.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out _FONETPositionDIEX);
                        // Like the other positions, an intraday entry is stored even without a
                        // rate. Its prices, lot size and multiplier are set to zero when the rate
                        // table exists but has no entry. They keep their defaults when the table
                        // itself is null.
                        if (_FONETPositionDIEX == null)
                        {

                            this.CreateNewNetPositiondtrng(ref _FONETPositionDIEX);
                            if (Variables.cMCXCDRateSymbol != null)
                            {
                                // This fresh lookup replaces the rate from earlier stages, and a
                                // miss sets it to null. When the rate table is null, the rate
                                // carried over from the client stage stays in use.
                                if (Variables.cMCXCDRateSymbol.TryGetValue(InstrumentType + Symbol + this.ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _mcxcdrate))
                                {
                                    _FONETPositionDIEX.PreLtp = _mcxcdrate.PreclosePrice;
                                    _FONETPositionDIEX.Ltp = _mcxcdrate.Ltp;
                                    _FONETPositionDIEX.Comultiplier = _mcxcdrate.Comultipler;
                                    _FONETPositionDIEX.LotSize = _mcxcdrate.MktLot;
                                }
                                else
                                {
                                    _FONETPositionDIEX.PreLtp = 0;
                                    _FONETPositionDIEX.Ltp = 0;
                                    _FONETPositionDIEX.LotSize = 0;
                                    _FONETPositionDIEX.Comultiplier = 0;
                                }
                            }

                            // Intraday entries are marked "DTRNGT", so they can be told apart from
                            // the "NORMAL", "PS03" and "EXPOS" entries.
                            _FONETPositionDIEX.PositionType = "DTRNGT";
                            Variables.cFONETPositiondtrng.TryAdd(ClientCode + InstrumentType + Symbol + this.ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, _FONETPositionDIEX);

                            _FONETPositionDIEX.AddTrade(this, Exchange);
                            // A missing rate is logged only when the intraday position is first
                            // made. The entry is still kept.
                            if (_mcxcdrate != null)
                            {
                                _FONETPositionDIEX.TagMCXCDRate(ref _mcxcdrate);
                            }
                            else
                            {
                                LogWriter.WriteLog(Symbol + Series + "Scrip Code Not Found nse fo" + "\r\n");
                            }
                        }
                        else
                        {
                            // Late tagging works as in the other branches. It needs the rate table
                            // to exist and to hold the contract.
                            if (_FONETPositionDIEX._mcxcdrate == null && Variables.cMCXCDRateSymbol != null)
                            {
                                if (Variables.cMCXCDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _mcxcdrate))
                                {
                                    _FONETPositionDIEX.TagMCXCDRate(ref _mcxcdrate);
                                }
                            }
                            _FONETPositionDIEX.AddTrade(this, Exchange);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure partway leaves the earlier dictionaries updated and the later ones
                // untouched.
                LogWriter.WriteLog(this, ex);
            }
        }

        #region ModifyTrade
        /// <summary>
        /// Posts the trade twice: once with Modify "MODI" under the current client, then with
        /// Modify holding the old code and ClientCode set to NewClientCode. What AddTrade does with
        /// Modify is decided there. OrgClientCode is unchanged, so both calls reach the same
        /// exchange position.
        /// </summary>
        public void ModiFyTrade(string NewClientCode)
        {
            try
            {

                Modify = "MODI";
                this.AddToNetPosition();
                // The old client code must be saved into Modify before ClientCode is overwritten
                // on the next line, or it would be lost.
                Modify = this.ClientCode;
                ClientCode = NewClientCode;
                this.AddToNetPosition();
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        #endregion Modify

        #region PeakMarginTrade
        /// <summary>
        /// Peak-margin posting for one side only. "PEAK" uses the client key and "EXPEAK" uses the
        /// OrgClientCode key; any other value does nothing. Like AddToNetPosition, a new position
        /// is stored even when no rate is found. The carried-forward rate override here has no
        /// exception for futures under both averaging flags.
        /// </summary>
        public void AddToNetPositionForPeakMargin(string ptype) 
        {
            FONETPosition _FONetPosition = null;
            FONETPosition _FONetPositionEx = null;
            MCXCDRate _mcxcdrate = null;

            try
            {
                // Client-side peak posting, into cPFONETPosition instead of cFONETPosition.
                if (ptype == "PEAK")                    
                {
                    if (Variables.cPFONETPosition == null)
                    {
                        Variables.cPFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
                    }
                    Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out _FONetPosition);
                    if (_FONetPosition == null)
                    {
                        this.CreateNewNetPosition(ref _FONetPosition);
                         // The position is marked with ptype itself, so "PEAK" entries differ from
                         // the normal "NORMAL" ones.
                         _FONetPosition.PositionType = ptype;

                        if (Variables.cMCXCDRateSymbol != null)
                        {
                            Variables.cMCXCDRateSymbol.TryGetValue(InstrumentType + Symbol + this.ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _mcxcdrate);
                        }
                        if (_mcxcdrate != null)
                        {
                            // Only a PS03 trade with averaging off takes the previous close as its
                            // rate. With averaging on, the trade rate is always kept.
                            if (TrnSource == "PS03")
                            {
                                if (!Variables.NetPositionAvgRate)
                                {
                                    this.MarketRate = _mcxcdrate.PreclosePrice;
                                }
                            }

                            _FONetPosition.Comultiplier = _mcxcdrate.Comultipler;
                            _FONetPosition.LotSize = _mcxcdrate.MktLot;
                            _FONetPosition.Ltp = _mcxcdrate.Ltp;
                            _FONetPosition.PreLtp = _mcxcdrate.PreclosePrice;
                            LotSize = _mcxcdrate.MktLot;
                            CoMultiplier = _mcxcdrate.Comultipler;
                        }
                        Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + this.ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, _FONetPosition);
                    }
                    // New and existing positions both receive the trade. Existing ones are never
                    // given a late rate here, and no rate is tagged on a new one either.
                    _FONetPosition.AddTrade(this, Exchange);
                }
                else if (ptype == "EXPEAK")
                {
                    // Exchange-side peak posting, keyed by OrgClientCode in its own dictionary.
                    if (Variables.cPFONETPositionExchange == null)
                    {
                        Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();     //all client a trades in one record
                        
                    }
                    Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out _FONetPositionEx);
                    if (_FONetPositionEx == null)
                    {
                       
                        this.CreateNewNetPositionEx(ref _FONetPositionEx);
                        _FONetPositionEx.PositionType = ptype;
                        if (Variables.cMCXCDRateSymbol != null)
                        {
                            Variables.cMCXCDRateSymbol.TryGetValue(InstrumentType + Symbol + this.ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _mcxcdrate);
                        }
                        if (_mcxcdrate != null)
                        {
                            if (TrnSource == "PS03")
                            {
                                if (!Variables.NetPositionAvgRate)
                                {
                                    this.MarketRate = _mcxcdrate.PreclosePrice;
                                }
                            }

                            _FONetPositionEx.Comultiplier = _mcxcdrate.Comultipler;
                            _FONetPositionEx.LotSize = _mcxcdrate.MktLot;
                            _FONetPositionEx.Ltp = _mcxcdrate.Ltp;
                            _FONetPositionEx.PreLtp = _mcxcdrate.PreclosePrice;
                            LotSize = _mcxcdrate.MktLot;
                            CoMultiplier = _mcxcdrate.Comultipler;
                        }
                        Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + this.ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, _FONetPositionEx);
                        
                    }
                    // As in the client branch, the trade is added whether the position is new or
                    // found.
                    _FONetPositionEx.AddTrade(this, Exchange);
                }
                
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }

        }
        /// <summary>
        /// Runs both peak sides for the trade in one try block, client "PEAK" first and exchange
        /// "EXPEAK" second. An exception on the client side skips the exchange side.
        /// </summary>
        public void AddToNetPositionForPeakMargin()
        {
            FONETPosition _FONetPosition = null;
            FONETPosition _FONetPositionEx = null;
            MCXCDRate _mcxcdrate = null;
            try
            {
                if (Variables.cPFONETPosition == null)
                {
                    Variables.cPFONETPosition = new ConcurrentDictionary<string, FONETPosition>();        //client
                }
                // Uses the same client key as AddToNetPosition, but in the peak dictionary, so
                // peak and normal positions never merge.
                Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out _FONetPosition);
                if (_FONetPosition == null)
                {                                        
                    this.CreateNewNetPosition(ref _FONetPosition);
                    _FONetPosition.PositionType = "PEAK";

                    if (Variables.cMCXCDRateSymbol != null)
                    {
                        Variables.cMCXCDRateSymbol.TryGetValue(InstrumentType + Symbol + this.ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _mcxcdrate);
                    }
                    if (_mcxcdrate != null)
                    {
                        // A rate override made here stays on the trade, so the exchange side below
                        // posts at the same changed rate.
                        if (TrnSource == "PS03")
                        {
                            if (!Variables.NetPositionAvgRate)
                            {
                                this.MarketRate = _mcxcdrate.PreclosePrice;
                            }
                        }

                        _FONetPosition.Comultiplier = _mcxcdrate.Comultipler;
                        _FONetPosition.LotSize = _mcxcdrate.MktLot;
                        _FONetPosition.Ltp = _mcxcdrate.Ltp;
                        _FONetPosition.PreLtp = _mcxcdrate.PreclosePrice;
                        LotSize = _mcxcdrate.MktLot;
                        CoMultiplier = _mcxcdrate.Comultipler;
                    }
                    Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + this.ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, _FONetPosition);
                }
                _FONetPosition.AddTrade(this, Exchange);


                if (Variables.cPFONETPositionExchange == null)
                {
                    Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();     //all client a trades in one record
                }
                // The exchange side reuses this trade's OrgClientCode key, and its rate lookup
                // replaces the one from the client side.
                Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out _FONetPositionEx);
                if (_FONetPositionEx == null)
                {
                     this.CreateNewNetPositionEx(ref _FONetPositionEx);
                    _FONetPositionEx.PositionType = "EXPEAK";

                    if (Variables.cMCXCDRateSymbol != null)
                    {
                        Variables.cMCXCDRateSymbol.TryGetValue(InstrumentType + Symbol + this.ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out _mcxcdrate);
                    }
                    if (_mcxcdrate != null)
                    {
                        if (TrnSource == "PS03")
                        {
                            if (!Variables.NetPositionAvgRate)
                            {
                                this.MarketRate = _mcxcdrate.PreclosePrice;
                            }
                        }

                        _FONetPositionEx.Comultiplier = _mcxcdrate.Comultipler;
                        _FONetPositionEx.LotSize = _mcxcdrate.MktLot;
                        _FONetPositionEx.Ltp = _mcxcdrate.Ltp;
                        _FONetPositionEx.PreLtp = _mcxcdrate.PreclosePrice;
                        LotSize = _mcxcdrate.MktLot;
                        CoMultiplier = _mcxcdrate.Comultipler;
                    }
                    Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + this.ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, _FONetPositionEx);
                }
                // Both sides receive the trade whether their positions were new or already
                // present.
                _FONetPositionEx.AddTrade(this, Exchange);
                
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
           
        }
        #endregion
        /// <summary>
        /// Fills the trade from a carried-forward row like the DataRow constructor. It then posts
        /// it only to the client-side peak dictionary, not to the normal positions or the exchange
        /// peak side.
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
