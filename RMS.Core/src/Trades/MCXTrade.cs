/*
 * Turns one comma-separated MCX trade line, or a database row, into an MCXTrade and posts it into
 * shared position maps held on Variables. The string constructor reads fields by fixed column
 * index and keeps only trades dated on the business date. It stores each such trade in cMCXTrade
 * and calls AddToNetPosition. AddToNetPosition finds or creates a FONETPosition per contract key
 * in the intraday, brought-forward, exchange and date-range maps, copies lot size, multiplier and
 * prices from cMCXRateSymbol when a rate exists, and adds the trade. Separate methods feed the
 * peak-margin maps and a cross-margin map that links related futures contracts.
 */
using RMS.Global;
using RMS.Logs;
using System;
using RMS.Rate;
using System.Collections.Generic;
using System.Configuration;
using RMS.Reports;
using System.Collections.Concurrent;
using System.Data;
namespace RMS.Trades
{
    /// <summary>
    /// Each instance is one MCX trade. The string and DataRow constructors fill inherited
    /// FOTradeBase fields and then post the instance into shared maps on Variables, so creating one
    /// has side effects beyond the object itself.
    /// </summary>
    public class MCXTrade : FOTradeBase
    {
        /// <summary>
        /// Layout of the trade timestamp in column 24. It is read from the MCXDATEFORMAT app
        /// setting, with "dd MMM yyyy HH:mm:ss" used when that setting is an empty string.
        /// </summary>
        string _MCXDateFormat;
        /// <summary>
        /// Layout of the expiry date in column 5: day, three-letter month and four-digit year with
        /// no separators.
        /// </summary>
        string _MCXDateFormat1;
        /// <summary>
        /// Leaves every field at its default, parses nothing and touches no shared map.
        /// </summary>
        public MCXTrade()
        {
        }
        /// <summary>
        /// Expects at least 35 comma-separated fields, since column 34 is the highest one read. A
        /// shorter line throws on indexing, and any parse failure ends the constructor before the
        /// trade is stored or posted; the outer catch only logs it.
        /// </summary>
        public MCXTrade(string sTrade)
        {
            try
            {
                // The raw line is kept first, so it is on the object even when a later parse step
                // throws.
                this.TradeExp = sTrade;
                // Only an empty value selects the default layout. When the key is absent,
                // AppSettings returns null, so _MCXDateFormat stays null and ParseExact for
                // TradeDate throws, which the outer catch logs.
                if (ConfigurationManager.AppSettings["MCXDATEFORMAT"] == "")
                {
                    _MCXDateFormat = "dd MMM yyyy HH:mm:ss";
                }
                else
                {
                    _MCXDateFormat = ConfigurationManager.AppSettings["MCXDATEFORMAT"];
                }
                _MCXDateFormat1 = "ddMMMyyyy";
                // The split has no quote handling, so a field that itself contains a comma shifts
                // every later column.
                char[] ch = { ',', };
                String[] SellArray;
                SellArray = sTrade.Split(ch);
                Segment = "MCX";
                TradeNo = SellArray[0].Trim();
                TradeStatus = SellArray[1].Trim();
                InstrumentType = SellArray[3].Trim();
                Symbol = SellArray[4].Trim();
                // ParseExact throws on any other layout, which ends the constructor before the
                // trade is stored.
                ExpiryDate = DateTime.ParseExact(SellArray[5].Trim(), _MCXDateFormat1, Provider);
                // A blank strike is taken as 0.00. Together with the "FX" default below, it
                // appears in every position key, as in "...FX0.00MCX".
                if (SellArray[7].Trim().Length > 0)
                {
                    StrikePrice = Double.Parse(SellArray[7].Trim());
                }
                else
                {
                    StrikePrice = 0.00;
                }
                if (SellArray[8].Trim().Length > 0)
                {
                    OptionType = SellArray[8].Trim();
                }
                else
                {
                    // "FX" is the option type that the SMS text and the cross-margin keys treat as
                    // a future.
                    OptionType = "FX";
                }


                BookType = SellArray[11].Trim();
                Branch = SellArray[14].Trim();

                MarketType = SellArray[12].Trim();
                UserID = SellArray[13].Trim();
                Branch = SellArray[14].Trim();
                // Column 15 is the side: "2" makes the quantity negative and any other value keeps
                // it positive. For example, side "2" with quantity "50" gives -50, which the SMS
                // shows as "(-) 50".
                if (SellArray[15].Trim() == "2")
                {
                    Quantity = int.Parse(SellArray[16].Trim()) * -1;
                }
                else
                {
                    Quantity = int.Parse(SellArray[16].Trim());
                }
                // The PS03 branches in the position methods can replace this with the previous
                // close. They apply only when TrnSource is "PS03", and this constructor sets
                // "NORMAL".
                MarketRate = double.Parse(SellArray[17].Trim());
                Pro = SellArray[18].Trim();
                OrgClientCode = SellArray[19].Trim();
                // Column 22 fills both Settlerid and TmCode, and TmCode is the prefix used just
                // below.
                Settlerid = SellArray[22].Trim();
                this.TmCode = SellArray[22].Trim();
                // When the CM parameter is "Y", Pro "3" lines take the client code from column 20,
                // and all other lines get TmCode prefixed: TmCode "AB" and client "XY" give
                // "AB-XY". Otherwise Pro "3" is rewritten to "1" and column 19 is kept.
                // OrgClientCode keys the exchange maps.
                if (Variables.para["CM"] == "Y")
                {
                    if (Pro == "3")
                    {
                        OrgClientCode = SellArray[20].Trim();
                    }
                    else
                    {
                        OrgClientCode = TmCode + "-" + OrgClientCode;
                    }
                }
                else
                {
                    if (Pro == "3")
                        Pro = "1";
                }
                // Characters 12 to 19 of column 24 are taken as the time text. This relies on the
                // date part filling the first 12 characters, as "dd MMM yyyy " does in the default
                // layout. A value shorter than 20 characters throws.
                TradeTime = SellArray[24].Substring(12, 8).Trim();
                OrderNo = SellArray[26].Trim();
                TradeDate = DateTime.ParseExact(SellArray[24].Trim(), _MCXDateFormat, Provider);
                // The order time is cut from column 29 with the same 12-character offset.
                OrderTime = SellArray[29].Substring(12, 8).Trim();
                CTCLID = SellArray[34].Trim();

                TrnSource = "NORMAL";
                // This constructor never assigns ClientCode itself, while every intraday,
                // brought-forward and date-range key starts with it, so this call comes before any
                // posting.
                UpdateClientCodeinTrade();
                if (Variables.cMCXTrade == null)
                {
                    Variables.cMCXTrade = new List<MCXTrade>();
                }
                // Errors after parsing are logged, and a failure here can leave a trade stored
                // in cMCXTrade but not posted to positions.
                try
                {
                    // Only the date part is compared. A trade dated on any other day is parsed but
                    // neither stored nor posted, and nothing is logged for it.
                    if (TradeDate.Date == Variables.BusinessDate.Date)
                    {

                        // The order is: UpdateTrade, store in cMCXTrade, optional SMS, GetSegment,
                        // then posting. An exception at any step skips the steps after it.
                        UpdateTrade();
                        Variables.cMCXTrade.Add(this);
                        // The indexer throws when cSegmentInfo has no "MCX" entry. The SMS goes
                        // out per trade only when SMSBATCHTIME is "N".
                        if (Variables.cSegmentInfo[this.Segment].SMSOFTRADEREQ == "Y")
                        {
                            if (Variables.para["SMSBATCHTIME"] == "N")
                            {
                                // For a future the text is symbol, "MMM-yyyy" expiry, a space,
                                // then the sign. For an option, the option type and strike run
                                // straight into the sign with no space, as in "CE5000(+)". A
                                // quantity of zero prints "(-)".
                                SendSms(Symbol + " " + (ExpiryDate.ToString("MMM-yyyy") + " " + (OptionType != "FX" ? OptionType + StrikePrice.ToString() : "")) + (Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(Quantity) + "@" + MarketRate);
                            }

                        }
                        GetSegment();
                        this.AddToNetPosition();

                    }
                }
                catch (Exception ex)
                {
                    LogWriter.Log(ex);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }

        }
        /// <summary>
        /// Fills the trade from a row through PS03Position and posts it with no business-date
        /// check. It is not added to cMCXTrade.
        /// </summary>
        public MCXTrade(DataRow dr)
        {
            try
            {
                PS03Position(dr);
                UpdateClientCodeinTrade();
                this.AddToNetPosition();
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// The position key is client code + instrument type + symbol + expiry as ddMMyyyy + option
        /// type + strike with two decimals + segment. For example, client "C1", FUTCOM, symbol
        /// "ABC", "FX" and strike 0 give "C1FUTCOMABC&lt;ddMMyyyy&gt;FX0.00MCX". The rate key is
        /// the same without client and segment. An exception is logged and stops posting midway, so
        /// the trade may already sit in some maps and not others.
        /// </summary>
        void AddToNetPosition()
        {
            MCXRate RateOb = null;
            FONETPosition NetPos = null;
            FONETPosition NetPosEx = null;
            FONETPosition NetPosDtRng = null;
            FONETPosition NetPosBF = null;
            try
            {

                // On a miss TryGetValue sets the inherited clnt field to null, and posting carries
                // on regardless.
                Variables.cClientMaster.TryGetValue(ClientCode, out clnt);

                // Each map is created on first use, so the lookups below never run against null.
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


                Variables.cFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00")+Segment, out NetPos);
                if (NetPos == null)
                {
                    CreateNewNetPosition(ref NetPos);
                    if (Variables.cMCXRateSymbol != null)
                    { 
                        Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol +  ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out RateOb);
                    }
                    // When no rate is found, the new position is still added to the map and given
                    // this trade; it lacks prices until a later trade tags the rate.
                    if (RateOb != null)
                    {
                        NetPos.Comultiplier = RateOb.Comultipler;

                        // For PS03 trades, the trade rate becomes the previous close when
                        // average-rate mode is off, or when both average-rate flags are on and the
                        // contract is a future. Otherwise the PS03 rate is kept.
                        if (this.TrnSource == "PS03")
                        {
                            if (!Variables.NetPositionAvgRate)
                            {
                                this.MarketRate = RateOb.PreclosePrice;
                            }
                            else if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && this.OptionType == "FX")
                            {
                                this.MarketRate = RateOb.PreclosePrice;
                            }
                        }
                        // Lot size and multiplier are copied onto the trade as well as onto the
                        // position.
                        NetPos.LotSize = RateOb.MktLot;
                        NetPos.Ltp = RateOb.Ltp;
                        NetPos.PreLtp = RateOb.PreclosePrice;
                        NetPos.PositionType = "NORMAL";
                        LotSize = RateOb.MktLot;
                        CoMultiplier = RateOb.Comultipler;
                    }
                    Variables.cFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00")+Segment, NetPos);
                    NetPos.AddTrade(this, this.Exchange);
                    // The rate, when found, is tagged after the trade has been added.
                    if (RateOb != null)
                    {
                        NetPos.TagMCXRate(ref RateOb);
                    }

                }
                else
                {
                    // The trade takes lot size and multiplier from the existing position, not from
                    // the rate. PositionType is reset to "NORMAL" on every trade.
                    LotSize = NetPos.LotSize;
                    CoMultiplier = NetPos.Comultiplier;
                    NetPos.PositionType = "NORMAL";
                    if (NetPos._mcxrate == null)
                    {
						if (Variables.cMCXRateSymbol != null)
						{
							if (Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out RateOb))
							{
								NetPos.TagMCXRate(ref RateOb);
							}
						}
					}
                    NetPos.AddTrade(this, this.Exchange);
                }
                // The brought-forward map is fed only for PS03 trades. A new position here is
                // stored and given the trade only when a rate is found; without one, the trade
                // does not reach this map on that call.
                if (this.TrnSource == "PS03")
                {
                    Variables.cFONETBFPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00")+Segment, out NetPosBF);
                    if (NetPosBF == null)
                    {
                        CreateNewNetPosition(ref NetPosBF);
                        if (Variables.cMCXRateSymbol != null)
                        {
                            Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out RateOb);
                        }
                        if (RateOb != null)
                        {
                            NetPosBF.Comultiplier = RateOb.Comultipler;
                            // This is the same rate rule as in the intraday branch, without the
                            // PS03 test because this whole block runs only for PS03.
                            if (!Variables.NetPositionAvgRate)
                            {
                                this.MarketRate = RateOb.PreclosePrice;
                            }
                            else if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && this.OptionType == "FX")
                            {
                                this.MarketRate = RateOb.PreclosePrice;
                            }
                            NetPosBF.LotSize = RateOb.MktLot;
                            NetPosBF.Ltp = RateOb.Ltp;
                            NetPosBF.PreLtp = RateOb.PreclosePrice;
                            NetPosBF.PositionType = "PS03";
                            Variables.cFONETBFPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00")+Segment, NetPosBF);
                            NetPosBF.AddTrade(this, this.Exchange);
                            if (RateOb != null)
                            {
                                NetPosBF.TagMCXRate(ref RateOb);
                            }
                        }
                    }
                    else
                    {
                        NetPosBF.PositionType = "PS03";
						if (NetPosBF._mcxrate == null)
						{
							if (Variables.cMCXRateSymbol != null)
							{
								if (Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out RateOb))
								{
									NetPosBF.TagMCXRate(ref RateOb);
								}
							}
						}
						NetPosBF.AddTrade(this, this.Exchange);
                    }
                }
                // The exchange view is fed only for NORMAL trades and is keyed by OrgClientCode
                // instead of ClientCode. Trades sharing an exchange client code therefore meet in
                // one position, whatever client code they were mapped to.
                if (this.TrnSource == "NORMAL")
                {
                    Variables.cFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00")+Segment, out NetPosEx);
                    if (NetPosEx == null)
                    {
                        // RateOb holds whatever the intraday branch found; when it is null the
                        // rate is looked up again, and without a rate the exchange position is
                        // made without prices.
                        if (RateOb == null && Variables.cMCXRateSymbol != null)
                        {
                            Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out RateOb);
                        }
                        CreateNewNetPositionEx(ref NetPosEx);
                        NetPosEx.PositionType = "EXPOS";
                        if (RateOb != null)
                        {
                            NetPosEx.Comultiplier = RateOb.Comultipler;
                            NetPosEx.LotSize = RateOb.MktLot;
                            NetPosEx.Ltp = RateOb.Ltp;
                            NetPosEx.PreLtp = RateOb.PreclosePrice;
                            NetPosEx.TagMCXRate(ref RateOb);

                            if (this.TrnSource == "PS03")
                            {
                                this.MarketRate = RateOb.PreclosePrice;
                            }
                        }
                        Variables.cFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00")+Segment, NetPosEx);
                        NetPosEx.AddTrade(this, this.Exchange);
                    }
                    else
                    {
						if (NetPosEx._mcxrate == null)
						{
							if (Variables.cMCXRateSymbol != null)
							{
								if (Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out RateOb))
								{
									NetPosEx.TagMCXRate(ref RateOb);
								}
							}
						}
						NetPosEx.AddTrade(this, this.Exchange);
                    }
                    // The date-range view is kept only when the DTRNG parameter is "Y"; like the
                    // other views it is created and given the trade even when no rate is found,
                    // with both prices set to zero.
                    if (Variables.para["DTRNG"] == "Y")
                    {
                        // The date-range map uses the same ClientCode key as the intraday map.
                        Variables.cFONETPositiondtrng.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out NetPosDtRng);
                        if (NetPosDtRng == null)
                        {
                            CreateNewNetPositiondtrng(ref NetPosDtRng);
                            if (Variables.cMCXRateSymbol != null)
                            {
                                if (Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out RateOb))
                                {
                                    NetPosDtRng.PreLtp = RateOb.PreclosePrice;
                                    NetPosDtRng.Ltp = RateOb.Ltp;
                                    NetPosDtRng.Comultiplier = RateOb.Comultipler;
                                    NetPosDtRng.LotSize = RateOb.MktLot;
                                }
                                else
                                {
                                    NetPosDtRng.PreLtp = 0.00;
                                    NetPosDtRng.Ltp = 0.00;

                                }

                            }
                            NetPosDtRng.PositionType = "DTRNGT";
                            Variables.cFONETPositiondtrng.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, NetPosDtRng);
                            NetPosDtRng.AddTrade(this, this.Exchange);
                            // RateOb here is the result of the lookup just above, so a miss is
                            // logged once, when the date-range position is first created.
                            if (RateOb != null)
                            {
                                NetPosDtRng.TagMCXRate(ref RateOb);
                            }
                            else
                            {
                                LogWriter.WriteLog(Symbol + Series + "Scrip Code Not Found nse fo" + "\r\n");
                            }

                        }
                        else
                        {
                            if (NetPosDtRng._mcxrate == null)
                            {
                                if (Variables.cMCXRateSymbol != null)
                                {
                                    if (Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out RateOb))
                                    {
                                        NetPosDtRng.TagMCXRate(ref RateOb);
                                    }
                                }
                            }
                            NetPosDtRng.AddTrade(this, this.Exchange);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(this, e);

            }

        }
        /// <summary>
        /// Moves the trade to another client by posting it twice. The first post sets Modify to
        /// "MODI" and uses the old ClientCode. The second sets Modify to the old client code and
        /// uses NewClientCode. Moving from "A" to "B" posts under A's keys with "MODI", then under
        /// B's keys with "A". What AddTrade does with Modify is decided in FONETPosition. The
        /// exchange key uses OrgClientCode, which is unchanged, so both posts reach the same
        /// exchange position.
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
        /// Posts into one peak-margin map chosen by ptype. "PEAK" uses cPFONETPosition keyed by
        /// ClientCode, "EXPEAK" uses cPFONETPositionExchange keyed by OrgClientCode, and any other
        /// value posts nothing. Unlike AddToNetPosition, no rate is tagged on these positions, and
        /// the PS03 rate swap checks only NetPositionAvgRate.
        /// </summary>
        public void AddToNetPositionForPeakMargin(string ptype)
        {
            FONETPosition NetPos = null;
            FONETPosition NetPosEx = null;
            MCXRate mcxrate = null;

            try
            {

                if (ptype == "PEAK")
                {
                    if (Variables.cPFONETPosition == null)
                    {
                        Variables.cPFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
                    }
                    Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00")+Segment, out NetPos);

                    // Like AddToNetPosition, a new peak position is added and given the trade
                    // even without a rate; lot size and multiplier then stay at their defaults.
                    if (NetPos == null)
                    {
                        CreateNewNetPosition(ref NetPos);

                        if (Variables.cMCXRateSymbol != null)
                        {
                            Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out mcxrate);
                        }
                        if (mcxrate != null)
                        {
                            NetPos.Comultiplier = mcxrate.Comultipler;

                            if (this.TrnSource == "PS03")
                            {
                                if (!Variables.NetPositionAvgRate)
                                {
                                    this.MarketRate = mcxrate.PreclosePrice;
                                }
                            }
                            NetPos.LotSize = mcxrate.MktLot;
                            NetPos.Ltp = mcxrate.Ltp;
                            NetPos.PreLtp = mcxrate.PreclosePrice;
                            LotSize = mcxrate.MktLot;
                            CoMultiplier = mcxrate.Comultipler;
                        }
                        // PositionType comes from ptype, so here it is "PEAK".
                        NetPos.PositionType = ptype;
                        Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00")+Segment, NetPos);
                    }
                    NetPos.AddTrade(this, this.Exchange);
                }
                else if (ptype == "EXPEAK")
                {
                    if (Variables.cPFONETPositionExchange == null)
                    {
                        Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                    }
                    // Same key shape as the PEAK branch, but led by OrgClientCode.
                    Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") +Segment, out NetPosEx);
                    if (NetPosEx == null)
                    {
                        CreateNewNetPositionEx(ref NetPosEx);
                        NetPosEx.PositionType = ptype;
                        if (Variables.cMCXRateSymbol != null)
                        {
                            Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out mcxrate);
                        }
                        if (mcxrate != null)
                        {
                            NetPosEx.Comultiplier = mcxrate.Comultipler;

                            if (this.TrnSource == "PS03")
                            {
                                if (!Variables.NetPositionAvgRate)
                                {
                                    this.MarketRate = mcxrate.PreclosePrice;
                                }
                            }
                            NetPosEx.LotSize = mcxrate.MktLot;
                            NetPosEx.Ltp = mcxrate.Ltp;
                            NetPosEx.PreLtp = mcxrate.PreclosePrice;
                            LotSize = mcxrate.MktLot;
                            CoMultiplier = mcxrate.Comultipler;
                        }
                        Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00")+Segment, NetPosEx);
                    }

                    NetPosEx.AddTrade(this, this.Exchange);
                }


            }
            catch (Exception e)
            {
                LogWriter.WriteLog(this, e);

            }


        }
        /// <summary>
        /// Does both branches of the ptype overload in one call, feeding the "PEAK" map and then
        /// the "EXPEAK" map with the same rules. The second rate lookup overwrites mcxrate, so each
        /// map gets values from its own lookup.
        /// </summary>
        public void AddToNetPositionForPeakMargin()
        {
            FONETPosition NetPos = null;
            FONETPosition NetPosEx = null;
            MCXRate mcxrate = null;

            try
            {
                if (Variables.cPFONETPosition == null)
                {
                    Variables.cPFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
                }
                Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00")+Segment, out NetPos);

                if (NetPos == null)
                {
                    CreateNewNetPosition(ref NetPos);

                    if (Variables.cMCXRateSymbol != null)
                    {
                        Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out mcxrate);
                    }
                    if (mcxrate != null)
                    {
                        NetPos.Comultiplier = mcxrate.Comultipler;

                        if (this.TrnSource == "PS03")
                        {
                            if (!Variables.NetPositionAvgRate)
                            {
                                this.MarketRate = mcxrate.PreclosePrice;
                            }
                        }
                        NetPos.LotSize = mcxrate.MktLot;
                        NetPos.Ltp = mcxrate.Ltp;
                        NetPos.PreLtp = mcxrate.PreclosePrice;
                        LotSize = mcxrate.MktLot;
                        CoMultiplier = mcxrate.Comultipler;
                    }
                    NetPos.PositionType = "PEAK";
                    Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00")+Segment, NetPos);
                }
                NetPos.AddTrade(this, this.Exchange);

                if (Variables.cPFONETPositionExchange == null)
                {
                    Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                }
                Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00")+Segment, out NetPosEx);
                if (NetPosEx == null)
                {
                    CreateNewNetPositionEx(ref NetPosEx);
                    NetPosEx.PositionType = "EXPEAK";
                    if (Variables.cMCXRateSymbol != null)
                    {
                        Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out mcxrate);
                    }
                    if (mcxrate != null)
                    {
                        NetPosEx.Comultiplier = mcxrate.Comultipler;

                        if (this.TrnSource == "PS03")
                        {
                            if (!Variables.NetPositionAvgRate)
                            {
                                this.MarketRate = mcxrate.PreclosePrice;
                            }
                        }
                        NetPosEx.LotSize = mcxrate.MktLot;
                        NetPosEx.Ltp = mcxrate.Ltp;
                        NetPosEx.PreLtp = mcxrate.PreclosePrice;
                        LotSize = mcxrate.MktLot;
                        CoMultiplier = mcxrate.Comultipler;
                    }
                    Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00")+Segment, NetPosEx);
                }

                NetPosEx.AddTrade(this, this.Exchange);

            }
            catch (Exception e)
            {
                LogWriter.WriteLog(this, e);

            }


        }
        /// <summary>
        /// Fills the trade from a row and posts it only into the PEAK map. The intraday, exchange
        /// and date-range maps and the EXPEAK map are not touched.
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
        /// <summary>
        /// Keeps a per-client cross-margin map in cMcxCrossNet. The clnt parameter hides the
        /// inherited field of the same name. This method has no catch, so any exception, such as a
        /// null cIndexSymbolmap or cMCXRateSymbol, reaches the caller.
        /// </summary>
        public void AddToNetposCross(string clnt)
        {
            mcxCrossMarginNetpos object1 = null;
            mcxCrossMarginNetpos object2 = null;
            mcxCrossMarginNetpos object3 = null;
            MCXRate mcxrate = null;
            IndexSymbolMap isr = null;
            if (Variables.cMcxCrossNet == null)
            {
                Variables.cMcxCrossNet = new ConcurrentDictionary<string, mcxCrossMarginNetpos>();
            }
            // The index map key is symbol + expiry as dd-MMM-yyyy, upper-cased, so the month
            // abbreviation must be stored in capitals to match.
            Variables.cIndexSymbolmap.TryGetValue(Symbol + ExpiryDate.Date.ToString("dd-MMM-yyyy").ToUpper(), out isr);
            if (isr != null && (InstrumentType == "FUTIDX" || InstrumentType == "FUTCOM"))
            {
                // The fixed suffix "FX0.00MCX" gives the same key a future gets from the general
                // form with segment MCX. For example, client "C1", FUTIDX, symbol "IDX" give
                // "C1FUTIDXIDX<ddMMyyyy>FX0.00MCX".
                Variables.cMcxCrossNet.TryGetValue(clnt + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + "FX0.00MCX", out object1);
                if (object1 == null)
                {
                    // A new linked position starts with this trade's quantity and isr.ratio. Each
                    // related contract in isr.isl is found or created with quantity 0, and the two
                    // are linked both ways through their cpn maps. Links are made only here, when
                    // the linked position is first created.
                    CreateCrossNetposMcx(ref object1, Quantity, Symbol, InstrumentType, isr.ratio, 0, clnt, isr.mktlot, isr.multipler, ExpiryDate);
                    if (object1.cpn == null)
                    {
                        object1.cpn = new ConcurrentDictionary<string, mcxCrossMarginNetpos>();
                    }
                    foreach (IndexSymbolMap r in isr.isl)
                    {
                        Variables.cMcxCrossNet.TryGetValue(clnt + r.instrument + r.Symbol + r.Expirydate.ToString("ddMMyyyy") + "FX0.00MCX", out object2);
                        if (object2 == null)
                        {
                            CreateCrossNetposMcx(ref object2, 0, r.Symbol, r.instrument, r.ratio, 0, clnt, r.mktlot, r.multipler, r.Expirydate);
                            object2.cpn = new ConcurrentDictionary<string, mcxCrossMarginNetpos>();
                            Variables.cMcxCrossNet.TryAdd(clnt + r.instrument + r.Symbol + r.Expirydate.ToString("ddMMyyyy") + "FX0.00MCX", object2);
                        }
                        // cpn is keyed by symbol alone, so two related contracts with the same
                        // symbol but different expiries share one slot, and the first one added is
                        // kept.
                        if (!object2.cpn.ContainsKey(object1.Symbol))
                        {
                            object2.cpn.TryAdd(object1.Symbol, object1);
                        }
                        if (!object1.cpn.ContainsKey(object2.Symbol))
                        {
                            object1.cpn.TryAdd(object2.Symbol, object2);
                        }


                    }
                    Variables.cMcxCrossNet.TryAdd(clnt + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + "FX0.00MCX", object1);

                }
                else
                {

                    // Later trades only adjust quantity; for example, 10 held and a sell of 4 give
                    // 6.
                    object1.Qty = (object1.Qty + Quantity);

                }
            }
            else
            {
                // Related contracts created above with quantity 0 have this same key shape when
                // Segment is "MCX". A later trade in one of them, whose own index lookup misses,
                // reaches it here and adds its quantity.
                Variables.cMcxCrossNet.TryGetValue(clnt + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out object3);
                if (object3 == null)
                {

                    // A new position is created only when a rate exists, with ratio 0. Without a
                    // rate, this trade leaves no trace in the cross-margin map.
                    if (Variables.cMCXRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00"), out mcxrate))
                    {
                        CreateCrossNetposMcx(ref object3, Quantity, Symbol, InstrumentType, 0, 0, clnt, mcxrate.MktLot, mcxrate.Comultipler, ExpiryDate);
                        object3.cpn = new ConcurrentDictionary<string, mcxCrossMarginNetpos>();
                        Variables.cMcxCrossNet.TryAdd(clnt + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00")+Segment, object3);
                    }
                }
                else
                {
                    object3.Qty = object3.Qty + Quantity;
                }
            }
        }
    }
}
