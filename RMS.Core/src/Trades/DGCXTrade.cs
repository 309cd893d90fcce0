/*
 * Turns DGCX trades into net positions. The two string constructors parse a comma-separated
 * trade-file line or drop-copy line into inherited FOTradeBase fields, and the DataRow constructor
 * loads a position row through PS03Position. A CSV trade dated on Global.Variables.BusinessDate is
 * appended to cDGCXTrade and passed to AddToNetPosition. That method merges it into shared global
 * position books keyed by client, instrument, symbol, expiry, option type, strike and segment. Lot
 * size, multiplier, prices and settlement currency come from DgcxRate entries in cDGCXRatetoken,
 * looked up by ContractId. The peak-margin methods post trades into separate peak books, and
 * ModiFyTrade posts a trade again under another client.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using RMS.Global;
using RMS.Logs;
using RMS.Rate;
using RMS.Reports;
using System.Xml.Serialization;


namespace RMS.Trades
{
    public class DGCXTrade : FOTradeBase
    {
       
        /// <summary>
        /// Timestamp format "dd-MMM-yyyy HH:mm:ss", used by both CSV constructors to parse the
        /// trade time field.
        /// </summary>
        string _DGCXDateFormat;
       
        /// <summary>
        /// Set to "dd-MMM-yyyy" by the trade-file constructor, which parses the expiry field with
        /// it. The drop-copy constructor sets it to "yyyyMMdd" and takes the expiry from the rate
        /// master instead.
        /// </summary>
        string _DGCXDateFormat1;
        string _ContractId;
        string _TradingCurrency;
        string _SettlementCurrency;

        public string TradingCurrency
        {
            get
            {
                return _TradingCurrency;
            }
            set
            {
                if (_TradingCurrency == value)
                    return;
                _TradingCurrency = value;
            }
        }
        public string SettlementCurrency
        {
            get
            {
                return _SettlementCurrency;
            }
            set
            {
                if (_SettlementCurrency == value)
                    return;
                _SettlementCurrency = value;
            }
        }
        /// <summary>
        /// Holds the exchange contract identifier: field 4 of a trade-file line, the DgcxRate token
        /// for a drop copy, or FOSymbol for a DataRow. The net-position code uses it as the key
        /// into cDGCXRatetoken. The setter skips assignment when the value is unchanged.
        /// </summary>
        public string ContractId
        {
            get
            {
                return _ContractId;
            }
            set
            {
                if (_ContractId == value)
                    return;
                _ContractId = value;
            }
        }

        /// <summary>
        /// Leaves every field at its default and posts nothing. The trade reaches no position book
        /// unless a caller invokes a posting method.
        /// </summary>
        public DGCXTrade()
        {

        }
        /// <summary>
        /// Parses one trade-file line using the field map below. Any missing index or failed parse
        /// throws to the outer catch, which logs it; the object is then half filled and is neither
        /// listed nor posted.
        /// </summary>
        public DGCXTrade(string sTrade)
        {
            try
            {
                //0             Trade No
                //1             Trade Status
                //2             Buyer Order Number
                //3             Instrument Type
                //4             Contract ID-Symbol With Expiry
                //5             Expiry Date
                //6             Strike Price
                //7             Option Type (CALL or PUT)
                //8             Buyer Member ID
                //9             ExecutingTraderID-Executed By ID
                //10           Book Type
                //11           CTCL ID-Member ID
                //12           Buyer Proprietary
                //13           User ID
                //14           Quantity
                //15            Customer Account
                //16            Market Rate
                //17           Buyer Settlement Account 2-Pro Client
                //18           Buyer Account-Client Code     
                //19           Seller Member ID
                //20           Seller Settlement Account/Client Code
                //21           Seller Settlement Account 2/Pro Client
                //22           Broker To Pay
                //23           Trade Time
                //24           Buyer Order ID
                //25           UserTradeID

                _DGCXDateFormat = "dd-MMM-yyyy HH:mm:ss";
                _DGCXDateFormat1 = "dd-MMM-yyyy";
                // A plain split with no quote handling. A comma inside a field shifts every later
                // index, and fewer than 26 fields makes s[25] throw.
                String[] s = sTrade.Split(',');  //Fields in the csv file are separtiozned by comma
                Segment = "DGCX";
                TradeNo = s[0].Trim();
                TradeStatus = s[1].Trim();
                ExpiryDate = DateTime.ParseExact(s[5].Trim(), _DGCXDateFormat1, Provider);
                // Split never yields null, so only an empty field gives strike 0. A field of
                // spaces trims to "" and makes double.Parse throw.
                if (s[6] == null || s[6] == string.Empty)
                    StrikePrice = 0;
                else
                    StrikePrice = double.Parse(s[6].Trim());
                // Only the exact text "OPTION" gives OPTCOM; every other instrument text,
                // including an empty one, becomes FUTCOM.
                if (s[3].Trim() == "OPTION")
                    InstrumentType = "OPTCOM";
                else
                    InstrumentType = "FUTCOM";
                ContractId = s[4].Trim();
               
                DgcxRate f;
                // A known contract takes its symbol from the rate master. Otherwise the symbol is
                // the text before the first '-', so "ABC-1" gives "ABC" and an id with no hyphen
                // is used whole.
                if (Global.Variables.cDGCXRatetoken.TryGetValue(ContractId, out f))
                {
                    Symbol = f.Symbol;
                }
                else
                {
                    Symbol = ContractId.Split(new char[] { '-' })[0];
                }
                // An empty option type becomes "FX". The SMS text and position keys then treat the
                // trade as a non-option.
                if(s[7].Trim().Length >0)
                    OptionType = s[7].Trim();
                else
                    OptionType = "FX";
                BookType = s[10].Trim();

                MarketRate = double.Parse(s[16].Trim());
                UserID = s[13].Trim();
                if (s[14] == "2")
                    Quantity = int.Parse(s[14].Trim()) * -1;
                else
                    Quantity = int.Parse(s[14].Trim());

                // Only "N" in field 17 marks Pro as "1"; any other value, including empty, gives
                // "2".
                if(s[17].Trim()=="N")
                    Pro = "1";
                else
                    Pro ="2";
                OrgClientCode = s[18].Trim();
                // The same field is parsed four times. TradeDate keeps the full timestamp and is
                // what the business-date check compares. TradeTime, ModifyTime and OrderTime keep
                // only the "HH:mm:ss" text.
                TradeDate = DateTime.ParseExact(s[23].Trim(), _DGCXDateFormat, Provider);
                TradeTime = DateTime.ParseExact(s[23].Trim(), _DGCXDateFormat, Provider).ToString("HH:mm:ss");
                ModifyTime = DateTime.ParseExact(s[23].Trim(), _DGCXDateFormat, Provider).ToString("HH:mm:ss");
                OrderNo = s[24].Trim();

                TrnSource = "NORMAL";
                OrderTime = DateTime.ParseExact(s[23].Trim(), _DGCXDateFormat, Provider).ToString("HH:mm:ss");
                CTCLID = s[25].Trim();
                UpdateClientCodeinTrade();
                if (Global.Variables.cDGCXTrade == null)
                    Global.Variables.cDGCXTrade = new List<Trades.DGCXTrade>();
                try
                {

                    // Only trades dated on the business date are updated, listed and posted; other
                    // dates are parsed and then dropped. UpdateTrade runs before the list add, and
                    // AddToNetPosition runs last.
                    if (TradeDate.Date == Global.Variables.BusinessDate.Date)
                    {
                        UpdateTrade();
                        Global.Variables.cDGCXTrade.Add(this);
                        AddToNetPosition();
                        // SMS is sent per trade only when the segment's SMSOFTRADEREQ is "Y" and
                        // SMSBATCHTIME is "N". An error here lands in the inner catch after the
                        // trade is already listed and posted, so that work stands.
                        if (Global.Variables.cSegmentInfo[Segment].SMSOFTRADEREQ == "Y" && Global.Variables.para["SMSBATCHTIME"] == "N")
                        {
                            SendSms(Symbol + ' ' + ExpiryDate.ToString("MMM-yyyy") + ' ' + (OptionType != "FX" ? OptionType + StrikePrice.ToString() : "") + (Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(Quantity) + "@" + MarketRate);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors in updating, posting or SMS are logged here. A trade added to
                    // cDGCXTrade before the failure stays in the list.
                    LogWriter.WriteLog(this, ex);
                }
            }
            catch(Exception e1)
            {
                // Parse and lookup errors before the business-date check end here, and the trade
                // is not listed.
                LogWriter.WriteLog(this, e1);
            }

        }
        /// <summary>
        /// Parses a drop-copy line. The dropcopy argument is never read; it only selects this
        /// overload. Contract fields come from the rate master rather than the line.
        /// </summary>
        public DGCXTrade(string sTrade, string dropcopy)
        {
            
            try
            {
                //s[0]  tradeno
                //s[1]  contractid
                //s[2]  fillrqty
                //s[3]  exchangerate
                //s[4]  cancelledqty
                //s[5]  exchtime
                //s[6]  buyorsell
                //s[7]  clientid
                //s[8]  traderid
                //s[9]  rejmsg
                //s[10] userid

                _DGCXDateFormat = "dd-MMM-yyyy HH:mm:ss";
                _DGCXDateFormat1 = "yyyyMMdd";
                String[] s = sTrade.Split(',');  //Fields in the csv file are separtiozned by comma
                Segment = "DGCX";
                TradeNo = s[0].Trim();
                // A drop copy carries no status field, so every such trade gets the fixed status
                // "11".
                TradeStatus = "11";
                DgcxRate f;
                // Lookup is by the order-book id in s[1]. If it is missing, Symbol, ExpiryDate,
                // InstrumentType, OptionType, StrikePrice and ContractId keep their defaults, and
                // the position keys are built from those.
                if (Global.Variables.cDGCXRateorderbookid.TryGetValue(s[1].Trim(), out f))
                {
                    StrikePrice = f.StrikePrice;
                    ExpiryDate = f.ExpiryDate;
                    InstrumentType = f.InstrumentType;
                    Symbol = f.Symbol;
                    OptionType = f.OptionType;
                    ContractId = f.Token;
                    // When both FormonthToken and NearmonthToken are non-empty, Symbol becomes the
                    // contract token. Such a contract then gets its own position key instead of
                    // sharing the symbol's.
                    if (f.FormonthToken != string.Empty && f.NearmonthToken != string.Empty)
                    {
                        Symbol = ContractId;
                    }
                }
                BookType = "RL";
                // Side "2" makes the quantity negative; any other side stays positive. For
                // example, quantity "5" on side "2" gives -5.
                if (s[6].Trim() == "2")
                    Quantity = int.Parse(s[2].Trim()) * -1;
                else
                    Quantity = int.Parse(s[2].Trim());
                MarketRate = double.Parse(s[3].Trim());
                UserID = s[10].Trim();
                // The client id must contain '-', or indexing [1] throws and the trade is dropped
                // through the outer catch. "ABC-OWN" gives Pro "1", and "ABC-XYZ" gives "2".
                if (s[7].Trim().Split(new char[] {'-'})[1] == "OWN")
                    Pro = "1";
                else
                    Pro = "2";
                // OrgClientCode keeps the full client id, suffix included, upper-cased but not
                // trimmed. The exchange and peak-exchange books key on it.
                OrgClientCode = s[7].ToUpper();
                TradeDate = DateTime.ParseExact(s[5].Trim(), _DGCXDateFormat, Provider);
                TradeTime = DateTime.ParseExact(s[5].Trim(), _DGCXDateFormat, Provider).ToString("HH:mm:ss");
                ModifyTime = DateTime.ParseExact(s[5].Trim(), _DGCXDateFormat, Provider).ToString("HH:mm:ss");
                // Two line layouts are accepted. With 14 fields, the order number is s[13] and
                // CTCLID is s[11]. Otherwise they are s[12] and s[10], the same field as UserID,
                // and at least 13 fields are needed.
                if(s.Length==14)
                {
                    OrderNo = s[13].Trim();
                    CTCLID = s[11].Trim();
                }
                else
                {
                    OrderNo = s[12].Trim();
                    CTCLID = s[10].Trim(); 
                
                }
                TrnSource = "NORMAL";
                OrderTime = DateTime.ParseExact(s[5].Trim(), _DGCXDateFormat, Provider).ToString("HH:mm:ss");
               
                UpdateClientCodeinTrade();
                if (Global.Variables.cDGCXTrade == null)
                    Global.Variables.cDGCXTrade = new List<Trades.DGCXTrade>();
                try
                {

                    // Same business-date gate as the trade-file constructor.
                    if (TradeDate.Date == Global.Variables.BusinessDate.Date)
                    {
                        UpdateTrade();
                        Global.Variables.cDGCXTrade.Add(this);
                        // Called only in this drop-copy path, after the trade is listed and before
                        // AddToNetPosition builds keys that include Segment.
                        GetSegment();
                        AddToNetPosition();
                        if (Global.Variables.cSegmentInfo[Segment].SMSOFTRADEREQ == "Y" && Global.Variables.para["SMSBATCHTIME"] == "N")
                        {
                            SendSms(Symbol + ' ' + ExpiryDate.ToString("MMM-yyyy") + ' ' + (OptionType != "FX" ? OptionType + StrikePrice.ToString() : "") + (Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(Quantity) + "@" + MarketRate);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(this, ex);
                }
            }
            catch(Exception e1)
            {
                
                LogWriter.WriteLog(this, e1);
            }

        }
        /// <summary>
        /// Builds a trade from a position row with no business-date check. It is posted straight to
        /// the net books and is never added to cDGCXTrade or sent by SMS.
        /// </summary>
        public DGCXTrade(DataRow dr)
        {
            try
            {
                PS03Position(dr);
                // Moves the contract id from FOSymbol into ContractId, which is the key
                // AddToNetPosition uses for cDGCXRatetoken, then clears FOSymbol.
                ContractId = FOSymbol;
                FOSymbol = string.Empty;
                UpdateClientCodeinTrade();
                AddToNetPosition();
            }
            catch (Exception e1)
            {
                LogWriter.Log(e1);
            }
        }
        /// <summary>
        /// Posts this trade into the global books by calling AddTrade on each matching
        /// FONETPosition. The regular book cFONETPosition gets every trade, cFONETBFPosition only
        /// PS03 trades, and cFONETPositionExchange and cFONETPositiondtrng only NORMAL trades. For
        /// client "C1", future "ABC", strike 0 and segment DGCX, the key is "C1FUTCOMABC" plus the
        /// ddMMyyyy expiry plus "FX0.00DGCX". Errors are logged and end the method, so later books
        /// may miss the trade.
        /// </summary>
        void AddToNetPosition()
        {
            DgcxRate f = null;
            FONETPosition temp = null;
            FONETPosition temp2 = null;
            FONETPosition DTrngtFONETPosition = null;
            FONETPosition nseposexch = null;
            
            try
            {
                Global.Variables.cClientMaster.TryGetValue(ClientCode, out clnt);

                // Each book is created on first use, so the TryGetValue calls below never hit a
                // null dictionary.
                if (Global.Variables.cFONETPosition == null)
                    Global.Variables.cFONETPosition = new ConcurrentDictionary<string, Reports.FONETPosition>();
                if (Global.Variables.cFONETBFPosition == null)
                    Global.Variables.cFONETBFPosition = new ConcurrentDictionary<string, Reports.FONETPosition>();
                if (Global.Variables.cFONETPositionExchange == null)
                    Global.Variables.cFONETPositionExchange = new ConcurrentDictionary<string, Reports.FONETPosition>();
                if (Global.Variables.cFONETPositiondtrng == null)
                    Global.Variables.cFONETPositiondtrng = new ConcurrentDictionary<string, Reports.FONETPosition>();
                Global.Variables.cFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out temp);
                // A new regular position is stored and given the trade only when ContractId is
                // found in cDGCXRatetoken. Otherwise the created position is discarded, and this
                // trade does not reach cFONETPosition.
                if (temp == null)
                {
                    CreateNewNetPosition(ref temp);
                    if (Global.Variables.cDGCXRatetoken != null)
                        Global.Variables.cDGCXRatetoken.TryGetValue(ContractId, out f);
                    if (f != null)
                    {
                        // For a PS03 trade without average-rate mode, the trade's rate is replaced
                        // by the previous close before AddTrade. The position therefore opens at
                        // that price.
                        if (TrnSource == "PS03" && !Global.Variables.NetPositionAvgRate)
                        {
                            MarketRate = f.PreclosePrice;
                        }
                        temp.Comultiplier = f.Comultipler;
                        temp.LotSize = f.MktLot;
                        temp.Ltp = f.Ltp;
                        temp.PreLtp = f.PreclosePrice;
                        temp.Symbol = f.Symbol;
                        temp.PositionType = "NORMAL";
                        temp.SettlementCurrency = f.SettleCurrency;
                        // A conversion factor is set only for a non-USD currency with a matching
                        // pair entry: EUR looks up "EURUSD" and takes its Factor. USD positions
                        // keep whatever CreateNewNetPosition gave them.
                        if (temp.SettlementCurrency != "USD" && Global.Variables.cConverRate != null && Global.Variables.cConverRate.ContainsKey(temp.SettlementCurrency + "USD"))
                        {
                            temp.ConverRate = Global.Variables.cConverRate[temp.SettlementCurrency + "USD"].Factor;
                        }
                        // The trade copies the contract's lot size and multiplier so it matches
                        // the position it joins.
                        LotSize = f.MktLot;
                        CoMultiplier = f.Comultipler;
                        Global.Variables.cFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, temp);
                        temp.AddTrade(this, Exchange);
                        if (f != null)
                            temp.TagDGCXRate(ref f);
                    }
                }
                else
                {
                    // An existing position supplies the lot size and multiplier to the trade, and
                    // its type is reset to "NORMAL" before the trade is added.
                    LotSize = temp.LotSize;
                    CoMultiplier = temp.Comultiplier;
                    temp.PositionType = "NORMAL";
                    temp.AddTrade(this, Exchange);
                }
                // f is set only when the regular position was new in this call. If that position
                // already existed, f is still null here, and a missing PS03 position is not
                // created.
                if (TrnSource == "PS03")
                {
                    Global.Variables.cFONETBFPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out temp2);
                    if (temp2 == null)
                    {
                        if (f != null)
                        {
                            CreateNewNetPosition(ref temp2);
                            // Same close-price reset as for the regular book, applied before this
                            // trade joins the PS03 position.
                            if (!Global.Variables.NetPositionAvgRate)
                            {
                                MarketRate = f.PreclosePrice;
                            }
                            temp2.Comultiplier = f.Comultipler;
                            temp2.LotSize = f.MktLot;
                            temp2.Ltp = f.Ltp;
                            temp2.PreLtp = f.PreclosePrice;
                            temp2.Symbol = f.Symbol;
                            temp2.PositionType = "PS03";
                            temp2.SettlementCurrency = f.SettleCurrency;
                            if (temp2.SettlementCurrency != "USD" && Global.Variables.cConverRate != null && Global.Variables.cConverRate.ContainsKey(temp2.SettlementCurrency + "USD"))
                            {
                                temp2.ConverRate = Global.Variables.cConverRate[temp2.SettlementCurrency + "USD"].Factor;
                            }
                            Global.Variables.cFONETBFPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, temp2);
                            temp2.AddTrade(this, Exchange);
                            if (f != null)
                                temp2.TagDGCXRate(ref f);
                        }
                    }
                    else
                    {
                        temp2.PositionType = "PS03";
                        temp2.AddTrade(this, Exchange);
                    }
                }

                // The exchange book keys on OrgClientCode rather than ClientCode, so it groups
                // trades by the client code carried on the trade.
                if (TrnSource == "NORMAL")
                {
                    Global.Variables.cFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out nseposexch);
                    if (nseposexch == null)
                    {
                        // This lookup runs only when cBSECDRateSymbol is non-null. Otherwise f
                        // keeps its earlier value, and a new exchange position is made only if
                        // that value is non-null.
                        if (Global.Variables.cBSECDRateSymbol != null)
                            Global.Variables.cDGCXRatetoken.TryGetValue(ContractId, out f);
                        if (f != null)
                        {
                            // Exchange positions are typed "EXPOS". Unlike the regular book, they
                            // get no Ltp or PreLtp here.
                            CreateNewNetPositionEx(ref nseposexch);
                            nseposexch.PositionType = "EXPOS";
                            nseposexch.Comultiplier = f.Comultipler;
                            nseposexch.LotSize = f.MktLot;
                            nseposexch.Symbol = f.Symbol;
                            nseposexch.SettlementCurrency = f.SettleCurrency;
                            if (nseposexch.SettlementCurrency != "USD" && Global.Variables.cConverRate != null && Global.Variables.cConverRate.ContainsKey(nseposexch.SettlementCurrency + "USD"))
                            {
                                nseposexch.ConverRate = Global.Variables.cConverRate[nseposexch.SettlementCurrency + "USD"].Factor;
                            }
                            Global.Variables.cFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, nseposexch);
                            nseposexch.AddTrade(this, Exchange);
                        }
                    }
                    else
                    {
                        nseposexch.AddTrade(this, Exchange);
                    }
                    
                    // Unlike the other books, a new "DTRNGT" position is always stored and given
                    // the trade. When the contract is unknown, its prices, lot size and multiplier
                    // are zeroed and a not-found line is logged.
                    Global.Variables.cFONETPositiondtrng.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out DTrngtFONETPosition);
                    if (DTrngtFONETPosition == null)
                    {
                        CreateNewNetPositiondtrng(ref DTrngtFONETPosition);
                        if (Global.Variables.cBSECDRateSymbol != null)
                        {
                            if (Global.Variables.cDGCXRatetoken.TryGetValue(ContractId, out f))
                            {
                                DTrngtFONETPosition.PreLtp = f.PreclosePrice;
                                DTrngtFONETPosition.Ltp = f.Ltp;
                                DTrngtFONETPosition.Comultiplier = f.Comultipler;
                                DTrngtFONETPosition.LotSize = f.MktLot;
                                DTrngtFONETPosition.Symbol = f.Symbol;
                                DTrngtFONETPosition.SettlementCurrency = f.SettleCurrency;
                                if (DTrngtFONETPosition.SettlementCurrency != "USD" && Global.Variables.cConverRate != null && Global.Variables.cConverRate.ContainsKey(DTrngtFONETPosition.SettlementCurrency + "USD"))
                                {
                                    DTrngtFONETPosition.ConverRate = Global.Variables.cConverRate[DTrngtFONETPosition.SettlementCurrency + "USD"].Factor;
                                }
                            }
                            else
                            {
                                DTrngtFONETPosition.PreLtp = 0;
                                DTrngtFONETPosition.Ltp = 0;
                                DTrngtFONETPosition.Comultiplier = 0;
                                DTrngtFONETPosition.LotSize = 0;
                            }
                        }
                        DTrngtFONETPosition.PositionType = "DTRNGT";
                        Global.Variables.cFONETPositiondtrng.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, DTrngtFONETPosition);
                        DTrngtFONETPosition.AddTrade(this, Exchange);
                        if (f != null)
                            DTrngtFONETPosition.TagDGCXRate(ref f);
                        else
                            LogWriter.WriteLog(Symbol + Series + "Scrip Code Not Found nse fo\r\n");
                    }
                    else
                    {
                        DTrngtFONETPosition.AddTrade(this, Exchange);
                    }
                }
            }
            catch (Exception e1)
            {
                LogWriter.WriteLog(this, e1);
            }
        }

        /// <summary>
        /// Posts the trade twice: first flagged "MODI" under the current ClientCode, then unflagged
        /// under NewClientCode. The order matters, because the first call must build its keys from
        /// the old client. Exchange-book keys use OrgClientCode, which this method leaves
        /// unchanged, so both calls reach the same exchange position.
        /// </summary>
        public void ModiFyTrade(string NewClientCode)
        {
            try
            {
                Modify = "MODI";
                AddToNetPosition();
                ClientCode = NewClientCode;
                Modify = "";
                AddToNetPosition();
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
                
        }
        /// <summary>
        /// "PEAK" posts to cPFONETPosition by ClientCode, and "EXPEAK" posts to
        /// cPFONETPositionExchange by OrgClientCode; any other value does nothing. Unlike
        /// AddToNetPosition, a new position is stored and given the trade even when the contract is
        /// not in cDGCXRatetoken.
        /// </summary>
        public void AddToNetPositionForPeakMargin(string ptype)
        {
            FONETPosition tempPeak = null;
            FONETPosition tempPeakExch = null;
            DgcxRate f = null;
            try
            {
                if (ptype == "PEAK")
                {
                    if (Global.Variables.cPFONETPosition == null)
                        Global.Variables.cPFONETPosition = new ConcurrentDictionary<string, Reports.FONETPosition>();

                    Global.Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out tempPeak);
                    if (tempPeak == null)
                    {
                        CreateNewNetPosition(ref tempPeak);
                        tempPeak.PositionType = ptype;
                        if (Global.Variables.cDGCXRatetoken != null)
                            Global.Variables.cDGCXRatetoken.TryGetValue(ContractId, out f);
                        if (f != null)
                        {
                            // Same PS03 close-price reset as in AddToNetPosition, applied before
                            // the first trade joins the peak position.
                            if (TrnSource == "PS03" && !Global.Variables.NetPositionAvgRate)
                            {
                                MarketRate = f.PreclosePrice;
                            }
                            tempPeak.Comultiplier = f.Comultipler;
                            tempPeak.LotSize = f.MktLot;
                            tempPeak.Ltp = f.Ltp;
                            tempPeak.PreLtp = f.PreclosePrice;
                            LotSize = f.MktLot;
                            CoMultiplier = f.Comultipler;
                            tempPeak.SettlementCurrency = f.SettleCurrency;
                            if (tempPeak.SettlementCurrency != "USD" && Global.Variables.cConverRate != null && Global.Variables.cConverRate.ContainsKey(tempPeak.SettlementCurrency + "USD"))
                            {
                                tempPeak.ConverRate = Global.Variables.cConverRate[tempPeak.SettlementCurrency + "USD"].Factor;
                            }
                        }
                        Global.Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, tempPeak);
                    }
                    tempPeak.AddTrade(this, Exchange);
                }
                else if (ptype == "EXPEAK")
                {
                    if (Global.Variables.cPFONETPositionExchange == null)
                        Global.Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, Reports.FONETPosition>();

                    // Keyed by OrgClientCode, matching the exchange net book rather than the
                    // client-keyed peak book.
                    Global.Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out tempPeakExch);
                    if (tempPeakExch == null)
                    {
                        CreateNewNetPositionEx(ref tempPeakExch);
                        tempPeakExch.PositionType = ptype;
                        if (Global.Variables.cDGCXRatetoken != null)
                            Global.Variables.cDGCXRatetoken.TryGetValue(ContractId, out f);
                        if (f != null)
                        {
                            if (TrnSource == "PS03" && !Global.Variables.NetPositionAvgRate)
                            {
                                MarketRate = f.PreclosePrice;
                            }
                            tempPeakExch.Comultiplier = f.Comultipler;
                            tempPeakExch.LotSize = f.MktLot;
                            tempPeakExch.Ltp = f.Ltp;
                            tempPeakExch.PreLtp = f.PreclosePrice;
                            LotSize = f.MktLot;
                            CoMultiplier = f.Comultipler;
                            tempPeakExch.SettlementCurrency = f.SettleCurrency;
                            if (tempPeakExch.SettlementCurrency != "USD" && Global.Variables.cConverRate != null && Global.Variables.cConverRate.ContainsKey(tempPeakExch.SettlementCurrency + "USD"))
                            {
                                tempPeakExch.ConverRate = Global.Variables.cConverRate[tempPeakExch.SettlementCurrency + "USD"].Factor;
                            }
                        }
                        Global.Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, tempPeakExch);
                    }
                    tempPeakExch.AddTrade(this, Exchange);
                }
            }
            catch (Exception e1)
            {

                LogWriter.WriteLog(this, e1);
            }
        }
        /// <summary>
        /// Does in one call what the ptype overload does for "PEAK" and then "EXPEAK". The same
        /// trade goes into both peak books.
        /// </summary>
        public void AddToNetPositionForPeakMargin()
        {
            FONETPosition tempPeak = null;
            FONETPosition tempPeakExch = null;
            DgcxRate f = null;
            try
            {
                if (Global.Variables.cPFONETPosition == null)
                    Global.Variables.cPFONETPosition = new ConcurrentDictionary<string, Reports.FONETPosition>();

                Global.Variables.cPFONETPosition.TryGetValue(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out tempPeak);
                if (tempPeak == null)
                {
                    CreateNewNetPosition(ref tempPeak);
                    tempPeak.PositionType = "PEAK";
                    if (Global.Variables.cDGCXRatetoken != null)
                        Global.Variables.cDGCXRatetoken.TryGetValue(ContractId, out f);
                    if (f != null)
                    {
                        if (TrnSource == "PS03" && !Global.Variables.NetPositionAvgRate)
                        {
                            MarketRate = f.PreclosePrice;
                        }
                        tempPeak.Comultiplier = f.Comultipler;
                        tempPeak.LotSize = f.MktLot;
                        tempPeak.Ltp = f.Ltp;
                        tempPeak.PreLtp = f.PreclosePrice;
                        LotSize = f.MktLot;
                        CoMultiplier = f.Comultipler;
                        tempPeak.SettlementCurrency = f.SettleCurrency;
                        if (tempPeak.SettlementCurrency != "USD" && Global.Variables.cConverRate != null && Global.Variables.cConverRate.ContainsKey(tempPeak.SettlementCurrency + "USD"))
                        {
                            tempPeak.ConverRate = Global.Variables.cConverRate[tempPeak.SettlementCurrency + "USD"].Factor;
                        }
                    }
                    Global.Variables.cPFONETPosition.TryAdd(ClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, tempPeak);
                }
                tempPeak.AddTrade(this, Exchange);
                
                if (Global.Variables.cPFONETPositionExchange == null)
                    Global.Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, Reports.FONETPosition>();

                Global.Variables.cPFONETPositionExchange.TryGetValue(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, out tempPeakExch);
                if (tempPeakExch == null)
                {
                    CreateNewNetPositionEx(ref tempPeakExch);
                    tempPeakExch.PositionType = "EXPEAK";
                    if (Global.Variables.cDGCXRatetoken != null)
                        Global.Variables.cDGCXRatetoken.TryGetValue(ContractId, out f);
                    if (f != null)
                    {
                        if (TrnSource == "PS03" && !Global.Variables.NetPositionAvgRate)
                        {
                            MarketRate = f.PreclosePrice;
                        }
                        tempPeakExch.Comultiplier = f.Comultipler;
                        tempPeakExch.LotSize = f.MktLot;
                        tempPeakExch.Ltp = f.Ltp;
                        tempPeakExch.PreLtp = f.PreclosePrice;
                        LotSize = f.MktLot;
                        CoMultiplier = f.Comultipler;
                        tempPeakExch.SettlementCurrency = f.SettleCurrency;
                        if (tempPeakExch.SettlementCurrency != "USD" && Global.Variables.cConverRate != null && Global.Variables.cConverRate.ContainsKey(tempPeakExch.SettlementCurrency + "USD"))
                        {
                            tempPeakExch.ConverRate = Global.Variables.cConverRate[tempPeakExch.SettlementCurrency + "USD"].Factor;
                        }
                    }
                    Global.Variables.cPFONETPositionExchange.TryAdd(OrgClientCode + InstrumentType + Symbol + ExpiryDate.ToString("ddMMyyyy") + OptionType + StrikePrice.ToString("0.00") + Segment, tempPeakExch);
                }
                tempPeakExch.AddTrade(this, Exchange);
            }
            catch (Exception e1)
            {
  
                LogWriter.WriteLog(this, e1);
            }
        }
        /// <summary>
        /// Loads a position row as the DataRow constructor does, but posts it only to the
        /// client-keyed peak book, not to the regular net books.
        /// </summary>
        public void bfpostioncreate(DataRow rw)
        {
            try
            {
                PS03Position(rw);
                ContractId = FOSymbol;
                FOSymbol = string.Empty;
                UpdateClientCodeinTrade();
                AddToNetPositionForPeakMargin("PEAK");
            }
            catch (Exception e1)
            {
                LogWriter.Log(e1);
            }
        }
    }
}
