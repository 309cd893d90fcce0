/*
 * Turns NSE futures-and-options trades into trade objects and adds each one to shared net-position
 * dictionaries held in Variables. A comma-separated feed line is parsed field by field in the
 * string constructor, which then calls Post. Post checks the business date, stores the trade under
 * a lock, may send an SMS, and then runs the client/exchange position update and the cross-margin
 * update in parallel. DataRow input goes through PS03Position and updates positions directly,
 * without the date check. Every position key joins client code, instrument type, symbol, expiry as
 * ddMMyyyy, option type, strike to two decimals and segment. Rate keys drop the client and segment
 * parts.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using RMS.Rate;
using RMS.Global;
using RMS.Logs;
using RMS.Reports;
using System.Collections.Concurrent;
using System.Threading.Tasks;


namespace RMS.Trades
{
    /// <summary>
    /// One NSE futures-and-options trade, built either from a feed line or from a brought-forward
    /// row. Each instance adds itself to the shared client, exchange, brought-forward, day-trading,
    /// peak and cross-margin position maps.
    /// </summary>
    public class NSEFOTrade : FOTradeBase
    {
        #region Variables
        /// <summary>
        /// Format for the trade, modify and order timestamps: two-digit day, three-letter month,
        /// four-digit year and 24-hour time, with single spaces between the parts.
        /// </summary>
        string _NSEFODateFormat;
        /// <summary>
        /// Format for the expiry field. Spaces are removed from the field before parsing, so a
        /// spaced day-month-year value also matches.
        /// </summary>
        string _NSEFODateFormat1;
        /// <summary>
        /// Taken in AdToNetposCross. Because it is an instance field, it puts in order only the
        /// calls made on this one trade, such as the two cross-margin updates Post starts together.
        /// </summary>
        private object tlock = new object();
        /// <summary>
        /// Held by Post around storing and posting. Being per instance, it keeps one trade from
        /// being posted twice at once but does not hold back other trades.
        /// </summary>
        private readonly object tradelock = new object();
        #endregion

        #region Constructors
        public NSEFOTrade()
        {
        }
        /// <summary>
        /// This constructor parses one comma-separated feed line. If the trade belongs to the
        /// business date, it also stores the trade, may send an SMS and posts it to the net
        /// positions. Any parse error is logged, and the trade is then left partly filled and
        /// unposted.
        /// </summary>
        public NSEFOTrade(string sTrade)
        {
            try
            {
                // The raw line is kept before any parsing, so it is still set when construction
                // stops early or a parse step throws.
                TradeExp = sTrade;
                _NSEFODateFormat = "dd MMM yyyy HH:mm:ss";
                _NSEFODateFormat1 = "ddMMMyyyy";
                char[] seperator = { ',' };
                // Fields are read by position: 0 trade number, 1 status, 2 instrument, 3 symbol, 4
                // expiry, 5 strike, 6 option type, 9 book type, 11 user, 12 branch, 13 side, 14
                // quantity, 15 rate, 16 pro flag, 17 client, 18 settler, 21 and 22 times, 23 order
                // number, 24 TM code, and optionally 25 and 26. Field 24 is always read, so a line
                // with fewer than 25 fields throws, is logged and never reaches Post.
                String[] fields = sTrade.Split(seperator);
                #region CM 
                // In CM mode a line with a blank TM code stops here, before Segment or any trade
                // field is set, so nothing is stored or posted.
                if (Variables.para["CM"] == "Y" && fields[24].Trim() == string.Empty)
                {
                    return;
                }
                #endregion
                Segment = "NSEFO";

                TradeNo = fields[0].Trim();
                TradeStatus = fields[1].Trim();

                // Position keys use Symbol and rate keys use OtherSymbol. The feed line gives both
                // the same value.
                Symbol = fields[3].Trim();
                OtherSymbol = fields[3].Trim();
                // The culture in Provider decides how the three-letter month name is read. A bad
                // expiry throws and the trade is not posted.
                ExpiryDate = DateTime.ParseExact(fields[4].Trim().Replace(" ", ""), _NSEFODateFormat1, Provider);
                // A blank strike becomes 0, so futures keys end with the strike text "0.00".
                if (fields[5].Trim().Length > 0)
                {
                    StrikePrice = Double.Parse(fields[5].Trim());
                }
                else
                {
                    StrikePrice = 0;
                }
                InstrumentType = fields[2].Trim();
                if (fields[6].Trim().Length > 0)
                {
                    OptionType = fields[6].Trim();
                }

                // The codes XX and FF, a blank field, or a missing option type all become FX,
                // which marks a future. For example, a futures rate key ends in "FX0.00".
                if (fields[6].Trim() == "XX" || fields[6].Trim() == "FF")
                    OptionType = "FX";

                if (OptionType == null || OptionType == "")
                    OptionType = "FX";

                // The untrimmed field is compared here. A field made only of spaces therefore
                // takes the else branch and stores an empty book type, not RL.
                if (fields[9] == string.Empty)
                {
                    this.BookType = "RL";
                }
                else
                {
                    this.BookType = fields[9].Trim();
                }

                this.MarketRate = Double.Parse(fields[15].Trim());


                // A missing, blank or "0" user ID ends construction before quantity and dates are
                // read, so such trades are never stored or posted.
                if (fields[11] == null || fields[11].Trim() == string.Empty || fields[11].Trim() == "" || fields[11].Trim() == "0")
                {
                    return;
                }
                UserID = fields[11].Trim();

                Branch = fields[12].Trim();
                // Side code "2" makes the quantity negative. Field 13 = "2" with field 14 = "50"
                // gives -50, and any other side code gives +50. The sign drives the SMS
                // "(+)"/"(-)" marker and the position arithmetic.
                if (fields[13].Trim() == "2")
                {
                    this.Quantity = Int32.Parse(fields[14].Trim()) * -1;
                }
                else
                {
                    Quantity = Int32.Parse(fields[14].Trim());
                }

                Pro = fields[16].Trim();

                OrgClientCode = fields[17].Trim();
                //Settler ID/Settler Indent
                Settlerid = fields[18].Trim();
                TraderID = fields[15].Trim();


                this.TrnType = fields[17].Trim();
                //Date field is StartTime
                this.TradeDate = DateTime.ParseExact(fields[21].Trim(), _NSEFODateFormat, Provider);
                this.TradeTime = TradeDate.ToString("HH:mm:ss");
                // Only the time of day of the modify timestamp is kept. A value that does not
                // match the format throws and stops posting.
                this.ModifyTime = DateTime.ParseExact(fields[22].Trim(), _NSEFODateFormat, Provider).ToString("HH:mm:ss");
                this.OrderNo = fields[23].Trim();
                //Settlerid/SI for CM
                TmCode = fields[24].Trim();
                #region CM MAIN
                // In CM mode the exchange client code is rewritten from the TM and settler codes.
                // For example, TM "T1" with settler "S1" gives OrgClientCode "S1". TM "T1" with
                // settler "T1" and client "C1" gives "T1-C1". A TM code of NIL in any letter case
                // leaves it unchanged.
                if (Variables.para["CM"] == "Y" && TmCode != null)
                {
                    //added for CM Retain NSE FO OBO and TMCODE in DOWNLOAD Trades
                    if (TmCode.ToUpper() != "NIL" && TmCode != Settlerid)
                        OrgClientCode = Settlerid;

                    //if Orgclntcode is null(OBO Trade), concarnating TmCode with ClientCode
                    if (TmCode.ToUpper() != "NIL" && TmCode == Settlerid)
                        OrgClientCode = TmCode + "-" + OrgClientCode;
                }
                #endregion


                // NORMAL marks feed trades. AddToNetPosition uses it to choose the exchange and
                // day-trading positions and to skip the brought-forward ones.
                TrnSource = "NORMAL";
                // Only a line with exactly 27 fields supplies order time and CTCL ID. With 25, 26
                // or more than 27 fields, the order time falls back to the trade time and the CTCL
                // ID is empty.
                if (fields.Length != 27)
                {
                    OrderTime = TradeDate.ToString("HH:mm:ss");
                    CTCLID = "";
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(fields[25]))
                    {
                        // Dashes become spaces so that a dash-separated timestamp parses with the
                        // same format as fields 21 and 22. Only the time of day is kept.
                        this.OrderTime = DateTime.ParseExact(fields[25].Trim().Replace("-", " "), _NSEFODateFormat, Provider).ToString("HH:mm:ss");
                    }
                    else
                    {
                        this.OrderTime = TradeDate.ToString("HH:mm:ss");
                    }

                    if (fields[26] != null)
                    {
                        this.CTCLID = fields[26].Trim();
                    }
                    else
                    {
                        CTCLID = "";
                    }
                }

                // Reached only when every field above parsed, so a partly built trade never enters
                // the trade list or the positions.
                Post();

            }
            catch (Exception exc)
            {
                LogWriter.WriteLog(this, exc);
            }
        }

        /// <summary>
        /// Keeps a posted trade in the day's list of its segment; MCXFOTrade and BSEFOTrade post the same way.
        /// </summary>
        protected virtual void Keep()
        {
            // Adds to the shared list that Post creates when it is null. Post calls this only for
            // business-date trades, under the trade lock.
            Variables.cNSEFOTrade.Add(this);
        }

        /// <summary>
        /// Runs the posting steps in a fixed order. The client code is updated first, so every key
        /// built later uses the updated ClientCode. The date check comes next. Storing, SMS and
        /// segment lookup happen before the parallel position updates. Exceptions from any step,
        /// including ones gathered by Parallel.Invoke, are logged and end posting without being
        /// rethrown.
        /// </summary>
        protected void Post()
        {
            // Runs before the business-date check, so it happens even for trades that are then not
            // posted.
            UpdateClientCodeinTrade();
            if (Variables.cNSEFOTrade == null)
            {
                Variables.cNSEFOTrade = new List<NSEFOTrade>();
            }
            try
            {
                // Only the date parts are compared. A trade dated on any other day is dropped
                // without a log entry and never reaches Keep, SMS or positions.
                if (TradeDate.Date == Variables.BusinessDate.Date)
                {
                    lock (tradelock)
                    {
                        UpdateTrade();
                        Keep();
                        if (Variables.cSegmentInfo[Segment].SMSOFTRADEREQ == "Y" && Variables.para["SMSBATCHTIME"] == "N")
                        {
                            SendSms(Symbol + " " + ExpiryDate.ToString("dd-MMM-yyyy") + 
                                " " + (OptionType != "FX" ? OptionType + StrikePrice.ToString() : "") + 
                                (Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(Quantity).ToString() + "@" + MarketRate.ToString());
                        }
                        GetSegment();
                        // Parallel.Invoke returns only after both actions finish, so tradelock
                        // stays held until the net-position and cross-margin maps are both
                        // updated.
                        Parallel.Invoke(
                                () =>
                                {
                                    AddToNetPosition();
                                },
                                () =>
                                {
                                    // Cross-margin entries are built only for futures, where
                                    // InstrumentType starts with "FUT". The same fill is
                                    // applied twice, once under the exchange client code and
                                    // once under the mapped client code. Substring throws if
                                    // InstrumentType has fewer than three characters, and the
                                    // surrounding catch logs that exception.
                                    if (Variables.crossmargin == "Y" && InstrumentType.Substring(0, 3) == "FUT")
                                    {
                                        // Both calls take tlock, so they run one after the other
                                        // even though they are started in parallel.
                                        Parallel.Invoke(
                                            () => { AdToNetposCross(OrgClientCode); },
                                            () => { AdToNetposCross(ClientCode); }
                                            );
                                    }
                                });
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        //11-07-2013
        public NSEFOTrade(DataRow dr)
        {
            try
            {
                // Fills the trade from a brought-forward row and updates the client code. It then
                // posts straight to the net positions, skipping the business-date check, the trade
                // list, the lock and SMS. Cross-margin is updated only under ClientCode, not under
                // OrgClientCode.
                PS03Position(dr);

                UpdateClientCodeinTrade();
                AddToNetPosition();
                if (Variables.crossmargin == "Y" && InstrumentType.Substring(0,3) == "FUT")
                {
                    AdToNetposCross(ClientCode);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        #endregion
           
        #region AddToNetPosition
        /// <summary>
        /// Adds this trade to up to four position maps. The client map is always updated. The
        /// brought-forward map is used only for PS03 rows. The exchange map, keyed by
        /// OrgClientCode, is used for NORMAL trades, and so is the day-trading map when DTRNG is Y.
        /// A new position is created, stored, given the trade and tagged with rates. An existing
        /// one only gets rates it lacks and the trade. Errors are logged, so a failure in a later
        /// map leaves the earlier ones already updated.
        /// </summary>
        void AddToNetPosition()
        {
            NSEFORate nserate = null;
            NSEFORate futrate = null;
            NSEEQRate nsecmrate = null;
            FONETPosition fonp = null;
            FONETPosition fonpEx = null;
            FONETPosition fonpbf = null;
            FONETPosition fonpdtrng = null;

            try
            {

                Variables.cClientMaster.TryGetValue(ClientCode, out clnt);

                // Each map is created on first use so that the TryGetValue calls below never run
                // on a null map.
                if (Variables.cFONETPosition == null)
                {
                    Variables.cFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
                }

                if (Variables.cFONETBFPosition == null)
                {
                    Variables.cFONETBFPosition = new ConcurrentDictionary<string, FONETPosition>();
                }

                if (Variables.cFONETPositionExchange == null)
                {
                    Variables.cFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                }

                if (Variables.cFONETPositiondtrng == null)
                {
                    Variables.cFONETPositiondtrng = new ConcurrentDictionary<string, FONETPosition>();
                }
                // Key example: client C1, OPTSTK, symbol ABC, option CE, strike 100 gives
                // "C1OPTSTKABC<ddMMyyyy>CE100.00NSEFO". A future gives "...FX0.00NSEFO".
                Variables.cFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out fonp);
                if (fonp == null)
                {
                    // CreateNewNetPosition hands back the new position through ref. This replaces
                    // the null that TryGetValue left in fonp.
                    CreateNewNetPosition(ref fonp);

                    if (Variables.cNSEFORateSymbol != null)
                    {
                        if (Variables.cNSEFORateSymbol.TryGetValue(InstrumentType + OtherSymbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out nserate))
                        {
                            // For PS03 rows the trade rate changes before AddTrade, so the
                            // position records the changed rate. With average-rate mode off, the
                            // previous close is always used. With both average-rate flags on, only
                            // futures take the previous close. All other cases keep the row's
                            // rate.
                            if (TrnSource == "PS03")
                            {
                                if (!Variables.NetPositionAvgRate)
                                {
                                    this.MarketRate = nserate.PreclosePrice;
                                }
                                else if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && OptionType == "FX")
                                {
                                    this.MarketRate = nserate.PreclosePrice;
                                }
                            }
                            fonp.PreLtp = nserate.PreclosePrice;
                            fonp.Ltp = nserate.Ltp;
                            fonp.LotSize = nserate.LotSize;
                        }
                    }

                    fonp.PositionType = "NORMAL";
                    // The position is stored before AddTrade, and AddTrade is given the same
                    // object that was just stored.
                    Variables.cFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, fonp);
                    fonp.AddTrade(this, Exchange);

                    if (nserate != null)
                    {
                        // Rates are tagged only when the contract rate was found. The spot rate is
                        // looked up as Symbol plus "EQ".
                        fonp.TagNSEFORate(ref nserate);
                        if (Variables.cNSEEQRateSymbol.TryGetValue(Symbol + "EQ", out nsecmrate))
                        {
                            fonp.TagNSEEQRate(ref nsecmrate);
                            fonp.SpotLtp = nsecmrate.Ltp;
                        }
                        // The near-month future rate key is "FUT" plus characters 3 to 5 of the
                        // instrument type, so OPTSTK gives FUTSTK and OPTIDX gives FUTIDX.
                        // Variables.CurrentExpiry and "FX0.00" are added after it. The key is
                        // built before the option check, so futures also build it.
                        if (Variables.cNSEFORateSymbol.TryGetValue("FUT" + InstrumentType.Substring(3, 3) + OtherSymbol + Variables.CurrentExpiry + "FX0.00", out futrate) && OptionType != "FX")
                        {
                            fonp.TagNSEFOfuterRate(ref futrate);
                            fonp.futererate = futrate.Ltp;
                        }
                    }
                    else
                    {
                        // The position stays in the map without tagged rates, PreLtp, Ltp or
                        // LotSize.
                        LogWriter.WriteLog(Symbol + Series + "Scrip Code Not Found nse fo\r\n");
                    }
                }
                else
                {
                    // An existing position keeps its earlier PreLtp, Ltp and LotSize. It only gets
                    // a rate tag if it never had one.
                    fonp.PositionType = "NORMAL";
                    if (fonp._nseforate == null && Variables.cNSEFORateSymbol != null)
                    {
                        if (Variables.cNSEFORateSymbol.TryGetValue(InstrumentType + OtherSymbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out nserate))
                        {
                            fonp.TagNSEFORate(ref nserate);
                        }
                    }
                    fonp.AddTrade(this, Exchange);
                }





                //NetPosition PS03 BF

                if (TrnSource == "PS03")
                {
                    // Brought-forward rows also go to a separate map. Its keys are laid out like
                    // the client keys and its positions are marked PS03.
                    Variables.cFONETBFPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out fonpbf);
                    if (fonpbf == null)
                    {
                        CreateNewNetPosition(ref fonpbf);

                        if (Variables.cNSEFORateSymbol != null)
                        {
                            if (Variables.cNSEFORateSymbol.TryGetValue(InstrumentType + OtherSymbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out nserate))
                            {
                                fonpbf.PreLtp = nserate.PreclosePrice;
                                // Applies the same average-rate rule as the client position, so
                                // both maps see the same trade rate.
                                if(!Variables.NetPositionAvgRate)
                                {
                                    this.MarketRate = nserate.PreclosePrice;
                                }
                                else if(Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && OptionType == "FX")
                                {
                                    this.MarketRate = nserate.PreclosePrice;
                                }
                                fonpbf.Ltp = nserate.Ltp;
                            }
                        }

                        // Marked after the rates are copied and before the position is stored and
                        // given the trade.
                        fonpbf.PositionType = "PS03";
                        Variables.cFONETBFPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, fonpbf);
                        fonpbf.AddTrade(this, Exchange);

                        if (nserate != null)
                        {
                            fonpbf.TagNSEFORate(ref nserate);
                            if (Variables.cNSEEQRateSymbol.TryGetValue(Symbol + "EQ", out nsecmrate))
                            {
                                fonpbf.TagNSEEQRate(ref nsecmrate);
                                fonpbf.SpotLtp = nsecmrate.Ltp;
                            }
                            if (Variables.cNSEFORateSymbol.TryGetValue("FUT" + InstrumentType.Substring(3, 3) + OtherSymbol + Variables.CurrentExpiry + "FX0.00", out futrate) && OptionType != "FX")
                            {
                                fonpbf.TagNSEFOfuterRate(ref futrate);
                                fonpbf.futererate = futrate.Ltp;
                            }
                        }
                    }
                    else
                    {
                        // An existing brought-forward position is marked PS03 again on every row.
                        fonpbf.PositionType = "PS03";
                        if (fonpbf._nseforate == null && Variables.cNSEFORateSymbol != null)
                        {
                            if (Variables.cNSEFORateSymbol.TryGetValue(InstrumentType + OtherSymbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out nserate))
                            {
                                fonpbf.TagNSEFORate(ref nserate);
                            }
                        }
                        fonpbf.AddTrade(this, Exchange);
                    }
                }
               
                //NetPosition Date Dependent End


                //Exchange Client Netposition
                if (TrnSource == "NORMAL")
                {

                    // Keyed by OrgClientCode, the code as sent by the exchange or as rewritten in
                    // CM mode, not the mapped ClientCode. This lets the same fill be seen under
                    // both client views.
                    Variables.cFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out fonpEx);
                    if (fonpEx == null)
                    {
                        // CreateNewNetPositionEx gives back the exchange-side position through
                        // ref.
                        CreateNewNetPositionEx(ref fonpEx);
                        fonpEx.PositionType = "EXPOS";
                        Variables.cFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, fonpEx);
                        fonpEx.AddTrade(this, Exchange);
                        try
                        {
                            // This reuses the rates found for the client position and looks up the
                            // rate and spot rate when they were not found there.
                            if (nserate == null && Variables.cNSEFORateSymbol != null)
                            {
                                Variables.cNSEFORateSymbol.TryGetValue(InstrumentType + OtherSymbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out nserate);
                            }
                            if (nserate != null)
                            {
                                fonpEx.TagNSEFORate(ref nserate);
                                // A spot rate already found for the client position is reused.
                                // Otherwise it is looked up, but only if the equity rate map
                                // exists.
                                if (nsecmrate != null || (Variables.cNSEEQRateSymbol != null && Variables.cNSEEQRateSymbol.TryGetValue(Symbol + "EQ", out nsecmrate)))
                                {
                                    fonpEx.TagNSEEQRate(ref nsecmrate);
                                    fonpEx.SpotLtp = nsecmrate.Ltp;
                                }

                                // The future rate is reused only if a client-position block found
                                // it. It is not looked up again here.
                                if (futrate != null && OptionType != "FX")
                                {
                                    fonpEx.TagNSEFOfuterRate(ref futrate);
                                    fonpEx.futererate = futrate.Ltp;
                                }

                                if (TrnSource == "PS03")
                                {
                                    this.MarketRate = nserate.PreclosePrice;
                                }


                                // Unlike the client block, prices and lot size are copied here
                                // after AddTrade.
                                fonpEx.PreLtp = nserate.PreclosePrice;
                                fonpEx.Ltp = nserate.Ltp;
                                fonpEx.LotSize = nserate.LotSize;
                            }
                        }
                        catch (Exception eP)
                        {
                            LogWriter.Log(eP);
                        }
                    }
                    else
                    {
                        // An existing exchange position only gets a missing rate tag and then the
                        // trade.
                        if (fonpEx._nseforate == null && Variables.cNSEFORateSymbol != null)
                        {
                            if (Variables.cNSEFORateSymbol.TryGetValue(InstrumentType + OtherSymbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out nserate))
                            {
                                fonpEx.TagNSEFORate(ref nserate);
                            }
                        }
                        fonpEx.AddTrade(this, Exchange);
                    }

                    // Day-trading positions are kept only when DTRNG is Y and only for NORMAL
                    // trades. They are keyed by ClientCode like the client map.
                    if (Variables.para["DTRNG"] == "Y")
                    {
                        Variables.cFONETPositiondtrng.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out fonpdtrng);

                        if (fonpdtrng == null)
                        {
                            CreateNewNetPositiondtrng(ref fonpdtrng);

                            if (Variables.cNSEFORateSymbol != null)
                            {
                                if (Variables.cNSEFORateSymbol.TryGetValue(InstrumentType + OtherSymbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out nserate))
                                {
                                    fonpdtrng.PreLtp = nserate.PreclosePrice;
                                    fonpdtrng.Ltp = nserate.Ltp;
                                    fonpdtrng.LotSize = nserate.LotSize;
                                    // Only this map copies days-to-expiry from the contract rate
                                    // when the position is created.
                                    fonpdtrng.Daystoexpire = nserate.Daystoexpire;
                                }
                            }

                            fonpdtrng.PositionType = "DTRNGT";
                            Variables.cFONETPositiondtrng.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, fonpdtrng);
                            fonpdtrng.AddTrade(this, Exchange);

                            if (nserate != null)
                            {
                                fonpdtrng.TagNSEFORate(ref nserate);
                                if (Variables.cNSEEQRateSymbol.TryGetValue(Symbol + "EQ", out nsecmrate))
                                {
                                    fonpdtrng.TagNSEEQRate(ref nsecmrate);
                                    fonpdtrng.SpotLtp = nsecmrate.Ltp;
                                }
                                if (Variables.cNSEFORateSymbol.TryGetValue("FUT" + InstrumentType.Substring(3, 3) + OtherSymbol + Variables.CurrentExpiry + "FX0.00", out futrate) && OptionType != "FX")
                                {
                                    fonpdtrng.TagNSEFOfuterRate(ref futrate);
                                    fonpdtrng.futererate = futrate.Ltp;
                                }
                            }
                        }
                        else
                        {
                            // An existing day-trading position gets a missing rate tag and then
                            // the trade.
                            if (fonpdtrng._nseforate == null && Variables.cNSEFORateSymbol != null)
                            {
                                if (Variables.cNSEFORateSymbol.TryGetValue(InstrumentType + OtherSymbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out nserate))
                                {
                                    fonpdtrng.TagNSEFORate(ref nserate);
                                }
                            }
                            fonpdtrng.AddTrade(this, Exchange);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LogWriter.WriteLog(this, exc);
            }
        }
        #endregion

        #region ModiFyTrade
        //For Client Code Modification
        public void ModiFyTrade(string NewClientCode)
        {
            try
            {
                // The trade is applied twice. First it goes to the old client's positions with
                // Modify set to "MODI". Then it goes to the new client's positions with Modify
                // holding the old code. Modify is set before each call because AddTrade receives
                // this trade object. ClientCode must change only after the first pass, or both
                // passes would hit the new key. OrgClientCode does not change, so both passes land
                // on the same exchange position.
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
        #endregion

        #region AddToNetPositionForPeakMargin(string ptype)
        //For Peak Margin
        //PEAK for Normal Position
        //EXPEAK For Exchange Position
        public void AddToNetPositionForPeakMargin(string ptype)
        {
            // PEAK adds the trade to the peak client map keyed by ClientCode. EXPEAK adds it to
            // the peak exchange map keyed by OrgClientCode. Any other value does nothing. No rates
            // are tagged, and PositionType is set only when a position is created.
            FONETPosition fonp = null;
            FONETPosition fonpEx = null;
            try
            {
                if (ptype == "PEAK")
                {
                    if (Variables.cPFONETPosition == null)
                    {
                        Variables.cPFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
                    }
                    Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out fonp);
                    if (fonp == null)
                    {
                        CreateNewNetPosition(ref fonp);
                        // The peak type string itself becomes the position type, so PEAK and
                        // EXPEAK positions can be told apart.
                        fonp.PositionType = ptype;
                        Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, fonp);
                    }
                    fonp.AddTrade(this, Exchange);
                }
                else if (ptype == "EXPEAK")
                {
                    if (Variables.cPFONETPositionExchange == null)
                    {
                        Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                    }
                    Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out fonpEx);
                    if (fonpEx == null)
                    {
                        CreateNewNetPositionEx(ref fonpEx);
                        fonpEx.PositionType = ptype;
                        Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, fonpEx);
                    }
                    fonpEx.AddTrade(this, Exchange);
                }
            }
            catch (Exception exc)
            {
                LogWriter.WriteLog(this, exc);
            }
        }
        #endregion

        #region AddToNetPosition For Both Client and Exchange
        /// <summary>
        /// Adds the trade to both peak maps, in the same way as calling the overload with PEAK and
        /// then EXPEAK.
        /// </summary>
        public void AddToNetPositionForPeakMargin()
        {
            FONETPosition fonp = null;
            FONETPosition fonpEx = null;
            try
            {

                if (Variables.cPFONETPosition == null)
                {
                    Variables.cPFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
                }
                Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out fonp);
                if (fonp == null)
                {
                    CreateNewNetPosition(ref fonp);
                    fonp.PositionType = "PEAK";
                    Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, fonp);
                }
                // AddTrade runs for both new and existing positions, so every call adds the trade
                // once more.
                fonp.AddTrade(this, Exchange);


                if (Variables.cPFONETPositionExchange == null)
                {
                    Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                }
                Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out fonpEx);
                if (fonpEx == null)
                {
                    CreateNewNetPositionEx(ref fonpEx);
                    fonpEx.PositionType = "EXPEAK";
                    Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, fonpEx);
                }
                fonpEx.AddTrade(this, Exchange);
            }
            catch (Exception exc)
            {
                LogWriter.WriteLog(this, exc);
            }
        }
        #endregion
        public void bfpostioncreate(DataRow rw)
        {
            try
            {
                // Builds the trade from a brought-forward row and adds it only to the peak client
                // map. Unlike the DataRow constructor, it leaves the ordinary, exchange and
                // cross-margin maps alone.
                PS03Position(rw);
                UpdateClientCodeinTrade();
                AddToNetPositionForPeakMargin("PEAK");
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Keeps the cross-margin quantity per client, future and strike key under tlock. On first
        /// sight of a key, an entry is created with the trade quantity. It is then linked to
        /// offsetting futures from the Variables.cCross mappings whose Fsymbol equals this Symbol.
        /// Later trades on the key only add their quantity.
        /// </summary>
        public void AdToNetposCross(string clnt)
        {
            CrossMarginNetpos cmnetpos = null;
            CrossMarginNetpos cmnetpostmp = null;
            CrossMarginNetpos cmnetpos1 = null;
            lock (tlock)
            {
            if (Variables.cCrossNet == null)
            {
                Variables.cCrossNet = new ConcurrentDictionary<string, CrossMarginNetpos>();
            }
            Variables.cCrossNet.TryGetValue(clnt + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out cmnetpos);
            if(cmnetpos==null)
            {
                // CreateCrossNetpos fills cmnetpos through ref with this trade's quantity, symbol
                // and instrument, with zero ratio and priority.
                CreateCrossNetpos(ref cmnetpos, Quantity, Symbol, InstrumentType, 0, 0, clnt);
                // Where is deferred, so the filter runs once for Count and again in the foreach.
                var val = Variables.cCross.Where(x => x.Fsymbol == Symbol);

                if (val != null && val.Count() > 0)
                {
                    if (cmnetpos.cpn == null)
                    {
                        cmnetpos.cpn = new List<CrossMarginNetpos>();
                    }
                    foreach (var t in val)
                    {
                        // A mapping from the symbol to itself gives the entry its own ratio and
                        // priority. The entry is then stored and listed in its own cpn. For
                        // example, mappings (ABC,ABC) and (ABC,XYZ) give an ABC entry whose cpn
                        // holds itself and a zero-quantity FUTSTK XYZ entry.
                        if (t.Fsymbol == t.Dsymbol)
                        {
                            cmnetpos.Ratio = t.Ratio;
                            cmnetpos.Priority = t.Priority;
                            cmnetpos.FSymbol = t.Fsymbol;
                            Variables.cCrossNet.TryAdd(clnt + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, cmnetpos);
                            if (cmnetpos.cpn == null)
                            {
                                cmnetpos.cpn = new List<CrossMarginNetpos>();
                            }
                            cmnetpos.cpn.Add(cmnetpos);
                        }
                        else
                        {
                            // Each other symbol gets a zero-quantity FUTSTK entry with this
                            // trade's expiry, option type and strike, carrying the mapping's ratio
                            // and priority.
                            CreateCrossNetpos(ref cmnetpos1, 0, t.Dsymbol, "FUTSTK", t.Ratio, t.Priority, clnt);
                            cmnetpos1.Ratio = t.Ratio;
                            cmnetpos1.FSymbol = t.Fsymbol;
                            cmnetpos1.Priority = t.Priority;
                            // If a client already has that offset entry, the stored entry is
                            // linked instead of the new one. This way several futures share one
                            // offset object.
                            if (!Variables.cCrossNet.TryAdd(clnt + "FUTSTK" + t.Dsymbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, cmnetpos1))
                            {
                                if (Variables.cCrossNet.TryGetValue(clnt + "FUTSTK" + t.Dsymbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out cmnetpostmp))
                                {
                                    cmnetpos.cpn.Add(cmnetpostmp);
                                }

                            }
                            else
                            {
                                cmnetpos.cpn.Add(cmnetpos1);
                            }

                        }
                    }
                    // Stores the entry when no self-mapping added it. If it is already stored,
                    // TryAdd leaves the map as it is.
                    Variables.cCrossNet.TryAdd(clnt + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, cmnetpos);
                }
                else
                {
                    // With no mapping, the future offsets only itself, with ratio 1, priority 6
                    // and its own symbol as FSymbol.
                    cmnetpos.Ratio = 1;
                    cmnetpos.Priority = 6;
                    cmnetpos.FSymbol = cmnetpos.Symbol;
                    Variables.cCrossNet.TryAdd(clnt + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, cmnetpos);
                }
            }
            else
            {
                // An existing entry only gets the signed quantity added, for example Qty 50 plus a
                // -20 trade gives 30. Ratio, priority and links stay as they were set at creation.
                cmnetpos.Qty = cmnetpos.Qty + Quantity;
            }
            }
        }
    }
}
