/*
 * Turns comma-separated trade lines, or data rows, into trade objects and posts each trade into
 * position dictionaries shared through Variables. The string constructors fill the fields and,
 * when the CM parameter is "Y", rewrite the client code from the TM code and settler id. They then
 * resolve the client code and, for trades dated on the business date, add the trade to the shared
 * list, may send an SMS, and call AddToNetPosition. AddToNetPosition builds a contract key, then
 * finds or creates a FONETPosition in the client-wise map and, depending on TrnSource, in the
 * brought-forward, exchange-wise and daily maps, tagging rate data where found. The peak-margin
 * methods repeat this for two separate peak maps.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using RMS.Global;
using RMS.Logs;
using RMS.Rate;
using RMS.Reports;
namespace RMS.Trades
{
    /// <summary>
    /// COMMA SEPARATED VALUE
    /// TRADENO          , [0]
    /// TRADESTATUS      , [1]
    /// INSTRUMENTTYPE   , [2]
    /// SYMBOL           , [3]
    /// EXPIRYDATE       , [4]
    /// STRIKEPRICE      , [5]
    /// OPTIONTYPE       , [6]
    /// CALLLEVEL        , [7]
    /// PUTLEVEL         , [8]
    /// BOOKTYPE         , [9]
    /// MARKETTYPE       , [10]
    /// USERID           , [11]
    /// BRANCH           , [12]
    /// BUYSELLFLAG      , [13] (BUY = 1,SELL = 2)
    /// QUANTITY         , [14]
    /// MARKETRATE       , [15]
    /// PRO              , [16]
    /// CLIENTCODE       , [17]
    /// SETTLERID        , [18]
    /// OPENCLOSE        , [19]
    /// COVERUNCOVER     , [20]
    /// TRADEDATETIME    , [21]
    /// TRADETIME        , [22]
    /// ORDERNO          , [23]
    /// PCODE            , [24]
    /// TRADENUMBER      , [25]
    /// CTCLID           , [26]
    /// </summary>
    public class NSECDTrade : FOTradeBase
    {
        /// <summary>
        /// Layout of the trade date-time columns: two-digit day, abbreviated month name, four-digit
        /// year, then 24-hour time, separated by spaces. Both string constructors set it before any
        /// parsing.
        /// </summary>
        private string _NSECDDateFormat;
        /// <summary>
        /// Expiry layout in column 4, with no separators between day, month name and year.
        /// </summary>
        private string _NSECDDateFormat1;
        /// <summary>
        /// Sets nothing and posts nothing to shared state; every field keeps its default.
        /// </summary>
        public NSECDTrade()
        {

        }

        /// <summary>
        /// Builds a trade from one feed line, using the column layout listed above. Any parse
        /// failure is logged, and the trade is dropped.
        /// </summary>
        public NSECDTrade(string sTrade)
        {
            // Any exception before the trade is added to the shared list leaves a partly filled
            // object that is logged and never posted. That covers a line with too few columns, a
            // bad number or a date in the wrong layout.
            try
            {
                // The raw line is kept on the trade as received, before any trimming.
                TradeExp = sTrade;
                _NSECDDateFormat = "dd MMM yyyy HH:mm:ss";
                _NSECDDateFormat1 = "ddMMMyyyy";
                // A plain split with no quote handling, so a comma inside a value shifts every
                // later column index.
                string[] trade = sTrade.Split(',');
                // This check runs before any field is read. Reading column 24 also throws, and is
                // logged, when the line has fewer than 25 columns. The message box is modal, so
                // each rejected line stops the caller until the user closes it.
                if (Variables.para["CM"] == "Y" && trade[24].Trim()==string.Empty)
                {
                    MessageBox.Show("Please rectify Backup of trades on NOTIS to include TMCODE,CTCLID ON NSECD");
                    return;
                }
                TradeNo = trade[0].Trim();
                TradeStatus = trade[1].Trim();
                InstrumentType = trade[2].Trim();
                Symbol = trade[3].Trim();
                // ParseExact fails, and the trade is dropped, unless the trimmed value matches the
                // compact expiry layout exactly under Provider.
                ExpiryDate = DateTime.ParseExact(trade[4].Trim(), _NSECDDateFormat1, Provider);
                // A blank or "0" strike becomes 0 without parsing. Anything else goes through
                // double.Parse, so "72.5" becomes 72.5 and a non-numeric value throws.
                if (trade[5] != null && trade[5].Trim() != string.Empty && trade[5].Trim() != "0" && trade[5].Trim() != "")
                {
                    StrikePrice = double.Parse(trade[5].Trim());
                }
                else
                {
                    StrikePrice = 0;
                }
                // A blank option type is stored as "FX". Later code uses that value to leave the
                // option part out of the SMS text and to pick the prior close for brought-forward
                // trades.
                if (trade[6] != null && trade[6].Trim() != string.Empty && trade[6].Trim() != "" && trade[6].Trim().Length > 0)
                {
                    OptionType = trade[6].Trim();
                }
                else
                {
                    OptionType = "FX";
                }
                BookType = trade[9].Trim();
                MarketType = trade[10].Trim();
                // A blank or "0" user id ends the constructor with only the earlier fields set.
                // The trade is not listed, and no position is touched.
                if (trade[11] == null || trade[11].Trim() == string.Empty || trade[11].Trim() == "" || trade[11].Trim() == "0")
                {
                    return;
                }
                UserID = trade[11].Trim();
                Branch = trade[12].Trim();
                // Flag "2" means sell and is stored as a negative quantity. Any other value counts
                // as a buy. The flag is trimmed before the compare, so " 2" is a sell.
                if (trade[13].Trim() == "2")
                {
                    Quantity = int.Parse(trade[14].Trim()) * -1;
                }
                else
                {
                    Quantity = int.Parse(trade[14].Trim());
                }
                // Parsed with the current culture's number format, like the strike and quantity.
                MarketRate = double.Parse(trade[15].Trim());
                Pro = trade[16].Trim();
                OrgClientCode = trade[17].Trim();
                Settlerid = trade[18].Trim();
                // Takes characters 12 to 19 of column 21. In the date-time layout the first 12
                // characters are the date and a space, so this yields HH:mm:ss. A value shorter
                // than 20 characters throws and the trade is dropped.
                TradeTime = trade[21].Substring(12, 8).Trim();
                OrderNo = trade[23].Trim();
                TmCode = trade[24].Trim();
                // The date part of this value decides below whether the trade is posted at all.
                TradeDate = DateTime.ParseExact(trade[21].Trim(), _NSECDDateFormat, Provider);
                // Column 22 is sliced the same way, so it must also carry the date and a space in
                // its first 12 characters.
                TradeTime = trade[22].Substring(12, 8).Trim();
                CTCLID = trade[26].Trim();
                Segment = "NSECD";
                // The two CM rules exclude each other, one testing TmCode != Settlerid and the
                // other TmCode == Settlerid, so at most one applies. Example: TM "T1", settler
                // "S9", client "C5" gives "S9". TM "T1", settler "T1", client "C5" gives "T1-C5".
                // "nil" in any case skips both.
                if (Variables.para["CM"] == "Y" && TmCode != null && TmCode.ToUpper() != "NIL" && TmCode != Settlerid)
                {
                    OrgClientCode = Settlerid;
                }
                if (Variables.para["CM"] == "Y" && TmCode != null && TmCode.ToUpper() != "NIL" && TmCode == Settlerid)
                {
                    OrgClientCode = TmCode + "-" + OrgClientCode;
                }
                 
                // NORMAL sends the trade to the exchange-wise and daily maps in AddToNetPosition,
                // not to the brought-forward map.
                TrnSource = "NORMAL";//'2OCT2022-SESSION,PS03,DTRNG,NORMAL,;
                // Runs after the CM rewrite, so it sees the final OrgClientCode.
                UpdateClientCodeinTrade();
                // The shared list is created on first use, with no locking around the check or the
                // add below.
                if (Variables.cNSECDTrade == null)
                {
                    Variables.cNSECDTrade = new List<NSECDTrade>();
                }
                try
                {
                    // A trade dated on any other day is parsed but neither listed nor posted, and
                    // nothing is logged for it.
                    if (TradeDate.Date == Variables.BusinessDate.Date)
                    {
                        // Runs before the trade is listed, messaged or posted.
                        UpdateTrade();
                        Variables.cNSECDTrade.Add(this);
                        if (Variables.cSegmentInfo[Segment].SMSOFTRADEREQ == "Y" && Variables.para["SMSBATCHTIME"] == "N")
                        {
                            SendSms(Symbol + " " + ExpiryDate.ToString("MMM-yyyy") + " " + (OptionType != "FX" ? OptionType + StrikePrice.ToString() : "") + (Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(Quantity).ToString() + "@" + MarketRate.ToString());
                        }
                        GetSegment();
                        AddToNetPosition();
                    }
                }
                catch (Exception cc)
                {
                    // The trade may already sit in the shared list, or in some positions, when a
                    // later step throws here.
                    LogWriter.WriteLog(this, cc);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }
        //Overload of NSECDTrade class constructor
        /*
       TRADE_NO            
       TRADE_STATUS        
       INST_TYPE           
       SYMBOL              
       EXPIRY_DATE         
       STRIKE_PRICE        
       OPTION_TYPE         
       INT_CALL_RATE       
       INT_PUT_RATE        
       BOOK_TYPE           
       MARKET_CODE         
       USER_ID             
       BRANCH              
       BUY_SELL_FLAG       
       QUANTITY            
       MKT_RATE            
       PRO_CLI             
       CLIENT_ORG_CD       
       SETTLOR_ID          
       AUTO_OPEN_CLOSE     
       AUTO_COVER_UNCOVER  
       TRADE_DATE_TIME     
       ORDER_NO            
       P_CODE              
       Trade Source*/
        public NSECDTrade(string sTrade, string file)
        {
            // This overload reads fewer columns. It fixes book type, market type, user id, branch
            // and pro to constant values, takes the time from the local clock and dates the trade
            // on the business date. The business-date check below therefore always passes.
            try
            {
                _NSECDDateFormat = "dd MMM yyyy HH:mm:ss";
                _NSECDDateFormat1 = "ddMMMyyyy";
                string[] trade = sTrade.Split(',');
                // Same CM check as the other overload: a blank column 24 stops the trade before
                // any field is set.
                if (Variables.para["CM"] == "Y" && trade[24].Trim() == string.Empty)
                {
                    MessageBox.Show("Please rectify Backup of trades on NOTIS to include TMCODE,CTCLID ON NSECD");
                    return;
                }
                TradeNo = trade[0].Trim();
                TradeStatus = trade[1].Trim();
                InstrumentType = trade[2].Trim();
                Symbol = trade[3].Trim();
                //trade[4] is format is ddMMMyyyy 29Nov2012
                ExpiryDate = DateTime.ParseExact(trade[4].Trim(),_NSECDDateFormat1,Provider);
                // Unlike the other overload, a "0" strike is parsed here, which still gives 0.
                // Only a blank value skips double.Parse.
                if (trade[5].Trim() != "" && trade[5].Trim().Length > 0)
                {
                    StrikePrice = double.Parse(trade[5].Trim());
                }
                else
                {
                    StrikePrice = 0;
                }
                // A blank option type becomes "FX", as in the other overload.
                if (trade[6].Trim() != "" && trade[6].Trim().Length > 0)
                {
                    OptionType = trade[6].Trim();
                }
                else
                {
                    OptionType = "FX";
                }
                // These constants replace columns 9 to 12 and 16. User id is never blank here, so
                // the early return of the other overload cannot occur.
                BookType = "RL";
                MarketType = "1";
                UserID = "2523";
                Branch = "9";
                // Flag "2" negates the quantity. Flag "2" with quantity "100" stores -100.
                if (trade[13].Trim() == "2")
                {
                    Quantity = int.Parse(trade[14].Trim()) * -1;
                }
                else
                {
                    Quantity = int.Parse(trade[14].Trim());
                }
                MarketRate = double.Parse(trade[15].Trim());
                Pro = "1";
                OrgClientCode = trade[17].Trim();
                Settlerid = trade[18].Trim();
                // Short time format of the current culture, so its text depends on the machine's
                // settings.
                TradeTime = DateTime.Now.ToShortTimeString();
                OrderNo = trade[23].Trim();
                TmCode = trade[24].Trim();
                TradeDate = Variables.BusinessDate;
                TradeTime = DateTime.Now.ToShortTimeString();
                CTCLID =  trade[26].Trim();
                Segment = "NSECD";
                // Same two CM client code rules as the other overload, applied before the client
                // code is resolved.
                if (Variables.para["CM"] == "Y" && TmCode != null && TmCode.ToUpper() != "NIL" && TmCode != Settlerid)
                {
                    OrgClientCode = Settlerid;
                }
                if (Variables.para["CM"] == "Y" && TmCode != null && TmCode.ToUpper() != "NIL" && TmCode == Settlerid)
                {
                    OrgClientCode = TmCode + "-" + OrgClientCode;
                }
                TrnSource = "NORMAL";//'2OCT2022-SESSION,PS03,DTRNG,NORMAL,;
                UpdateClientCodeinTrade();
                if (Variables.cNSECDTrade == null)
                {
                    Variables.cNSECDTrade = new List<NSECDTrade>();
                }
                try
                {
                    // Always true here, because TradeDate was just set to the business date.
                    if (TradeDate.Date == Variables.BusinessDate.Date)
                    {
                        UpdateTrade();
                        Variables.cNSECDTrade.Add(this);
                        if (Variables.cSegmentInfo[Segment].SMSOFTRADEREQ == "Y" && Variables.para["SMSBATCHTIME"] == "N")
                        {
                            SendSms(Symbol + " " + ExpiryDate.ToString("MMM-yyyy") + " " + (OptionType != "FX" ? OptionType + StrikePrice.ToString() : "") + (Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(Quantity).ToString() + "@" + MarketRate.ToString());
                        }
                        GetSegment();
                        AddToNetPosition();
                    }
                }
                catch (Exception cc)
                {
                    // Failures after parsing go only to the console, not to the log file.
                    Console.WriteLine(cc.Message);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }
        /// <summary>
        /// Fields come from PS03Position. The client code is then resolved and the trade goes
        /// straight to AddToNetPosition, with no business-date check, no shared-list entry and no
        /// SMS.
        /// </summary>
        public NSECDTrade(DataRow dr)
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
        /// Contract key: client, instrument type, symbol, expiry as ddMMyyyy, option type, strike
        /// with four decimals, then segment, joined with no separators. Client "C1", symbol "ABC",
        /// type "XX", strike 72.5 and segment "NSECD" give "C1" + instrument + "ABC" + expiry +
        /// "XX72.5000NSECD". The rate key drops client and segment, and the exchange-wise key uses
        /// OrgClientCode.
        /// </summary>
        private void AddToNetPosition()
        {
            // pRate is shared by all branches. A rate found by an earlier lookup stays set for the
            // later maps in the same call.
            NSECDRate pRate = null;
            FONETPosition fPos1 = null;
            FONETPosition fPos2 = null;
            FONETPosition fPos3 = null;
            FONETPosition fPos4 = null;
            try
            {
                // A client missing from the master leaves clnt null, because TryGetValue writes
                // the default value on a miss.
                Variables.cClientMaster.TryGetValue(ClientCode,out clnt);
                // Each map is created on first use. The null check and the assignment are two
                // separate steps.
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
                Variables.cFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out fPos1);
                if (fPos1 == null)
                {
                    // A new net position is stored even when no rate exists for the contract yet;
                    // it lacks prices until a later trade tags the rate.
                    CreateNewNetPosition(ref fPos1);
                    if (Variables.cNSECDRateSymbol != null)
                    {
                        Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out pRate);
                    }

                    /*
                     TRN SOURCE NTL IGNORE TRN IN POS
                     POS IN NTL TAKING 0.00 RATE
                     POS RATE AS SETTLEMENT PRICE IF TRN BELONGS TO POS AND OPERTION IS NOT OPEN FOR FUTURES
                     */

                    if (pRate != null)
                    {
                        // For brought-forward trades the trade's own MarketRate is replaced by the
                        // prior close before AddTrade. Example: trade rate 80, prior close 79.5
                        // and NetPositionAvgRate off give 79.5. The change stays on the trade, so
                        // every later map in this call sees 79.5.
                        if (TrnSource == "PS03")
                        {
                            if (!Variables.NetPositionAvgRate)
                            {
                                MarketRate = pRate.PreclosePrice;
                            }
                           //ADDED ON 05 NOV 2022
                            else if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && OptionType=="FX")
                            {
                                MarketRate = pRate.PreclosePrice;
                            }
                        }
                        // Lot size and multiplier are copied onto both the new position and the
                        // trade.
                        fPos1.Comultiplier = pRate.Comultipler;
                        fPos1.LotSize = pRate.MktLot;
                        fPos1.Ltp = pRate.Ltp;
                        fPos1.PreLtp = pRate.PreclosePrice;
                        fPos1.PositionType = "NORMAL";
                        LotSize = pRate.MktLot;
                        CoMultiplier = pRate.Comultipler;
                    }
                    // The position is stored before its first trade is added, and the rate is
                    // tagged only after that trade.
                    Variables.cFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, fPos1);
                    fPos1.AddTrade(this, Exchange);
                    if (pRate != null)
                    {
                        fPos1.TagNSECDRate(ref pRate);
                    }
                }
                else
                {
                    // For an existing position the trade takes lot size and multiplier from the
                    // position, not from the rate table.
                    LotSize = fPos1.LotSize;
                    CoMultiplier = fPos1.Comultiplier;
                    fPos1.PositionType = "NORMAL";
                    // A rate that became known after the position was created is tagged on the
                    // next trade for that contract.
                    if (fPos1._nsecdrate == null && Variables.cNSECDRateSymbol != null)
                    {
                        if (Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out pRate))
                        {
                            fPos1.TagNSECDRate(ref pRate);
                        }
                    }
                    fPos1.AddTrade(this, Exchange);
                }
                //BF PROCESSING
                if (TrnSource == "PS03")
                {
                    // Brought-forward positions use the same client-wise key as the net map, but
                    // in a separate dictionary.
                    Variables.cFONETBFPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out fPos3);
                    if (fPos3 == null)
                    {
                        CreateNewNetPosition(ref fPos3);
                        if (Variables.cNSECDRateSymbol != null)
                        {
                            Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out pRate);
                        }
                        // Unlike the client-wise map, a new brought-forward position is stored and
                        // fed only when a rate is found.
                        if (pRate != null)
                        {

                            // The same prior-close rule as above. If the client-wise branch
                            // already changed MarketRate, this assigns the same value again.
                            if (!Variables.NetPositionAvgRate)
                            {
                                MarketRate = pRate.PreclosePrice;
                            }
                            //ADDED ON 05 NOV 2022
                            else if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && OptionType == "FX")
                            {
                                MarketRate = pRate.PreclosePrice;
                            }
                            fPos3.Comultiplier = pRate.Comultipler;
                            fPos3.LotSize = pRate.MktLot;
                            fPos3.Ltp = pRate.Ltp;
                            fPos3.PreLtp = pRate.PreclosePrice;
                            fPos3.PositionType = "PS03";
                            LotSize = pRate.MktLot;
                            CoMultiplier = pRate.Comultipler;
                            Variables.cFONETBFPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, fPos3);
                            fPos3.AddTrade(this, Exchange);
                            if (pRate != null)
                            {
                                fPos3.TagNSECDRate(ref pRate);
                            }
                        }
                    }
                    else
                    {
                        // An existing brought-forward entry is re-marked PS03 on every trade
                        // before its rate is checked.
                        fPos3.PositionType = "PS03";
                        if (fPos3._nsecdrate == null && Variables.cNSECDRateSymbol != null)
                        {
                            if (Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out pRate))
                            {
                                fPos3.TagNSECDRate(ref pRate);
                            }
                        }
                        fPos3.AddTrade(this, Exchange);
                    }
                }
                if (TrnSource == "NORMAL")
                {
                    // Exchange-wise positions are keyed by OrgClientCode, the code as sent by the
                    // exchange. A new one is made even when no rate is found for the contract.
                    Variables.cFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out fPos2);
                    if (fPos2 == null)
                    {
                        // When no earlier lookup in this call set pRate, the rate is looked up
                        // here before the exchange-wise position is created.
                        if (pRate == null && Variables.cNSECDRateSymbol != null)
                        {
                            Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out pRate);
                        }
                        // The EXPOS marker tells exchange-wise positions apart from the
                        // client-wise ones built from the same trade.
                        CreateNewNetPositionEx(ref fPos2);
                        fPos2.PositionType = "EXPOS";
                        if (pRate != null)
                        {
                            fPos2.Comultiplier = pRate.Comultipler;
                            fPos2.LotSize = pRate.MktLot;
                            fPos2.Ltp = pRate.Ltp;
                            fPos2.PreLtp = pRate.PreclosePrice;
                            // Here the rate is tagged before the first trade is added, the reverse
                            // of the client-wise and daily maps.
                            fPos2.TagNSECDRate(ref pRate);
                        }
                        Variables.cFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, fPos2);
                        fPos2.AddTrade(this, Exchange);
                    }
                    else
                    {
                        // Existing exchange-wise positions pick up a rate late, as the client-wise
                        // map does.
                        if (fPos2._nsecdrate == null && Variables.cNSECDRateSymbol != null)
                        {
                            if (Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out pRate))
                            {
                                fPos2.TagNSECDRate(ref pRate);
                            }
                        }
                        fPos2.AddTrade(this, Exchange);
                    }
                    //DAILY NETPOSITION
                    if (Variables.para["DTRNG"] == "Y")
                    {
                        // Daily positions exist only when the DTRNG parameter is "Y", and only for
                        // NORMAL trades. They use the client-wise key.
                        Variables.cFONETPositiondtrng.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out fPos4);
                        if (fPos4 == null)
                        {
                            // Like the other maps, a daily position is created and stored even
                            // without a rate. Its prices stay 0, and the missing contract is
                            // logged.
                            CreateNewNetPositiondtrng(ref fPos4);
                            if (Variables.cNSECDRateSymbol != null)
                            {
                                if (Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out pRate))
                                {
                                    fPos4.Comultiplier = pRate.Comultipler;
                                    fPos4.LotSize = pRate.MktLot;
                                    fPos4.PreLtp = pRate.PreclosePrice;
                                    fPos4.Ltp = pRate.Ltp;
                                }
                                else
                                {
                                    // Prices are set to zero only when the rate table exists but
                                    // lacks the contract. With no table, they keep their creation
                                    // values.
                                    fPos4.PreLtp = 0;
                                    fPos4.Ltp = 0;
                                }
                            }
                            // DTRNGT marks the daily copy of the position.
                            fPos4.PositionType = "DTRNGT";
                            Variables.cFONETPositiondtrng.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, fPos4);
                            fPos4.AddTrade(this, Exchange);
                            if (pRate != null)
                            {
                                fPos4.TagNSECDRate(ref pRate);
                            }
                            else
                            {
                                // Written for each new daily position that has no rate.
                                LogWriter.WriteLog(Symbol + Series + "Scrip Code Not Found nse fo\r\n"); ;
                            }
                        }
                        else
                        {
                            // Daily positions created without a rate pick it up on a later trade
                            // once the contract is in the rate table.
                            if (fPos4._nsecdrate == null && Variables.cNSECDRateSymbol != null)
                            {
                                if (Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out pRate))
                                {
                                    fPos4.TagNSECDRate(ref pRate);
                                }
                            }
                            fPos4.AddTrade(this, Exchange);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure partway leaves the maps already updated in this call as they are.
                // Nothing is rolled back.
                LogWriter.WriteLog(this, ex);
            }
        }
        /// <summary>
        /// Posts the trade twice, and the order matters. The first call runs with Modify "MODI" and
        /// the old ClientCode. The second runs with Modify holding the old code and ClientCode set
        /// to the new one. OrgClientCode does not change, so for NORMAL trades both calls reach the
        /// same exchange-wise position.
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
        /// "PEAK" posts to the client-wise peak map and "EXPEAK" to the exchange-wise peak map,
        /// keyed by OrgClientCode. Any other value posts nothing. Rate data is copied onto new peak
        /// positions but never tagged.
        /// </summary>
        public void AddToNetPositionForPeakMargin(string ptype)
        {
            FONETPosition fPos1 = null;
            FONETPosition fPos2 = null;
            NSECDRate pRate = null;
            try
            {
                // Here a brought-forward trade takes the prior close whenever NetPositionAvgRate
                // is off. The option-type rule of AddToNetPosition does not apply.
                if (ptype == "PEAK")
                {
                    if (Variables.cPFONETPosition == null)
                    {
                        Variables.cPFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
                    }
                    Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out fPos1);
                    if (fPos1 == null)
                    {
                        CreateNewNetPosition(ref fPos1);
                        fPos1.PositionType = ptype;
                        if (Variables.cNSECDRateSymbol != null)
                        {
                            Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out pRate);
                        }
                        if (pRate != null)
                        {
                            if (TrnSource == "PS03")
                            {
                                if (!Variables.NetPositionAvgRate)
                                {
                                    MarketRate = pRate.PreclosePrice;
                                }
                            }
                            fPos1.Comultiplier = pRate.Comultipler;
                            fPos1.LotSize = pRate.MktLot;
                            fPos1.Ltp = pRate.Ltp;
                            fPos1.PreLtp = pRate.PreclosePrice;
                        }
                        Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, fPos1);
                    }
                    // Runs for both new and existing peak positions, so each call adds the trade
                    // exactly once to the chosen map.
                    fPos1.AddTrade(this, Exchange);
                }
                else if (ptype == "EXPEAK")
                {
                    if (Variables.cPFONETPositionExchange == null)
                    {
                        Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                    }
                    // This uses the exchange's own client code, so a CM rewrite of OrgClientCode
                    // changes which entry is hit.
                    Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out fPos2);
                    if (fPos2 == null)
                    {
                        CreateNewNetPositionEx(ref fPos2);
                        if (Variables.cNSECDRateSymbol != null)
                        {
                            Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out pRate);
                        }
                        if (pRate != null)
                        {
                            if (TrnSource == "PS03")
                            {
                                if (!Variables.NetPositionAvgRate)
                                {
                                    MarketRate = pRate.PreclosePrice;
                                }
                            }
                            fPos2.Comultiplier = pRate.Comultipler;
                            fPos2.LotSize = pRate.MktLot;
                            fPos2.Ltp = pRate.Ltp;
                            fPos2.PreLtp = pRate.PreclosePrice;
                        }
                        fPos2.PositionType = ptype;
                        Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, fPos2);
                    }
                    // The EXPEAK marker is set only on creation. An existing entry keeps whatever
                    // marker it already had.
                    fPos2.AddTrade(this, Exchange);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }
        /// <summary>
        /// Does both branches of the typed overload in one call: first the PEAK client-wise map,
        /// then the EXPEAK exchange-wise map. The second rate lookup overwrites pRate, which
        /// matters only for a new exchange-wise position.
        /// </summary>
        public void AddToNetPositionForPeakMargin()
        {
            FONETPosition fPos1 = null;
            FONETPosition fPos2 = null;
            NSECDRate pRate = null;
            try
            {
                if (Variables.cPFONETPosition == null)
                {
                    Variables.cPFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
                }
                Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out fPos1);
                if (fPos1 == null)
                {
                    CreateNewNetPosition(ref fPos1);
                    fPos1.PositionType = "PEAK";
                    if (Variables.cNSECDRateSymbol != null)
                    {
                        Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out pRate);
                    }
                    if (pRate != null)
                    {
                        // A brought-forward trade's MarketRate is changed before the first
                        // AddTrade, so both peak maps receive the prior close.
                        if (TrnSource == "PS03")
                        {
                            if (!Variables.NetPositionAvgRate)
                            {
                                MarketRate = pRate.PreclosePrice;
                            }
                        }
                        fPos1.Comultiplier = pRate.Comultipler;
                        fPos1.LotSize = pRate.MktLot;
                        fPos1.Ltp = pRate.Ltp;
                        fPos1.PreLtp = pRate.PreclosePrice;
                    }
                    Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, fPos1);
                }
                fPos1.AddTrade(this, Exchange);
                // The exchange-wise peak map is created only after the client-wise trade is added.
                // A failure in between leaves it absent.
                if (Variables.cPFONETPositionExchange == null)
                {
                    Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                }
                Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out fPos2);
                if (fPos2 == null)
                {
                    CreateNewNetPositionEx(ref fPos2);
                    if (Variables.cNSECDRateSymbol != null)
                    {
                        Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out pRate);
                    }
                    if (pRate != null)
                    {
                        if (TrnSource == "PS03")
                        {
                            if (!Variables.NetPositionAvgRate)
                            {
                                MarketRate = pRate.PreclosePrice;
                            }
                        }
                        fPos2.Comultiplier = pRate.Comultipler;
                        fPos2.LotSize = pRate.MktLot;
                        fPos2.Ltp = pRate.Ltp;
                        fPos2.PreLtp = pRate.PreclosePrice;
                    }
                    fPos2.PositionType = "EXPEAK";
                    Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, fPos2);
                }
                // Runs whether the exchange-wise position was found or just created.
                fPos2.AddTrade(this, Exchange);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }
        /// <summary>
        /// CREATE BROUGHT FORWARD POSITION
        /// 28-11-2012
        /// </summary>
        /// <param name="rw"></param>
        public void bfpostioncreate(DataRow rw)
        {
            // Unlike the DataRow constructor, this posts only to the client-wise peak map. The
            // net, brought-forward, exchange-wise and daily maps are left untouched.
            try
            {
                // Fields come from the row first, because the peak key and the rate lookup are
                // built from them.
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
