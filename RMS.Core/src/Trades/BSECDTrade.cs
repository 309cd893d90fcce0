/*
 * Builds BSECD trade records from two comma-separated trade-line layouts or from a database row,
 * and posts each trade into shared position dictionaries held in Variables, creating those
 * dictionaries on first use. A parsed line is kept only when its trade date equals the business
 * date. It is then added to cBSECDTrade, optionally announced by SMS, and posted through
 * AddToNetPosition. Posting finds a position by a key built from a client code, the contract
 * fields and the segment, creates it on a miss, and fills lot size, multiplier and prices from the
 * BSECD rate table, with the NSECD table as a fallback in some sets. Other methods post the same
 * trade to peak-margin sets, and ModiFyTrade posts it again under a new client code.
 */
using RMS.Global;
using RMS.Logs;
using RMS.Rate;
using RMS.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace RMS.Trades
{
    /// <summary>
    /// Trade record for the "BSECD" segment. Field assignments rely on the base class for parsing
    /// culture (Provider), code resolution and the position factories used below.
    /// </summary>
    public class BSECDTrade : FOTradeBase
    {
        /// <summary>
        /// Full timestamp pattern for the first line layout. It parses the trade time (field 13)
        /// and the order time (field 44), of which only the HH:mm:ss part is kept.
        /// </summary>
        private string _BSECDDateFormat;
        /// <summary>
        /// Date-only pattern. The first layout sets it to "dd-MMM-yyyy" and the second layout
        /// resets it to the compact "ddMMMyyyy", so its value depends on which constructor ran.
        /// </summary>
        private string _BSECDDateFormat1;

        /// <summary>
        /// Empty constructor. Nothing is parsed or posted, and no shared collection is touched.
        /// </summary>
        public BSECDTrade()
        {
        }

        /// <summary>
        /// Parses a line from the exchange trade file. Any parse or lookup failure is caught and
        /// logged by the outer handler, so a bad line leaves a half-filled object that is never
        /// added to cBSECDTrade or to any position.
        /// </summary>
        public BSECDTrade(string sTrade)
        {
            // The outer try covers parsing. Since index 44 is read, a line with fewer than 45
            // fields throws IndexOutOfRangeException and is only logged.
            try
            {
                this.TradeExp = sTrade;
                this._BSECDDateFormat = "dd-MMM-yyyy HH:mm:ss";
                this._BSECDDateFormat1 = "dd-MMM-yyyy";
                char[] separator = new char[] { ',' };

                string[] sTradeArray = sTrade.Split(separator);

                // A 47-field line whose field 9 is "0" is dropped at once. At that point only
                // TradeExp and the two formats are set, and nothing is listed or posted.
                if (sTradeArray.Length == 47)
                {
                    if (sTradeArray[9].Trim() == "0")
                    {
                        return;
                    }
                }

                this.Segment = "BSECD";

                this.TradeNo = sTradeArray[0].Trim();

                this.TradeStatus = sTradeArray[2].Trim();

                this.Symbol = sTradeArray[5].Trim();

                // ParseExact with the date-only pattern throws on any other shape, for example a
                // time suffix or a numeric month, and the outer catch ends the parse.
                this.ExpiryDate = DateTime.ParseExact(sTradeArray[6].Trim(), _BSECDDateFormat1, this.Provider);

                this.StrikePrice = Double.Parse(sTradeArray[7].Trim());

                this.InstrumentType = sTradeArray[4].Trim();

                // An empty option-type field marks a future, stored as "FX". The SMS text and the
                // average-rate rules in AddToNetPosition test for that value.
                if (sTradeArray[8].Trim().Length > 0)
                    this.OptionType = sTradeArray[8].Trim();
                else
                    this.OptionType = "FX";

                this.MarketRate = Double.Parse(sTradeArray[12].Trim());

                // UserID is field 9 in the 47-field layout, otherwise fields 31 and 30 joined.
                // Branch below always uses the joined pair.
                if (sTradeArray.Length == 47)
                {
                    if (sTradeArray[9] != "0")
                        this.UserID = sTradeArray[9];
                    else
                        this.UserID = sTradeArray[31].Trim() + sTradeArray[30].Trim();
                }
                else
                {
                    this.UserID = sTradeArray[31].Trim() + sTradeArray[30].Trim();
                }
                this.Branch = sTradeArray[31].Trim() + sTradeArray[30].Trim();
                // The sign comes from field 30. When it is blank the quantity is negated, so field
                // 14 = "5" with an empty field 30 gives -5, and a non-blank field 30 gives +5.
                if (sTradeArray[30].Trim() == "")
                {
                    this.Quantity = Int32.Parse(sTradeArray[14].Trim()) * -1;
                }
                else
                {
                    this.Quantity = Int32.Parse(sTradeArray[14].Trim());
                }

                // Fields 40 and 41 are joined and mapped: "C" gives Pro "1", "P" gives "2", "I"
                // gives "1", and anything else, including an empty pair, gives "3".
                if (sTradeArray[40].Trim() + sTradeArray[41].Trim() == "C")
                {
                    this.Pro = "1";
                }
                else if (sTradeArray[40].Trim() + sTradeArray[41].Trim() == "P")
                {
                    this.Pro = "2";
                }
                else if (sTradeArray[40].Trim() + sTradeArray[41].Trim() == "I")
                {
                    // When IGNOREIT is "Y", an "I" line stops here, before dates and codes are
                    // filled, so it is never listed or posted.
                    if (Variables.para["IGNOREIT"] == "Y")
                        return;
                    this.Pro = "1";
                }
                else
                {
                    this.Pro = "3";
                }

                // OrgClientCode defaults to fields 34 and 35 joined. In CM mode it is replaced
                // below.
                this.OrgClientCode = sTradeArray[34].Trim() + sTradeArray[35].Trim();

                this.TradeDate = DateTime.ParseExact(sTradeArray[1].Trim(), _BSECDDateFormat1, this.Provider);

                // TradeTime and ModifyTime both come from field 13. The full timestamp must parse,
                // but only its time part is kept.
                this.TradeTime = DateTime.ParseExact(sTradeArray[13].Trim(), _BSECDDateFormat, this.Provider).ToString("HH:mm:ss");

                this.ModifyTime = DateTime.ParseExact(sTradeArray[13].Trim(), _BSECDDateFormat, this.Provider).ToString("HH:mm:ss");

                this.OrderNo = sTradeArray[32].Trim() + sTradeArray[33].Trim();
                this.TrnSource = "NORMAL";

                // OrderTime is parsed from field 44, the highest index this constructor reads.
                this.OrderTime = DateTime.ParseExact(sTradeArray[44].Trim(), _BSECDDateFormat, this.Provider).ToString("HH:mm:ss");

                this.CTCLID = sTradeArray[19].Trim() + sTradeArray[16].Trim();

                this.Settlerid = sTradeArray[17].Trim() + sTradeArray[18].Trim();

                // In CM mode the member code is fields 10 and 11, and the client code becomes
                // fields 20 and 22. If both are empty it falls back to the member code, an
                // underscore and fields 34 and 35, for example TmCode "123" with "ABC" gives
                // "123_ABC".
                if (Variables.para["CM"] == "Y")
                {
                    this.TmCode = sTradeArray[10].Trim() + sTradeArray[11].Trim();
                    OrgClientCode = sTradeArray[20].Trim() + sTradeArray[22].Trim();
                    if (OrgClientCode == string.Empty || OrgClientCode == "")
                    {
                        OrgClientCode = TmCode + "_" + sTradeArray[34].Trim() + sTradeArray[35].Trim();
                    }
                }
                // Runs only after every code field is final, and before the date check and the
                // posting steps, which key positions on ClientCode.
                this.UpdateClientCodeinTrade();

                this.TrnSource = "NORMAL";

                // The shared trade list is created on first use, so the Add below never meets a
                // null list.
                if (Variables.cBSECDTrade == null)
                {
                    Variables.cBSECDTrade = new List<BSECDTrade>();
                }

                // This inner try covers recording and posting. A failure here is logged, but the
                // trade keeps whatever list entry or position updates were made before the failing
                // step.
                try
                {
                    // Only trades dated on the business date are recorded. A line from another day
                    // is fully parsed and then dropped without being listed or posted.
                    if (TradeDate.Date == Variables.BusinessDate.Date)
                    {
                        this.UpdateTrade();

                        // The trade is listed before the SMS and posting steps, so if SendSms or
                        // GetSegment throws, it stays in cBSECDTrade without being posted.
                        Variables.cBSECDTrade.Add(this);

                        //SMS
                        if (Variables.cSegmentInfo[Segment].SMSOFTRADEREQ == "Y" && Variables.para["SMSBATCHTIME"] == "N")
                        {
                            this.SendSms(this.Symbol + " " + this.ExpiryDate.ToString("MMM-yyyy") + " " + (this.OptionType != "FX" ? this.OptionType + this.StrikePrice.ToString() : "") + (this.Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(this.Quantity).ToString() + "@" + this.MarketRate.ToString());
                        }

                        // GetSegment runs before posting and after the SMS. Position keys in
                        // AddToNetPosition use Segment, which was set to "BSECD" above.
                        this.GetSegment();

                        //Updating net position information to netposition dictionary
                        this.AddToNetPosition();
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(this, ex);
                }
            }
            catch (Exception ex)
            {
                // The outer handler logs and returns, leaving a partly filled object that the
                // caller still receives.
                LogWriter.WriteLog(this, ex);
                return;
            }
        }

        /// <summary>
        /// Builds a trade from a database row through PS03Position and posts it straight to the
        /// position sets. No business-date check is made and the trade is not added to cBSECDTrade.
        /// </summary>
        public BSECDTrade(DataRow dr)
        {
            try
            {
                this.PS03Position(dr);
                this.UpdateClientCodeinTrade();
                this.AddToNetPosition();
            }
            catch (Exception Ex)
            {
                // The row path logs through LogWriter.Log, not WriteLog, so the log entry does not
                // include this trade.
                LogWriter.Log(Ex);
            }
        }

        /// <summary>
        /// Parses a second comma layout, which the file argument selects only by overload; its
        /// value is not read. Dates here use the compact "ddMMMyyyy" form, and several fields are
        /// fixed values, not read from the line.
        /// </summary>
        public BSECDTrade(string sTrade, string file)
        {
            try
            {
                
                this._BSECDDateFormat1 = "ddMMMyyyy";
                char[] separator = new char[] { ',' };

                string[] sTradeArray = sTrade.Split(separator);
                // Only lines whose field 26 is "BSE" are kept. The same field later becomes
                // CTCLID, so every kept trade has CTCLID "BSE".
                if (sTradeArray[26].Trim() != "BSE")
                {
                    return;
                }
                if (Variables.para["CM"] == "Y")
                {
                    // In CM mode an empty member-code field (24) shows a blocking message box for
                    // each such line and skips it, so processing waits on the user.
                    if (sTradeArray[24].Trim() == string.Empty)
                    {
                        MessageBox.Show("Please rectify Backup of trades on NOTIS to include TMCODE,CTCLID ON NSECD");
                        return;
                    }
                }
              
               
                this.TradeNo = sTradeArray[0].Trim();
                this.TradeStatus = sTradeArray[1].Trim();

                this.InstrumentType = sTradeArray[2].Trim();

                this.Symbol = sTradeArray[3].Trim();

                this.ExpiryDate = DateTime.ParseExact(sTradeArray[4].Trim(), _BSECDDateFormat1, this.Provider);
                
                // An empty strike field gives 0.0, as futures in this layout carry no strike.
                if (sTradeArray[5] != null && sTradeArray[5].Trim().Length > 0)
                    this.StrikePrice = Double.Parse(sTradeArray[5].Trim());
                else
                    this.StrikePrice =0.0;

                if (sTradeArray[6] != null && sTradeArray[6].Trim().Length > 0)
                    this.OptionType = sTradeArray[6].Trim();
                else
                    this.OptionType = "FX";

                this.BookType = "RL";

                this.MarketType = "1";

                this.UserID = "2523";
                                       
                this.Branch = "9";
               
                // In this layout, buy or sell comes from field 13: "2" means sell and gives a
                // negative quantity.
                if (sTradeArray[13].Trim() == "2")
                    this.Quantity = Int32.Parse(sTradeArray[14].Trim()) * -1;
                else
                    this.Quantity = Int32.Parse(sTradeArray[14].Trim());

               

                this.MarketRate = Double.Parse(sTradeArray[15].Trim());

                this.Pro = "1";

                // Field 18 supplies both the client code and Settlerid in this layout.
                this.OrgClientCode = sTradeArray[18].Trim();



                this.Settlerid = sTradeArray[18].Trim();

                // The clock supplies TradeTime, TradeDate and OrderTime. So the business-date
                // check below passes only when Variables.BusinessDate is the machine's current
                // date.
                this.TradeTime = DateTime.Now.ToString("HH:mm:ss");

                this.OrderNo = sTradeArray[23].Trim();

                this.TmCode = sTradeArray[24].Trim();

                this.TradeDate = DateTime.Now;
                
                this.OrderTime = DateTime.Now.ToString("HH:mm:ss");

                this.CTCLID = sTradeArray[26].Trim();

                this.Segment = "BSECD";

                this.TrnSource = "NORMAL";

                this.UpdateClientCodeinTrade();

                if (Variables.cBSECDTrade == null)
                {
                    Variables.cBSECDTrade = new List<BSECDTrade>();
                }

                // Same record-and-post order as the first layout, but failures in this block go
                // only to the console, not to the log.
                try
                {
                    if (TradeDate.Date == Variables.BusinessDate.Date)
                    {
                        this.UpdateTrade();

                        Variables.cBSECDTrade.Add(this);

                        //SMS
                        if (Variables.cSegmentInfo[Segment].SMSOFTRADEREQ == "Y" && Variables.para["SMSBATCHTIME"] == "N")
                        {
                            this.SendSms(this.Symbol + " " + this.ExpiryDate.ToString("MMM-yyyy") + " " + (this.OptionType != "FX" ? this.OptionType + this.StrikePrice.ToString() : "") + (this.Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(this.Quantity).ToString() + "@" + this.MarketRate.ToString());
                        }

                        this.GetSegment();

                        //Updating net position information to netposition dictionary
                        this.AddToNetPosition();
                    }
                }
                catch (Exception cc)
                {
                    Console.WriteLine(cc.Message);
                }
            }
            catch (Exception Ex)
            {
                LogWriter.WriteLog(this, Ex);
            }
        }

        /// <summary>
        /// Posts this trade into up to four shared sets. The client set is always updated,
        /// brought-forward only for "PS03", and exchange and day-trading only for "NORMAL". Each
        /// set's key is the client code, InstrumentType, Symbol, expiry as ddMMyyyy, OptionType,
        /// strike to four decimals and Segment. Rate lookups use the same key without the client
        /// and the segment.
        /// </summary>
        private void AddToNetPosition()
        {
            BSECDRate BSECDrat = null;
            NSECDRate NSECDrat = null;
            FONETPosition FONETPos = null;
            FONETPosition FONETPos0 = null;
            FONETPosition FONETPos1 = null;
            FONETPosition FONETPos2 = null;


            try
            {

                // Fills the inherited clnt from the client master by ClientCode. A missing client
                // leaves clnt at its default value, and the method continues.
                Variables.cClientMaster.TryGetValue(ClientCode, out clnt);
                // Each shared set is created on first use, so the lookups below never meet a null
                // dictionary.
                if (Variables.cFONETPosition == null)
                {

                    Variables.cFONETPosition = new System.Collections.Concurrent.ConcurrentDictionary<string, RMS.Reports.FONETPosition>();
                }
                if (Variables.cFONETBFPosition == null)
                {
                    Variables.cFONETBFPosition = new System.Collections.Concurrent.ConcurrentDictionary<string, RMS.Reports.FONETPosition>();
                }
                if (Variables.cFONETPositionExchange == null)
                {
                    Variables.cFONETPositionExchange = new System.Collections.Concurrent.ConcurrentDictionary<string, RMS.Reports.FONETPosition>();
                }
                if (Variables.cFONETPositiondtrng == null)
                {
                    Variables.cFONETPositiondtrng = new System.Collections.Concurrent.ConcurrentDictionary<string, RMS.Reports.FONETPosition>();
                }

                // Example key: client "A1", instrument "FUTCUR", symbol "USDINR", an expiry
                // rendered as eight ddMMyyyy digits, OptionType "FX", strike 0 as "0.0000" and
                // segment "BSECD", all joined with no separators.
                Variables.cFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out FONETPos);

                if (FONETPos == null)
                {
                    // A position is stored even when no rate is found. With no rate in either list,
                    // it lacks prices until a later trade tags a BSECD rate.
                    CreateNewNetPosition(ref FONETPos);

                    // The rate table may be absent. In that case BSECDrat stays null and the NSECD
                    // branch below is taken.
                    if (Variables.cBSECDRateSymbol != null)
                    {
                        Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out BSECDrat);
                    }

                    if (BSECDrat != null)
                    {
                        // For brought-forward trades the trade rate is replaced by the previous
                        // close when average-rate pricing is off, or for futures ("FX") when both
                        // average-rate flags are on. Otherwise the trade keeps its own rate.
                        if (TrnSource == "PS03")
                        {
                            if (!Variables.NetPositionAvgRate)
                            {
                                this.MarketRate = BSECDrat.PreclosePrice;
                            }
                            else if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && this.OptionType == "FX")
                            {
                                this.MarketRate = BSECDrat.PreclosePrice;
                            }
                        }
                        // A new position takes its contract multiplier, lot size and prices from
                        // the rate. The trade itself also takes the lot size and multiplier so
                        // later calculations on it use the same contract figures.
                        FONETPos.Comultiplier = BSECDrat.Comultipler;
                        FONETPos.LotSize = BSECDrat.MktLot;
                        FONETPos.Ltp = BSECDrat.Ltp;
                        FONETPos.PreLtp = BSECDrat.PreclosePrice;
                        FONETPos.PositionType = "NORMAL";
                        this.LotSize = BSECDrat.MktLot;
                        this.CoMultiplier = BSECDrat.Comultipler;
                        Variables.cFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, FONETPos);

                        // In the client set the trade is added before the rate is tagged.
                        FONETPos.AddTrade(this, this.Exchange);
                        if (BSECDrat != null)
                        {

                            FONETPos.TagBSECDRate(ref BSECDrat);
                        }

                    }
                    else
                    {
                        CreateNewNetPosition(ref FONETPos);

                        if (Variables.cNSECDRateSymbol != null)
                        {
                            // The NSECD table is searched with the same rate key when the BSECD
                            // table has no entry.
                            Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out NSECDrat);
                        }

                        if (NSECDrat != null)
                        {
                            if (TrnSource == "PS03")
                            {
                                if (!Variables.NetPositionAvgRate)
                                {
                                    this.MarketRate = NSECDrat.PreclosePrice;
                                }
                                else if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && this.OptionType == "FX")
                                {
                                    this.MarketRate = NSECDrat.PreclosePrice;
                                }
                            }
                            FONETPos.Comultiplier = NSECDrat.Comultipler;
                            FONETPos.LotSize = NSECDrat.MktLot;
                            FONETPos.Ltp = NSECDrat.Ltp;
                            FONETPos.PreLtp = NSECDrat.PreclosePrice;
                            FONETPos.PositionType = "NORMAL";
                            this.LotSize = NSECDrat.MktLot;
                            this.CoMultiplier = NSECDrat.Comultipler;
                        }
                        Variables.cFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, FONETPos);

                        FONETPos.AddTrade(this, this.Exchange);
                        if (NSECDrat != null)
                        {
                            FONETPos.TagNSECDRate(ref NSECDrat);
                        }

                    }
                }
                else
                {
                    // An existing position supplies lot size and multiplier to the trade. A BSECD
                    // rate is tagged only if none is tagged yet, so one found in a later load
                    // reaches positions created without it.
                    this.LotSize = FONETPos.LotSize;
                    this.CoMultiplier = FONETPos.Comultiplier;
                    FONETPos.PositionType = "NORMAL";

                    if (FONETPos._bsecdrate == null)
                    {
                        if (Variables.cBSECDRateSymbol != null)
                        {
                            if (Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out BSECDrat))
                            {
                                FONETPos.TagBSECDRate(ref BSECDrat);
                            }
                        }
                    }

                    FONETPos.AddTrade(this, this.Exchange);
                }


                if (TrnSource == "PS03")
                {
                    // The brought-forward set uses the same client-level key as cFONETPosition, so
                    // one contract can have an entry in both sets.
                    Variables.cFONETBFPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out FONETPos1);

                    if (FONETPos1 == null)
                    {
                        // BSECDrat is looked up here when the client-level step above did not find
                        // it, and the NSECD path is tried only when no BSECD rate exists.
                        if (BSECDrat == null && Variables.cBSECDRateSymbol != null)
                        {
                            Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out BSECDrat);
                        }
                        if (BSECDrat != null)
                        {
                            CreateNewNetPosition(ref FONETPos1);

                            // No TrnSource test is needed here, as this block runs only for
                            // "PS03". The same previous-close rules as above set MarketRate.
                            if (!Variables.NetPositionAvgRate)
                            {
                                this.MarketRate = BSECDrat.PreclosePrice;
                            }
                            else if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && this.OptionType == "FX")
                            {
                                this.MarketRate = BSECDrat.PreclosePrice;
                            }
                            FONETPos1.Comultiplier = BSECDrat.Comultipler;
                            FONETPos1.LotSize = BSECDrat.MktLot;
                            FONETPos1.Ltp = BSECDrat.Ltp;
                            FONETPos1.PreLtp = BSECDrat.PreclosePrice;
                            FONETPos1.PositionType = "PS03";
                            Variables.cFONETBFPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, FONETPos1);

                            FONETPos1.AddTrade(this, this.Exchange);
                            if (BSECDrat != null)
                            {

                                FONETPos1.TagBSECDRate(ref BSECDrat);
                            }

                        }
                        else
                        {
                            // When neither table has the contract, the position made here is never
                            // stored, so the brought-forward set gets no entry for this trade.
                            CreateNewNetPosition(ref FONETPos1);

                            if (Variables.cNSECDRateSymbol != null)
                            {
                                Variables.cNSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out NSECDrat);
                            }

                            if (NSECDrat != null)
                            {
                                CreateNewNetPosition(ref FONETPos1);

                                if (!Variables.NetPositionAvgRate)
                                {
                                    this.MarketRate = NSECDrat.PreclosePrice;
                                }
                                else if (Variables.NetPositionAvgRate && Variables.NetOpPositionAvgRate && this.OptionType == "FX")
                                {
                                    this.MarketRate = NSECDrat.PreclosePrice;
                                }
                                FONETPos1.Comultiplier = NSECDrat.Comultipler;
                                FONETPos1.LotSize = NSECDrat.MktLot;
                                FONETPos1.Ltp = NSECDrat.Ltp;
                                FONETPos1.PreLtp = NSECDrat.PreclosePrice;
                                FONETPos1.PositionType = "PS03";
                                Variables.cFONETBFPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, FONETPos1);

                                FONETPos1.AddTrade(this, this.Exchange);
                                if (NSECDrat != null)
                                {
                                    FONETPos1.TagNSECDRate(ref NSECDrat);
                                }

                            }

                        }
                    }
                    else
                    {
                        // An existing brought-forward entry is marked "PS03" again before the
                        // trade is added.
                        FONETPos1.PositionType = "PS03";
                        if (FONETPos1._bsecdrate == null)
                        {
                            if (Variables.cBSECDRateSymbol != null)
                            {
                                if (Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out BSECDrat))
                                {
                                    FONETPos1.TagBSECDRate(ref BSECDrat);
                                }
                            }
                        }

                        FONETPos1.AddTrade(this, this.Exchange);
                    }

                }
                if (TrnSource == "NORMAL")
                {

                    // The exchange-level position is keyed on the code from the trade line,
                    // OrgClientCode. Without a BSECD rate the position is stored without prices.
                    Variables.cFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out FONETPos2);

                    if (FONETPos2 == null)
                    {
                        if (Variables.cBSECDRateSymbol != null)
                        {
                            Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out BSECDrat);
                        }

                        // Exchange-level positions are built by CreateNewNetPositionEx and marked
                        // "EXPOS". Unlike the client set, the rate is tagged before the trade is
                        // added.
                        CreateNewNetPositionEx(ref FONETPos2);
                        FONETPos2.PositionType = "EXPOS";
                        if (BSECDrat != null)
                        {
                            FONETPos2.Comultiplier = BSECDrat.Comultipler;
                            FONETPos2.LotSize = BSECDrat.MktLot;
                            FONETPos2.Ltp = BSECDrat.Ltp;
                            FONETPos2.PreLtp = BSECDrat.PreclosePrice;
                            FONETPos2.TagBSECDRate(ref BSECDrat);
                        }

                        Variables.cFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, FONETPos2);

                        //Updating netposition information
                        FONETPos2.AddTrade(this, this.Exchange);
                    }
                    else
                    {
                        if (FONETPos2._bsecdrate == null)
                        {
                            if (Variables.cBSECDRateSymbol != null)
                            {
                                if (Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out BSECDrat))
                                {
                                    FONETPos2.TagBSECDRate(ref BSECDrat);
                                }
                            }
                        }
                        FONETPos2.AddTrade(this, this.Exchange);
                    }

                   



                    // The day-trading set is filled only when the DTRNG parameter is "Y". Like
                    // the other sets, a position with no rate is still stored, with zero prices,
                    // multiplier and lot size.
                    if (Variables.para["DTRNG"] == "Y")
                    {
                        Variables.cFONETPositiondtrng.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out FONETPos0);

                        if (FONETPos0 == null)
                        {
                            CreateNewNetPositiondtrng(ref FONETPos0);

                            if (Variables.cBSECDRateSymbol != null)
                            {
                                if (Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out BSECDrat))
                                {
                                    FONETPos0.PreLtp = BSECDrat.PreclosePrice;
                                    FONETPos0.Ltp = BSECDrat.Ltp;
                                    FONETPos0.Comultiplier = BSECDrat.Comultipler;
                                    FONETPos0.LotSize = BSECDrat.MktLot;
                                }
                                else
                                {
                                    // A miss in the BSECD table zeroes the prices, multiplier and
                                    // lot size. If the table itself is absent, these fields keep
                                    // whatever CreateNewNetPositiondtrng set.
                                    FONETPos0.PreLtp = 0.0;
                                    FONETPos0.Ltp = 0.0;
                                    FONETPos0.Comultiplier = 0.0;
                                    FONETPos0.LotSize = 0;
                                }
                            }
                            FONETPos0.PositionType = "DTRNGT";
                            Variables.cFONETPositiondtrng.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, FONETPos0);

                            FONETPos0.AddTrade(this, this.Exchange);
                            // BSECDrat holds the result of the lookup just above, since
                            // TryGetValue sets it to null on a miss, so a missing contract writes
                            // a log line with Symbol and Series.
                            if (BSECDrat != null)
                            {
                                FONETPos0.TagBSECDRate(ref BSECDrat);
                            }
                            else
                            {
                                LogWriter.WriteLog(Symbol+Series+"Scrip Code Not Found nse fo\r\n");
                            }
                        }
                        else
                        {

                            if (FONETPos0._bsecdrate == null)
                            {
                                if (Variables.cBSECDRateSymbol != null)
                                {
                                    if (Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out BSECDrat))
                                    {
                                        FONETPos0.TagBSECDRate(ref BSECDrat);
                                    }
                                }
                            }

                            FONETPos0.AddTrade(this, this.Exchange);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // A failure stops posting at the set being updated. Sets already updated keep
                // their changes, and nothing is rolled back.
                LogWriter.WriteLog(this, Ex);
            }

        }

        /// <summary>
        /// Posts the trade twice. The first pass, with Modify "MODI", goes to positions keyed on
        /// the current ClientCode. The second pass, with Modify holding the old code, goes to
        /// positions keyed on NewClientCode. Modify must be set before each call and ClientCode
        /// changed between them for the second lookup to reach the new client's keys.
        /// </summary>
        public void ModiFyTrade(string NewClientCode)
        {
            try
            {
                this.Modify = "MODI";
                this.AddToNetPosition();

                this.Modify = this.ClientCode;
                this.ClientCode = NewClientCode;
                this.AddToNetPosition();
            }
            catch (Exception Ex)
            {
                LogWriter.Log(Ex);
            }
        }

        /// <summary>
        /// Posts to the peak-margin sets. "PEAK" uses cPFONETPosition by ClientCode, "EXPEAK" uses
        /// cPFONETPositionExchange by OrgClientCode, and any other value does nothing. Like
        /// AddToNetPosition, the position is stored even without a rate, with its rate fields left
        /// unset.
        /// </summary>
        public void AddToNetPositionForPeakMargin(string ptype)
        {
            FONETPosition FONETPeakPosition = null;
            FONETPosition FONETPeakPositionExchange = null;

            BSECDRate BSECDrat = null;
            try
            {


                // The string is compared exactly, so "peak" or "Peak" falls through both branches
                // and posts nothing.
                if (ptype == "PEAK")
                {
                    if (Variables.cPFONETPosition == null)
                    {
                        Variables.cPFONETPosition = new System.Collections.Concurrent.ConcurrentDictionary<string, RMS.Reports.FONETPosition>();
                    }

                    // The peak key has the same shape as the cFONETPosition key, but the entries
                    // live in a separate dictionary.
                    Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out FONETPeakPosition);

                    if (FONETPeakPosition == null)
                    {
                        CreateNewNetPosition(ref FONETPeakPosition);
                        FONETPeakPosition.PositionType = ptype;
                        if (Variables.cBSECDRateSymbol != null)
                        {
                            Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out BSECDrat);
                        }

                        if (BSECDrat != null)
                        {
                            // Peak positions replace the rate only for "PS03" trades with
                            // average-rate pricing off. The futures case handled in
                            // AddToNetPosition does not apply here.
                            if (TrnSource == "PS03" && !Variables.NetPositionAvgRate)
                            {
                                this.MarketRate = BSECDrat.PreclosePrice;
                            }
                            // Peak positions receive the multiplier, lot size and prices, but no
                            // TagBSECDRate call is made on them.
                            FONETPeakPosition.Comultiplier = BSECDrat.Comultipler;
                            FONETPeakPosition.LotSize = BSECDrat.MktLot;
                            FONETPeakPosition.Ltp = BSECDrat.Ltp;
                            FONETPeakPosition.PreLtp = BSECDrat.PreclosePrice;
                            this.LotSize = BSECDrat.MktLot;
                            this.CoMultiplier = BSECDrat.Comultipler;

                        }

                        Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, FONETPeakPosition);
                    }

                    // The trade is added on both paths, for a newly created position and for one
                    // already in the set.
                    FONETPeakPosition.AddTrade(this, this.Exchange);
                }
                else if (ptype == "EXPEAK")
                {
                    if (Variables.cPFONETPositionExchange == null)
                    {
                        Variables.cPFONETPositionExchange = new System.Collections.Concurrent.ConcurrentDictionary<string, RMS.Reports.FONETPosition>();
                    }

                    // The exchange-level peak set is keyed on OrgClientCode, matching
                    // cFONETPositionExchange.
                    Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out FONETPeakPositionExchange);

                    if (FONETPeakPositionExchange == null)
                    {
                        CreateNewNetPositionEx(ref FONETPeakPositionExchange);
                        FONETPeakPositionExchange.PositionType = ptype;
                        if (Variables.cBSECDRateSymbol != null)
                        {
                            Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out BSECDrat);
                        }

                        if (BSECDrat != null)
                        {
                            if (TrnSource == "PS03" && !Variables.NetPositionAvgRate)
                            {
                                this.MarketRate = BSECDrat.PreclosePrice;
                            }
                            FONETPeakPositionExchange.Comultiplier = BSECDrat.Comultipler;
                            FONETPeakPositionExchange.LotSize = BSECDrat.MktLot;
                            FONETPeakPositionExchange.Ltp = BSECDrat.Ltp;
                            FONETPeakPositionExchange.PreLtp = BSECDrat.PreclosePrice;
                            this.LotSize = BSECDrat.MktLot;
                            this.CoMultiplier = BSECDrat.Comultipler;
                        }

                        Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, FONETPeakPositionExchange);
                    }

                    FONETPeakPositionExchange.AddTrade(this, this.Exchange);
                }
            }
            catch (Exception Ex)
            {
                LogWriter.WriteLog(this, Ex);
            }
        }

        /// <summary>
        /// Posts to both peak sets in one pass, first the client-level "PEAK" and then the
        /// exchange-level "EXPEAK". If the client step throws, the exchange step is skipped.
        /// </summary>
        public void AddToNetPositionForPeakMargin()
        {
            FONETPosition FONETPeakPosition = null;
            FONETPosition FONETPeakPositionExchange = null;
            BSECDRate BSECDrat = null;
            try
            {


                if (Variables.cPFONETPosition == null)
                {
                    Variables.cPFONETPosition = new System.Collections.Concurrent.ConcurrentDictionary<string, RMS.Reports.FONETPosition>();
                }

                Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out FONETPeakPosition);

                if (FONETPeakPosition == null)
                {
                    CreateNewNetPosition(ref FONETPeakPosition);
                    FONETPeakPosition.PositionType = "PEAK";
                    if (Variables.cBSECDRateSymbol != null)
                    {
                        Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out BSECDrat);
                    }

                    if (BSECDrat != null)
                    {
                        if (TrnSource == "PS03" && !Variables.NetPositionAvgRate)
                        {
                            this.MarketRate = BSECDrat.PreclosePrice;
                        }
                        FONETPeakPosition.Comultiplier = BSECDrat.Comultipler;
                        FONETPeakPosition.LotSize = BSECDrat.MktLot;
                        FONETPeakPosition.Ltp = BSECDrat.Ltp;
                        FONETPeakPosition.PreLtp = BSECDrat.PreclosePrice;
                        this.LotSize = BSECDrat.MktLot;
                        this.CoMultiplier = BSECDrat.Comultipler;
                    }

                    Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, FONETPeakPosition);
                }

                FONETPeakPosition.AddTrade(this, this.Exchange);

                if (Variables.cPFONETPositionExchange == null)
                {
                    Variables.cPFONETPositionExchange = new System.Collections.Concurrent.ConcurrentDictionary<string, RMS.Reports.FONETPosition>();
                }

                // BSECDrat is looked up again only if the exchange entry is new. An existing entry
                // just receives the trade.
                Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, out FONETPeakPositionExchange);

                if (FONETPeakPositionExchange == null)
                {
                    CreateNewNetPositionEx(ref FONETPeakPositionExchange);
                    FONETPeakPositionExchange.PositionType = "EXPEAK";
                    if (Variables.cBSECDRateSymbol != null)
                    {
                        Variables.cBSECDRateSymbol.TryGetValue(InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000"), out BSECDrat);
                    }

                    if (BSECDrat != null)
                    {
                        if (TrnSource == "PS03" && !Variables.NetPositionAvgRate)
                        {
                            this.MarketRate = BSECDrat.PreclosePrice;
                        }
                        FONETPeakPositionExchange.Comultiplier = BSECDrat.Comultipler;
                        FONETPeakPositionExchange.LotSize = BSECDrat.MktLot;
                        FONETPeakPositionExchange.Ltp = BSECDrat.Ltp;
                        FONETPeakPositionExchange.PreLtp = BSECDrat.PreclosePrice;
                        this.LotSize = BSECDrat.MktLot;
                        this.CoMultiplier = BSECDrat.Comultipler;
                    }

                    Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.0000") + Segment, FONETPeakPositionExchange);
                }

                FONETPeakPositionExchange.AddTrade(this, this.Exchange);
            }
            catch (Exception Ex)
            {
                LogWriter.WriteLog(this, Ex);
            }
        }

        /// <summary>
        /// Loads a brought-forward row through PS03Position and posts it only to the client-level
        /// peak set. Unlike the DataRow constructor, it does not touch the regular position sets or
        /// the exchange-level peak set.
        /// </summary>
        public void bfpostioncreate(DataRow rw)
        {
            try
            {
                this.PS03Position(rw);
                this.UpdateClientCodeinTrade();
                this.AddToNetPositionForPeakMargin("PEAK");
            }
            catch (Exception Ex)
            {
                LogWriter.Log(Ex);
            }
        }
    }
}
