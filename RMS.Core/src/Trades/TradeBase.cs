/*
 * Holds one exchange trade and takes it through intake: UpdateTrade checks validity, client and
 * terminal filters and rejects duplicates, UpdateClientCodeinTrade maps the exchange client code
 * to an internal client code, GetSegment moves the trade onto the segment of its configured
 * clearing corporation, and writeTrade rebuilds the raw export line. Most decisions read shared
 * static state in Variables: the parameter flags in para, the cTradeParam rule list, the client
 * masters, the per-segment trade collections and the concurrent dictionaries keyed by segment,
 * order number, trade number and symbol. The class does not enforce an order of calls. Still,
 * writeTrade switches on Exchange, which GetSegment fills with the segment as it was before
 * remapping, and SendSms only sends once clnt has been filled by client resolution. Rejections
 * reach the caller as thrown exceptions, while the helpers that change shared state log their own
 * errors and swallow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using RMS.Communication;
using RMS.Global;
using RMS.Logs;
using RMS.Masters;
using RMS.Rate;
using System.Globalization;
using System.Windows.Forms;
namespace RMS.Trades
{
    public class TradeBase
    {
        #region variable declaration
        // master class
        public ClientDetail clnt;
        private string _TmCode;
        private string _sSegment, _sSymbol, _sSeries;
        private DateTime _dTradeDate;
        private string _sSettNo, _sClientCode, _sOrgClientCode;
        private string _sInstrumentType, _sBookType, _sMarketType, _sTrnType;
        private int _nQty;
        private double _nMktRate, _nNetRate;
        private string _sOrderNo, _sTradeNo;
        private string _sTradeStatus, _sTradeTime, _sBranch, _sUserId, _sPro, _sOrderTime,
        _sCTCLID, _sTraderID, _sModifyTime;
        private int _nBsetoken;
        private string _sFOSymbol;
        private string _sISIN;
        private double _nVarmargin;
        private double _nLtp;
        private double _nPreLtp;
        protected CultureInfo Provider = CultureInfo.InvariantCulture;
        private string _sTrnSource;
        private string _Modify;
        private bool _validTrade;
        private bool _validTrade1;
        private string _Settlerid;
        /// <summary>
        /// Starts as "N" and changes only when a caller assigns a different value; the setter skips
        /// assignments that would not change it.
        /// </summary>
        private string _smsemail = "N";
        /// <summary>
        /// Static, so every trade shares it; it serializes AddClient's check-then-add on the shared
        /// client masters so that two trades for the same new code produce one placeholder record.
        /// </summary>
        private static readonly object clientlock = new Object();
        /// <summary>
        /// Per-instance lock around the duplicate check and the final client check in UpdateTrade.
        /// </summary>
        private readonly object Updatelock = new object();
        private string _Exchange;
        /// <summary>
        /// Defaults to "N" for trades whose TradeType is never assigned.
        /// </summary>
        private string _TradeType="N";
        private string _OtherSymbol;
        private string _TradeExp;
        #endregion
        public TradeBase()
        {

        }
        public string TradeExp
        {
            get
            { return _TradeExp; }
            set
            {
                
                // The raw export line is kept only when the EXPORTTRADE parameter is "Y";
                // otherwise the assignment is dropped and TradeExp keeps its previous value, which
                // writeTrade later splits.
                if (Variables.para["EXPORTTRADE"] == "Y")
                {
                    _TradeExp = value;
                }
            }
        }
        public string OtherSymbol
        {
            get
            { return _OtherSymbol; }
            set
            {
                _OtherSymbol = value;
            }
        }
        public string TradeType
        {
            get
            { return _TradeType; }
            set
            {
                _TradeType = value;
            }
        }
        public string Exchange
        {
            get
            { return _Exchange; }
            set
            {
                _Exchange = value;
            }
        }

        public string TmCode
        {
            get
            {
                // A null or empty code reads back as "NOTM", so the getter never returns null and
                // callers comparing TmCode with Settlerid see "NOTM" for an unset code.
                if ((_TmCode == null) || (_TmCode == string.Empty))
                {
                    return "NOTM";
                }
                return _TmCode;
            }
            set
            {
                if (_TmCode == value)
                {
                    return;
                }
                _TmCode = value;
            }
        }
        public string Settlerid
        {
            get
            { return _Settlerid; }
            set
            {
                if (_Settlerid == value)
                {
                    return;
                }
                _Settlerid = value;
            }
        }
        public bool validTrade1
        {
            get
            { return _validTrade1; }
            set
            {
                if (_validTrade1 == value)
                {
                    return;
                }
                _validTrade1 = value;
            }
        }

        /// <summary>
        /// Sends at most one SMS per trade key (segment, order number, trade number and symbol,
        /// each trimmed and joined without separators). The key is claimed before the client's
        /// mobile and SMS flag are checked, so a trade whose client does not qualify still uses up
        /// its key and is not retried by a later call.
        /// </summary>
        public void SendSms(string sms)
        {
            if (Variables.cSMSSender != null && clnt != null)
            {
                // The dedup dictionary is created on first use, and LoadSmsSeq runs only at that
                // point, before the first TryAdd.
                if (Variables.cSmsBase == null)
                {
                    Variables.cSmsBase = new ConcurrentDictionary<string, string>();
                    RMS.Communication.SMSSender.LoadSmsSeq();
                }
                // TryAdd returns false when the key is already present, which is what stops a
                // repeat send for the same trade.
                if (Variables.cSmsBase.TryAdd(Segment.Trim() + OrderNo.Trim() + TradeNo.Trim() + Symbol.Trim(), Segment.Trim() + OrderNo.Trim() + TradeNo.Trim() + Symbol.Trim()))
                {
                    // Sending needs a non-null Mobile and SMSREQ exactly "Y"; any other flag value
                    // means no message goes out.
                    if ((clnt.Mobile != null) && (clnt.SMSREQ == "Y"))
                    {

                        // Builds the final text as prefix, client code, trade date formatted as
                        // "dd-MMM" (for example "05-Mar"), trade time, segment, the caller's text
                        // and suffix, separated by single spaces.
                        sms = Variables.smsprfix + " " + clnt.ClientCode + " " + _dTradeDate.ToString("dd-MMM") + " " + _sTradeTime + " " + Segment + " " + sms + " " + Variables.smssufix;
                        // The key is written with a CRLF terminator, one key per line, before the
                        // message is handed to the sender.
                        RMS.Communication.SMSSender.WriteSmsSeq(Segment.Trim() + OrderNo.Trim() + TradeNo.Trim() + Symbol.Trim() + "\r\n");
                        Variables.cSMSSender.SendSMS(new SMS(clnt.Mobile, sms));
                    }
                }
            }
        }

        public bool validTrade
        {
            get
            { return _validTrade; }
            set
            {
                if (_validTrade == value)
                {
                    return;
                }
                _validTrade = value;
            }
        }
        public string Modify
        {
            get
            { return _Modify; }
            set
            {
                if (_Modify == value)
                {
                    return;
                }
                _Modify = value;
            }
        }

        public string ISIN
        {
            get { return _sISIN; }
            set { _sISIN = value; }
        }
        public string Segment
        {
            get { return _sSegment; }
            set { _sSegment = value; }
        }

        public string Symbol
        {
            get { return _sSymbol; }
            set { _sSymbol = value; }
        }

        public string Series
        {
            get { return _sSeries; }
            set { _sSeries = value; }
        }

        public DateTime TradeDate
        {
            get { return _dTradeDate; }
            set { _dTradeDate = value; }
        }

        public string SettlementNo
        {
            get { return _sSettNo; }
            set { _sSettNo = value; }
        }

        public string ClientCode
        {
            get { return _sClientCode; }
            set { _sClientCode = value; }
        }

        public string OrgClientCode
        {
            // Returns the stored code upper-cased, so every comparison through this property,
            // including the Memberid and prefix checks, is against the upper-case form; GetSegment
            // writes the field directly.
            get { return _sOrgClientCode.ToUpper(); }
            set { _sOrgClientCode = value; }
        }

        public string InstrumentType
        {
            get { return _sInstrumentType; }
            set { _sInstrumentType = value; }
        }

        public string BookType
        {
            get { return _sBookType; }
            set { _sBookType = value; }
        }

        public string MarketType
        {
            get { return _sMarketType; }
            set { _sMarketType = value; }
        }

        public int Quantity
        {
            get { return _nQty; }
            set { _nQty = value; }
        }

        public int Bsetoken
        {
            get { return _nBsetoken; }
            set { _nBsetoken = value; }
        }

        public double MarketRate
        {
            get { return _nMktRate; }
            set { _nMktRate = value; }
        }

        public double NetRate
        {
            get { return _nNetRate; }
            set { _nNetRate = value; }
        }

        public double Ltp
        {
            get { return _nLtp; }
            set { _nLtp = value; }
        }

        public double PreLtp
        {
            get { return _nPreLtp; }
            set { _nPreLtp = value; }
        }

        public double Varmargin
        {
            get { return _nVarmargin; }
            set { _nVarmargin = value; }
        }

        public string OrderNo
        {
            get { return _sOrderNo; }
            set { _sOrderNo = value; }
        }

        public string TradeNo
        {
            get { return _sTradeNo; }
            set { _sTradeNo = value; }
        }

        public string TradeTime
        {
            get { return _sTradeTime; }
            set { _sTradeTime = value; }
        }

        public string Branch
        {
            get { return _sBranch; }
            set { _sBranch = value; }
        }

        public string UserID
        {
            get { return _sUserId; }
            set { _sUserId = value; }
        }

        public string TradeStatus
        {
            get { return _sTradeStatus; }
            set { _sTradeStatus = value; }
        }

        public string Pro
        {
            get { return _sPro; }
            set { _sPro = value; }
        }

        public string OrderTime
        {
            get { return _sOrderTime; }
            set { _sOrderTime = value; }
        }

        public string CTCLID
        {
            get { return _sCTCLID; }
            set { _sCTCLID = value; }
        }

        public string TraderID
        {
            get { return _sTraderID; }
            set { _sTraderID = value; }
        }

        public string TrnSource
        {
            get { return _sTrnSource; }
            set { _sTrnSource = value; }
        }

        public string TrnType
        {
            get { return _sTrnType; }
            set { _sTrnType = value; }
        }

        public string ModifyTime
        {
            get { return _sModifyTime; }
            set { _sModifyTime = value; }
        }

        public string FOSymbol
        {
            get { return _sFOSymbol; }
            set { _sFOSymbol = value; }
        }

        /// <summary>
        /// For NSEFO, NSEEQ and MCX, a CTCLID longer than 12 characters is cut to its first 12, so
        /// "ABCDEFGHIJKLMNO" reads as "ABCDEFGHIJKL". Other segments, and shorter values, come back
        /// unchanged.
        /// </summary>
        public string CTCLID12
        {
            get
            {
                if (Segment == "NSEFO" || Segment == "NSEEQ" || Segment == "MCX")
                {
                    if (_sCTCLID.Length > 12)
                    {
                        return _sCTCLID.Substring(0, 12);
                    }
                }
                return _sCTCLID;
            }
        }

        /// <summary>
        /// Direction comes from the sign of the quantity: 100 gives "B", while -100 and also 0 give
        /// "S".
        /// </summary>
        public string BSFLAG
        {
            get
            {
                if (_nQty > 0)
                {
                    return "B";
                }
                return "S";
            }
        }
        public string smsemail
        {
            get
            { return _smsemail; }
            set
            {
                if (_smsemail == value)
                {
                    return;
                }
                _smsemail = value;
            }
        }

        /// <summary>
        /// Runs the acceptance checks for an incoming trade in a fixed order and throws to reject
        /// it. The order is: record the segment's last trade time, check licence validity, check
        /// the client, apply the CTCLID and user-id ignore rules, then claim the dedup key. Because
        /// the time is recorded first, even a rejected trade updates LastTradeTime. The indexer on
        /// cSegmentInfo throws if the segment has no entry.
        /// </summary>
        public void UpdateTrade()
        {
            Variables.cSegmentInfo[Segment].LastTradeTime = TradeTime;
            // A trade dated after Variables.Validity shows a message and requests shutdown.
            // Application.Exit returns to its caller, so the checks below still run for this
            // trade.
            if (TradeDate > Variables.Validity)
            {
                MessageBox.Show("Validity Expired please Contact to Vendor");
                Application.Exit();
            }
            // validClient sets validTrade; with the ValidClientcode switch on, a trade that fails
            // that lookup is rejected here, before the dedup key is claimed.
            if (Variables.ValidClientcode == "Y")
            {
                validClient();
                if (!validTrade)
                {
                    throw new Exception("Not Valid CLIENT");
                }
            }
            // The CTCLID filter applies only when the effective CTCLID is exactly 12 characters; a
            // trade with a shorter CTCLID skips it entirely.
            if ((Variables.IgnoreCtclid == "Y") && (CTCLID12.Length == 12))
            {
                IgnoreCtclid();
                // A matching ignore rule rejects the trade only when the segment's validClient
                // count is above zero; with a count of zero the trade passes even though
                // validTrade1 is false.
                if ((Variables.IgnoreCtclid == "Y") && (!validTrade1) && Variables.cSegmentInfo[Segment].validClient > 0)
                {
                    LogWriter.WriteLog(Variables.IgnoreCtclid + " " + validTrade1 + " " + Variables.cSegmentInfo[Segment].validClient);
                    throw new Exception("Not Valid Ctclid");
                }
            }
            // The user-id filter runs after the CTCLID filter and overwrites validTrade1, so its
            // result is the one that decides here.
            if ((Variables.para["IGNOREUSERID"] == "Y") && (UserID != null))
            {
                Ignoreuserid();
                if (!validTrade1)
                {
                    throw new Exception("Not Valid Userid");
                }
            }
            // The dictionary is created lazily, then the trade's key is claimed; a key already
            // present marks a duplicate.
            lock (Updatelock)
            {
                if (Variables.cTradeBase == null)
                {
                    Variables.cTradeBase = new ConcurrentDictionary<string, string>();
                }
                // The key is segment, order number, trade number and symbol, trimmed and joined;
                // the exception text repeats them with "#" separators so the parts can be read
                // apart in the log.
                if (!Variables.cTradeBase.TryAdd(Segment.Trim() + OrderNo.Trim() + TradeNo.Trim() + Symbol.Trim(), Segment.Trim() + OrderNo.Trim() + TradeNo.Trim() + Symbol.Trim()))
                {
                    // Before rejecting the duplicate, ChangeTrade copies this trade's settler id,
                    // status and client code onto the copies already stored, so a resent trade
                    // still updates those fields.
                    ChangeTrade();
                    throw new Exception("Duplicate Trade Exception Found " + Segment.Trim() + "#" + OrderNo.Trim() + "#" + TradeNo.Trim() + "#" + Symbol.Trim());

                }
                // This check runs after the key has been claimed, so a trade rejected here still
                // blocks a later trade with the same key.
                if (Variables.ValidClientcode == "Y")
                {
                    if (!validTrade && Variables.cSegmentInfo[Segment].validClient > 0)
                    {
                        throw new Exception("Not Valid Trade");
                    }
                }
            }
        }
        /// <summary>
        /// Pushes changed fields from a duplicate onto the stored trades with the same trade
        /// number, order number and symbol in the collection for this trade's segment. Settlerid
        /// and TradeStatus are always copied, and a different client code is applied through
        /// ModiFyTrade. A segment that none of the branches below name changes nothing.
        /// </summary>
        private void ChangeTrade()
        {
            try
            {
                // With cross margin on, or the SETLERID parameter set to "N", duplicates leave
                // stored trades untouched.
                if (Variables.crossmargin == "Y" || Variables.para["SETLERID"] == "N")
                {
                    return;
                }
                if (Segment == "BSECD")
                {
                    // ToList materializes the matches before the loop modifies them, so the
                    // changes cannot disturb the enumeration of the shared collection.
                    foreach (var trade in Variables.cBSECDTrade.Where(x => x.TradeNo.Trim() == TradeNo.Trim() && x.OrderNo.Trim() == OrderNo && x.Symbol.Trim() == Symbol).ToList())
                    {
                        trade.Settlerid = Settlerid;
                        trade.TradeStatus = TradeStatus;
                        if (trade.OrgClientCode != OrgClientCode)
                        {
                            trade.ModiFyTrade(OrgClientCode);
                        }
                    }
                }
                if (Segment == "NSECD")
                {
                    foreach (var trade in Variables.cNSECDTrade.Where(x => x.TradeNo.Trim() == TradeNo.Trim() && x.OrderNo.Trim() == OrderNo && x.Symbol.Trim() == Symbol).ToList())
                    {
                        trade.Settlerid = Settlerid;
                        trade.TradeStatus = TradeStatus;
                        if (trade.OrgClientCode != OrgClientCode)
                        {
                            trade.ModiFyTrade(OrgClientCode);
                        }
                    }
                }
                if (Segment == "MCXCD")
                {
                    foreach (var trade in Variables.cMCXCDTrade.Where(x => x.TradeNo.Trim() == TradeNo.Trim() && x.OrderNo.Trim() == OrderNo && x.Symbol.Trim() == Symbol).ToList())
                    {
                        trade.Settlerid = Settlerid;
                        trade.TradeStatus = TradeStatus;
                        if (trade.OrgClientCode != OrgClientCode)
                        {
                            trade.ModiFyTrade(OrgClientCode);
                        }
                    }
                }
                if (Segment == "NSEEQ")
                {
                    foreach (var trade in Variables.cNSEEQTrade.Where(x => x.TradeNo.Trim() == TradeNo.Trim() && x.OrderNo.Trim() == OrderNo && x.Symbol.Trim() == Symbol).ToList())
                    {
                        trade.Settlerid = Settlerid;
                        trade.TradeStatus = TradeStatus;
                        if (trade.OrgClientCode != OrgClientCode)
                        {
                            trade.ModiFyTrade(OrgClientCode);
                        }
                    }
                }
                if (Segment == "BSEEQ")
                {
                    foreach (var trade in Variables.cBSEEQTrade.Where(x => x.TradeNo.Trim() == TradeNo.Trim() && x.OrderNo.Trim() == OrderNo && x.Symbol.Trim() == Symbol).ToList())
                    {
                        trade.Settlerid = Settlerid;
                        trade.TradeStatus = TradeStatus;
                        if (trade.OrgClientCode != OrgClientCode)
                        {
                            // BSEEQ trades take the new client code by direct assignment, whereas
                            // the other segments call ModiFyTrade.
                            trade.OrgClientCode = OrgClientCode;
                        }
                    }
                }
                if (Segment == "MCXEQ")
                {
                    foreach (var trade in Variables.cMCXEQTrade.Where(x => x.TradeNo.Trim() == TradeNo.Trim() && x.OrderNo.Trim() == OrderNo && x.Symbol.Trim() == Symbol).ToList())
                    {
                        trade.Settlerid = Settlerid;
                        trade.TradeStatus = TradeStatus;
                        if (trade.OrgClientCode != OrgClientCode)
                        {
                            trade.ModiFyTrade(OrgClientCode);
                        }
                    }
                }
                if (Segment == "NSEFO")
                {
                    foreach (var trade in Variables.cNSEFOTrade.Where(x => x.TradeNo.Trim() == TradeNo.Trim() && x.OrderNo.Trim() == OrderNo && x.Symbol.Trim() == Symbol).ToList())
                    {
                        trade.Settlerid = Settlerid;
                        trade.TradeStatus = TradeStatus;
                        if (trade.OrgClientCode != OrgClientCode)
                        {
                            trade.ModiFyTrade(OrgClientCode);
                        }
                    }
                }
                if (Segment == "BSEFO")
                {
                    foreach (var trade in Variables.cBSEFOTrade.Where(x => x.TradeNo.Trim() == TradeNo.Trim() && x.OrderNo.Trim() == OrderNo && x.Symbol.Trim() == Symbol).ToList())
                    {
                        trade.Settlerid = Settlerid;
                        trade.TradeStatus = TradeStatus;
                        if (trade.OrgClientCode != OrgClientCode)
                        {
                            trade.ModiFyTrade(OrgClientCode);
                        }
                    }
                }
                if (Segment == "MCXFO")
                {
                    foreach (var trade in Variables.cMCXFOTrade.Where(x => x.TradeNo.Trim() == TradeNo.Trim() && x.OrderNo.Trim() == OrderNo && x.Symbol.Trim() == Symbol).ToList())
                    {
                        trade.Settlerid = Settlerid;
                        trade.TradeStatus = TradeStatus;
                        if (trade.OrgClientCode != OrgClientCode)
                        {
                            trade.ModiFyTrade(OrgClientCode);
                        }
                    }
                }
                if (Segment == "MCX")
                {
                    foreach (var trade in Variables.cMCXTrade.Where(x => x.TradeNo.Trim() == TradeNo.Trim() && x.OrderNo.Trim() == OrderNo && x.Symbol.Trim() == Symbol).ToList())
                    {
                        trade.Settlerid = Settlerid;
                        trade.TradeStatus = TradeStatus;
                        if (trade.OrgClientCode != OrgClientCode)
                        {
                            trade.ModiFyTrade(OrgClientCode);
                        }
                    }
                }
                if (Segment == "NCDEX")
                {
                    foreach (var trade in Variables.cNCDEXTrade.Where(x => x.TradeNo.Trim() == TradeNo.Trim() && x.OrderNo.Trim() == OrderNo && x.Symbol.Trim() == Symbol).ToList())
                    {
                        trade.Settlerid = Settlerid;
                        trade.TradeStatus = TradeStatus;
                        if (trade.OrgClientCode != OrgClientCode)
                        {
                            trade.ModiFyTrade(OrgClientCode);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Errors are logged and swallowed, so UpdateTrade still goes on to throw its
                // duplicate exception.
                LogWriter.Log(Ex);
            }
        }
        /// <summary>
        /// Chooses ClientCode through a cascade in which the first rule that yields a non-empty
        /// code wins and returns. The order is: custom mapping, TM self-clearing, team user id,
        /// then cTradeParam record types T, F, P, B and Z, and finally the client masters. Pro
        /// decides which column is used: "2" prefers ProClient and falls back to Clientid, while
        /// other values read only Clientid. Only the early mapping branches and the master fallback
        /// call AddClient, so a code taken from cTradeParam leaves clnt unset.
        /// </summary>
        public void UpdateClientCodeinTrade()
        {
            try
            {
                // Trades with user id "POS" keep whatever ClientCode they already carry.
                if (UserID == "POS")
                {
                    return;
                }
                // With the CM parameter on, an MCX trade whose Pro is "3" takes the client code
                // mapped under segment plus exchange client code, for example "MCX" + "AB12".
                if ((Variables.para["CM"] == "Y") && (Pro == "3") && Segment == "MCX" && Variables.CustMaping.ContainsKey(Segment + OrgClientCode))
                {
                    ClientCode = Variables.CustMaping[Segment + OrgClientCode].ClientCode;
                    AddClient();
                    return;
                }
                // Under CM, a trade whose TM code equals its settler id, and is not "NIL", keeps
                // the exchange client code as its internal code.
                if ((Variables.para["CM"] == "Y") && (TmCode != null) && (TmCode.ToUpper() != "NIL") && (TmCode == Settlerid))
                {
                    ClientCode = OrgClientCode;
                    AddClient();
                    return;
                }
                // With team user ids on, an NSE segment trade uses a T record whose CTCLID equals
                // this trade's UserID. Here ProClient is tried before Clientid whatever the value
                // of Pro.
                if (Variables.para["TEAMUSERID"] == "Y")
                {
                    if (Segment.Contains("NSE"))
                    {
                        foreach (TradeParameters param in Variables.cTradeParam.Where(rec => rec.RecordType == "T" && UserID == rec.CTCLID && rec.Segment == Segment))
                        {
                            if (param.ProClient.Length > 0)
                            {
                                ClientCode = param.ProClient;
                                return;
                            }
                            if (param.Clientid.Length > 0)
                            {
                                ClientCode = param.Clientid;
                                return;
                            }
                        }
                    }
                }
                // T records with empty UserID and prefix whose CTCLID is exactly 12 characters
                // (the length test reads greater than 11 and at most 12) are matched on the first
                // 12 characters of this trade's CTCLID. The length tests come before Substring,
                // and && short-circuits, so Substring never runs on a string that is too short.
                foreach (TradeParameters param in Variables.cTradeParam.Where(rec => (rec.RecordType == "T" && rec.UserID == "" && rec.Prifix == "" && rec.CTCLID.Length > 11 && rec.CTCLID.Length <= 12 && CTCLID.Length >= 12 && rec.CTCLID.Substring(0, 12) == CTCLID.Substring(0, 12) && rec.Segment == Segment)))
                {
                    // Pro "2" tries ProClient then Clientid; if both are empty the loop moves to
                    // the next record instead of returning.
                    if (Pro == "2")
                    {
                        if (param.ProClient.Length > 0)
                        {
                            ClientCode = param.ProClient;
                            return;
                        }
                        if (param.Clientid.Length > 0)
                        {
                            ClientCode = param.Clientid;
                            return;
                        }
                    }
                    else
                    {
                        if (param.Clientid.Length > 0)
                        {
                            ClientCode = param.Clientid;
                            return;
                        }
                    }
                }

                // Same as the previous T rule but requires the whole CTCLID to match exactly; the
                // prefix rule above runs first and so takes precedence.
                foreach (TradeParameters param in Variables.cTradeParam.Where(rec => (rec.RecordType == "T" && rec.UserID == "" && rec.Prifix == "" && rec.CTCLID.Length > 0 && rec.CTCLID == CTCLID && rec.Segment == Segment)))
                {
                    if (Pro == "2")
                    {
                        if (param.ProClient.Length > 0)
                        {
                            ClientCode = param.ProClient;
                            return;
                        }
                        if (param.Clientid.Length > 0)
                        {
                            ClientCode = param.Clientid;
                            return;
                        }
                    }
                    else
                    {
                        if (param.Clientid.Length > 0)
                        {
                            ClientCode = param.Clientid;
                            return;
                        }
                    }
                }
                // F records tie a user id and an upper-cased client prefix to an exact CTCLID; all
                // three must match, along with the segment.
                foreach (TradeParameters param in Variables.cTradeParam.Where(rec => (rec.RecordType == "F" && rec.UserID == UserID && rec.Prifix == OrgClientCode.ToUpper() && rec.CTCLID.Length > 0 && rec.CTCLID == CTCLID && rec.Segment == Segment)))
                {
                    if (Pro == "2")
                    {
                        if (param.ProClient.Length > 0)
                        {
                            ClientCode = param.ProClient;
                            return;
                        }
                        if (param.Clientid.Length > 0)
                        {
                            ClientCode = param.Clientid;
                            return;
                        }
                    }
                    else
                    {
                        if (param.Clientid.Length > 0)
                        {
                            ClientCode = param.Clientid;
                            return;
                        }
                    }
                }
                // F records with user id and prefix as above, matched on the first 12 characters
                // of the CTCLID instead of the whole value.
                foreach (TradeParameters param in Variables.cTradeParam.Where(rec => (rec.RecordType == "F" && rec.UserID == UserID && rec.Prifix == OrgClientCode.ToUpper() && rec.CTCLID.Length > 11 && rec.CTCLID.Length <= 12 && CTCLID.Length >= 12 && rec.CTCLID.Substring(0, 12) == CTCLID.Substring(0, 12) && rec.Segment == Segment)))
                {
                    if (Pro == "2")
                    {
                        if (param.ProClient.Length > 0)
                        {
                            ClientCode = param.ProClient;
                            return;
                        }
                        if (param.Clientid.Length > 0)
                        {
                            ClientCode = param.Clientid;
                            return;
                        }
                    }
                    else
                    {
                        if (param.Clientid.Length > 0)
                        {
                            ClientCode = param.Clientid;
                            return;
                        }
                    }
                }
                // F records with an empty prefix match on user id and exact CTCLID only, whatever
                // the client code.
                foreach (TradeParameters param in Variables.cTradeParam.Where(rec => (rec.RecordType == "F" && rec.UserID == UserID && rec.Prifix.Length == 0 && rec.CTCLID == CTCLID && rec.Segment == Segment)))
                {
                    if (Pro == "2")
                    {
                        if (param.ProClient.Length > 0)
                        {
                            ClientCode = param.ProClient;
                            return;
                        }
                        if (param.Clientid.Length > 0)
                        {
                            ClientCode = param.Clientid;
                            return;
                        }
                    }
                    else
                    {
                        if (param.Clientid.Length > 0)
                        {
                            ClientCode = param.Clientid;
                            return;
                        }
                    }

                }
                // F records with an empty prefix, matched on user id and the 12-character CTCLID
                // prefix.
                foreach (TradeParameters param in Variables.cTradeParam.Where(rec => (rec.RecordType == "F" && rec.UserID == UserID && rec.Prifix.Length == 0 && rec.CTCLID.Length > 11 && CTCLID.Length >= 12 && rec.CTCLID.Length <= 12 && rec.CTCLID.Substring(0, 12) == CTCLID.Substring(0, 12) && rec.Segment == Segment)))
                {
                    if (Pro == "2")
                    {
                        if (param.ProClient.Length > 0)
                        {
                            ClientCode = param.ProClient;
                            return;
                        }
                        if (param.Clientid.Length > 0)
                        {
                            ClientCode = param.Clientid;
                            return;
                        }
                    }
                    else
                    {
                        if (param.Clientid.Length > 0)
                        {
                            ClientCode = param.Clientid;
                            return;
                        }
                    }
                }
                // F records with an empty CTCLID match on user id and client prefix alone, so they
                // apply from any terminal.
                foreach (TradeParameters param in Variables.cTradeParam.Where(rec => rec.RecordType == "F" && rec.UserID == UserID && rec.Prifix == OrgClientCode.ToUpper() && rec.CTCLID.Length == 0 && rec.Segment == Segment))
                {
                    if (Pro == "2")
                    {
                        if (param.ProClient.Length > 0)
                        {
                            ClientCode = param.ProClient;
                            return;
                        }
                        if (param.Clientid.Length > 0)
                        {
                            ClientCode = param.Clientid;
                            return;
                        }
                    }
                    else
                    {
                        if (param.Clientid.Length > 0)
                        {
                            ClientCode = param.Clientid;
                            return;
                        }
                    }
                }

                // P records use their UserID as a leading part of the upper-cased client code:
                // UserID "AB" matches client "ab123" because "AB123" starts with "AB". The length
                // filter keeps Substring in range, and a P record with an empty UserID matches
                // every code. The Clientid found is upper-cased.
                foreach (var paRecords in Variables.cTradeParam.Where(rec => rec.RecordType == "P" && rec.UserID.Length <= OrgClientCode.Length && rec.Segment == Segment).Select(rec => new { rec.Clientid, rec.UserID }).Where(rec1 => rec1.UserID == OrgClientCode.ToUpper().Substring(0, rec1.UserID.Length)))
                {
                    if (paRecords.Clientid.Length > 0)
                    {
                        ClientCode = paRecords.Clientid.ToUpper();
                        return;
                    }
                }
                // B records map a user id to Clientid for Pro "1"; the following loop maps it to
                // ProClient for Pro "2".
                foreach (TradeParameters param in Variables.cTradeParam.Where(rec => rec.RecordType == "B" && UserID == rec.UserID && Pro == "1" && rec.Segment == Segment))
                {
                    if (param.Clientid.Length > 0)
                    {
                        ClientCode = param.Clientid;
                        return;
                    }
                }
                foreach (TradeParameters param in Variables.cTradeParam.Where(rec => rec.RecordType == "B" && UserID == rec.UserID && Pro == "2" && rec.Segment == Segment))
                {
                    if (param.ProClient.Length > 0)
                    {
                        ClientCode = param.ProClient;
                        return;
                    }
                }
                // Z records repeat the B rule for Pro "1" and "2"; they are reached only when no B
                // record produced a code.
                foreach (TradeParameters param in Variables.cTradeParam.Where(rec => rec.RecordType == "Z" && UserID == rec.UserID && Pro == "1" && rec.Segment == Segment))
                {
                    if (param.Clientid.Length > 0)
                    {
                        ClientCode = param.Clientid;
                        return;
                    }
                }
                foreach (TradeParameters param in Variables.cTradeParam.Where(rec => rec.RecordType == "Z" && UserID == rec.UserID && Pro == "2" && rec.Segment == Segment))
                {
                    if (param.ProClient.Length > 0)
                    {
                        ClientCode = param.ProClient;
                        return;
                    }
                }
                // Master fallback. Found in the trading master, Pro "1" takes the client's own
                // code and any other Pro takes the segment's pro code; not found, Pro "2" still
                // takes the pro code; otherwise the client master is tried by the same key.
                if (Variables.cTradingClientMaster.TryGetValue(OrgClientCode.Trim(), out clnt))
                {
                    if (Pro == "1")
                    {
                        ClientCode = clnt.ClientCode;
                    }
                    else
                    {
                        ClientCode = Variables.cSegmentInfo[Segment].procode;
                    }
                }
                else if (Pro == "2")
                {
                    ClientCode = Variables.cSegmentInfo[Segment].procode;
                }
                else if (Variables.cClientMaster.TryGetValue(OrgClientCode.Trim(), out clnt))
                {
                    ClientCode = clnt.ClientCode;
                }
                else
                {
                    // An unknown client gets a placeholder code such as "*NEWAB12", which
                    // AddClient below registers as a new client record.
                    ClientCode = "*NEW" + OrgClientCode;
                }
                // Reached only through the master fallback; it fills clnt from the client master,
                // creating a record when the code is new.
                AddClient();
            }
            catch (Exception ex)
            {
                // A failure anywhere in the cascade is logged with this trade and leaves
                // ClientCode at whatever was last assigned.
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Sets validTrade from three tiers of cTradeParam, in order: A records naming this UserID,
        /// V records whose UserID is a prefix of the client code, and C records naming the whole
        /// client code. The first tier with a match sets true and returns. A tier with no records
        /// sets false; a tier whose records exist but do not match leaves the flag as it was.
        /// </summary>
        public void validClient()
        {

            // Count and foreach each run this deferred query again over cTradeParam.
            IEnumerable<TradeParameters> validUsers = Variables.cTradeParam.Where(rec => rec.RecordType == "A" && rec.UserID == UserID && rec.Segment == Segment);
            if (validUsers.Count() == 0)
            {
                validTrade = false;
            }
            foreach (TradeParameters param in validUsers)
            {
                if (param.UserID.Length > 0)
                {
                    validTrade = true;
                    return;
                }
            }
            // The length filter keeps Substring in range for V records longer than the client
            // code.
            IEnumerable<TradeParameters> validClients = Variables.cTradeParam.Where(rec => rec.RecordType == "V" && rec.UserID.Length <= OrgClientCode.Length && rec.Segment == Segment);
            if (validClients.Count() == 0)
            {
                validTrade = false;
            }
            foreach (TradeParameters param in validClients)
            {
                // An empty UserID is skipped, so a blank V record does not validate every client.
                if ((param.UserID.Length > 0) && (OrgClientCode.Substring(0, param.UserID.Length) == param.UserID))
                {
                    validTrade = true;
                    return;
                }
            }

            // C records need the whole upper-cased client code to equal their UserID.
            IEnumerable<TradeParameters> validClients1 = Variables.cTradeParam.Where(rec => rec.RecordType == "C" && rec.UserID == OrgClientCode && rec.Segment == Segment);
            if (validClients1.Count() == 0)
            {
                validTrade = false;
            }
            foreach (TradeParameters param in validClients1)
            {
                if (param.UserID.Length > 0)
                {
                    validTrade = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Sets validTrade1 false when an X record for this segment and user has a CTCLID whose
        /// first 12 characters equal CTCLID12, and true when no such record exists. Records of at
        /// least 12 characters are compared by prefix, so a stored value longer than 12 still
        /// matches.
        /// </summary>
        public void IgnoreCtclid()
        {
            List<TradeParameters> ignore = Variables.cTradeParam.Where(x => x.RecordType == "X" && x.CTCLID.Length > 11 && x.CTCLID.Substring(0, 12) == CTCLID12 && x.Segment == Segment && x.UserID == UserID).ToList();
            // No matching ignore rule means the trade is accepted; ToList never returns null, so
            // the count test is the one that applies.
            if (ignore == null || ignore.Count() == 0)
            {
                validTrade1 = true;
                return;
            }
            // Only records with both CTCLID and UserID non-empty reject; if every match has an
            // empty field, validTrade1 is left as it was.
            foreach (var i in ignore)
            {
                if (i.CTCLID.Length > 0 && i.UserID.Length>0)
                {
                    validTrade1 = false;
                    return;
                }

            }
        }

        /// <summary>
        /// Like IgnoreCtclid but keyed on user id alone: any X record for this segment and user
        /// with a non-empty UserID sets validTrade1 false, and no matching record sets it true.
        /// </summary>
        public void Ignoreuserid()
        {
            // Distinct uses the default equality of TradeParameters.
            List<TradeParameters> ignore = Variables.cTradeParam.Where(x => x.RecordType == "X"  && x.Segment == Segment && x.UserID == UserID).Distinct().ToList();
            if (ignore == null || ignore.Count() == 0)
            {
                validTrade1 = true;
                return;
            }
            foreach (var i in ignore)
            {
                if (i.UserID.Length > 0)
                {
                    validTrade1 = false;
                    return;
                }

            }
        }

        /// <summary>
        /// Makes sure ClientCode has a record in the client master and leaves it in clnt. An
        /// unknown code gets a placeholder that is registered under both its client code and its
        /// trading code. Nothing happens while cClientMaster is null.
        /// </summary>
        protected void AddClient()
        {
            lock (clientlock)
            {
                try
                {
                    if (Variables.cClientMaster != null)
                    {
                        // A missing code falls back to "*NEW" plus the user id, so the lookup
                        // below never uses a null key.
                        if (ClientCode == null)
                        {
                            ClientCode = "*NEW" + UserID;
                        }
                        // TryGetValue fills clnt when the code exists; otherwise clnt is replaced
                        // below with a new record.
                        if (!Variables.cClientMaster.TryGetValue(ClientCode, out clnt))
                        {
                            clnt = new ClientDetail();
                            clnt.ClientCode = ClientCode;
                            clnt.ClientName = ClientCode;
                            // Same self-clearing TM test as in UpdateClientCodeinTrade: such
                            // clients get the TM code as their branch, and all others go to "HO".
                            if ((Variables.para["CM"] == "Y") && (TmCode != null) && (TmCode.ToUpper() != "NIL") && (TmCode == Settlerid))
                            {
                                clnt.BranchCode = TmCode;
                            }
                            else
                            {
                                clnt.BranchCode = "HO";
                            }
                            clnt.GroupClient = "NOGROUP";
                            clnt.Region = "NOREGION";
                            clnt.RMCode = "NORM";
                            clnt.SubBranchCode = "NOSUB";
                            clnt.TradingCode = OrgClientCode;
                            clnt.Mobile = "";
                            clnt.EmailID = "";
                            clnt.PhoneNumber = "";
                            // Both TryAdd calls leave an existing entry in place, so the trading
                            // master keeps any record already stored under this OrgClientCode.
                            Variables.cClientMaster.TryAdd(clnt.ClientCode, clnt);
                            Variables.cTradingClientMaster.TryAdd(clnt.TradingCode, clnt);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(this, ex);
                }
            }
        }


       /// <summary>
       /// Records the incoming segment in Exchange, then reassigns the equity, F&amp;O and currency
       /// segments to the exchange named by the configured clearing corporation in Variables.clg
       /// (keys "CAP", "FO", "CD"; values "NSCCL", "ICCL", "MSEI"). Where the venue changes, it
       /// maps symbols and the member's own client code onto the target exchange's conventions.
       /// Commodity segments are left alone, and a segment whose key is missing from clg keeps its
       /// value.
       /// </summary>
       public void GetSegment()
        {
            // Exchange keeps the segment as received; the branches below compare against Exchange
            // to learn the source venue after _sSegment has been overwritten.
            Exchange = _sSegment;
            if (_sSegment == "MCX" || _sSegment == "NCDEX" || _sSegment == "NSECOM" || _sSegment == "BSECOM")
            {
                return;
            }
            if (Variables.clg != null)
            {
                if (_sSegment == "MCXEQ" || _sSegment == "BSEEQ" || _sSegment == "NSEEQ")
                {
                    if (Variables.clg.ContainsKey("CAP"))
                    {
                        // NSCCL clearing puts the trade under NSEEQ. For a BSE trade, OtherSymbol
                        // is read as a BSE scrip token, resolved to an ISIN and replaced by the
                        // NSE symbol for that ISIN, while Symbol is not changed.
                        if (Variables.clg.ContainsKey("CAP") && Variables.clg["CAP"] == "NSCCL")
                        {
                            _sSegment = "NSEEQ";
                            try
                            {
                                // Convert.ToInt32 throws on a non-numeric OtherSymbol; the catch
                                // logs it and the segment stays NSEEQ with the symbols unchanged.
                                if (Exchange == "BSEEQ" && Variables.cBSEEQRateToken != null && Variables.cBSEEQRateToken.ContainsKey(Convert.ToInt32(OtherSymbol)))
                                {
                                    if (Variables.cNSEEQRateIsin.ContainsKey(Variables.cBSEEQRateToken[Convert.ToInt32(OtherSymbol)].ISINCode))
                                    {
                                        OtherSymbol = Variables.cNSEEQRateIsin[Variables.cBSEEQRateToken[Convert.ToInt32(OtherSymbol)].ISINCode].Symbol;
                                    }
                                }
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog("Symbol map-  - nse " + Ex);
                            }
                            if (Variables.cSegmentInfo.ContainsKey("NSEEQ"))
                            {
                                // The member's own account has different codes on each exchange:
                                // "OWN" on BSE and Memberid on NSE and MCX. Own-account trades are
                                // therefore rewritten to the NSE member id so they group with
                                // NSE's own trades.
                                if (Exchange == "BSEEQ" && OrgClientCode == "OWN")
                                {
                                    _sOrgClientCode = Variables.cSegmentInfo["NSEEQ"].Memberid;
                                }
                                if (Exchange == "MCXEQ" && OrgClientCode == Variables.cSegmentInfo["MCXEQ"].Memberid)
                                {
                                    _sOrgClientCode = Variables.cSegmentInfo["NSEEQ"].Memberid;
                                }
                            }
                        }
                        else if (Variables.clg.ContainsKey("CAP") && Variables.clg["CAP"] == "ICCL")
                        {
                            // ICCL clearing moves equity trades to BSEEQ. For an NSE trade, Symbol
                            // plus Series (for example "ABC" + "EQ") resolves the ISIN, and
                            // OtherSymbol receives the BSE ISINName for it.
                            _sSegment = "BSEEQ";
                            try
                            {
                                if (Exchange == "NSEEQ")
                                {
                                    if (Variables.cNSEEQRateSymbol != null && Variables.cNSEEQRateSymbol.ContainsKey(Symbol + Series))
                                    {
                                        if (Variables.cBSEEQRateIsin.ContainsKey(Variables.cNSEEQRateSymbol[Symbol + Series].ISINCode))
                                        {
                                            OtherSymbol = Variables.cBSEEQRateIsin[Variables.cNSEEQRateSymbol[Symbol + Series].ISINCode].ISINName;
                                        }
                                    }
                                }
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog("Symbol map-  - nse " + Ex);
                            }
                            if (Variables.cSegmentInfo.ContainsKey("BSEEQ"))
                            {
                                // Own-account trades from NSE or MCX become "OWN", the code BSE
                                // uses for them.
                                if (Exchange == "NSEEQ" && OrgClientCode == Variables.cSegmentInfo["NSEEQ"].Memberid)
                                {
                                    _sOrgClientCode = "OWN";
                                }
                                if (Exchange == "MCXEQ" && OrgClientCode == Variables.cSegmentInfo["MCXEQ"].Memberid)
                                {
                                    _sOrgClientCode = "OWN";
                                }
                            }
                        }
                        else if (Variables.clg.ContainsKey("CAP") && Variables.clg["CAP"] == "MSEI")
                        {
                            // MSEI clearing moves equity trades to MCXEQ and rewrites NSE and BSE
                            // own-account codes to the MCX member id; no symbol mapping is done.
                            _sSegment = "MCXEQ";
                            if (Variables.cSegmentInfo.ContainsKey("MCXEQ"))
                            {
                                if (Exchange == "NSEEQ" && OrgClientCode == Variables.cSegmentInfo["NSEEQ"].Memberid)
                                {
                                    _sOrgClientCode = Variables.cSegmentInfo["MCXEQ"].Memberid;
                                }
                                if (Exchange == "BSEEQ" && OrgClientCode == Variables.cSegmentInfo["BSEEQ"].Memberid)
                                {
                                    _sOrgClientCode = Variables.cSegmentInfo["MCXEQ"].Memberid;
                                }
                            }
                        }
                    }
                }
                else if (_sSegment == "MCXFO" || _sSegment == "BSEFO" || _sSegment == "NSEFO")
                {

                    // F&O follows the same pattern under the "FO" key, except that here Symbol
                    // itself is replaced and the exchange's original symbol is kept in
                    // OtherSymbol.
                    if (Variables.clg.ContainsKey("FO"))
                    {
                        if (Variables.clg.ContainsKey("FO") && Variables.clg["FO"] == "NSCCL")
                        {
                            _sSegment = "NSEFO";
                            try
                            {
                                if (Exchange == "BSEFO" && Variables.cBSEFORateToken != null)
                                {
                                    string s = string.Empty;
                                    // The three index contracts are mapped by fixed names; for
                                    // example, a BSEFO trade on "BSX" cleared at NSCCL ends with
                                    // Segment "NSEFO", Symbol "SENSEX" and OtherSymbol "BSX".
                                    if (Symbol == "BSX")
                                    {
                                        s = "SENSEX";
                                    }
                                    else if (Symbol == "BKX")
                                    {
                                        s = "BANKEX";
                                    }
                                    else if (Symbol == "SX50")
                                    {
                                        s = "SENSEX50";
                                    }
                                    else
                                    {
                                        // First throws when no rate-token entry has this Symbol;
                                        // the catch logs it, and the segment is already NSEFO
                                        // while Symbol keeps its value.
                                        s = Variables.cBSEFORateToken.Values.First(x => x.Symbol == Symbol).NseSymbol;
                                    }
                                    // Only a non-empty mapped name replaces Symbol, so an empty
                                    // NSE name leaves the trade's symbols as they were.
                                    if (s != string.Empty)
                                    {
                                        OtherSymbol = Symbol;
                                        Symbol = s;
                                    }
                                }
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog("Symbol map-  - nse " + Ex);
                            }
                            if (Variables.cSegmentInfo.ContainsKey("NSEFO"))
                            {
                                if (Exchange == "BSEFO" && OrgClientCode == "OWN")
                                {
                                    _sOrgClientCode = Variables.cSegmentInfo["NSEFO"].Memberid;
                                }
                                if (Exchange == "MCXFO" && OrgClientCode == Variables.cSegmentInfo["MCXFO"].Memberid)
                                {
                                    _sOrgClientCode = Variables.cSegmentInfo["NSEFO"].Memberid;
                                }
                            }
                        }
                        else if (Variables.clg.ContainsKey("FO") && Variables.clg["FO"] == "ICCL")
                        {
                            _sSegment = "BSEFO";
                            try
                            {
                                if (Exchange == "NSEFO" && Variables.cNSEFORateToken != null)
                                {
                                    // The reverse lookup takes the BSE symbol from the first NSE
                                    // rate token with this Symbol; no index names are
                                    // special-cased here.
                                    var s = Variables.cNSEFORateToken.Values.First(x => x.Symbol == Symbol).BseSymbol;
                                    if (s != string.Empty)
                                    {
                                        OtherSymbol = Symbol;
                                        Symbol = s;
                                    }
                                }
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog("Symbol map bse-  - " + Ex);
                            }
                            if (Variables.cSegmentInfo.ContainsKey("BSEFO"))
                            {
                                if (Exchange == "NSEFO" && OrgClientCode == Variables.cSegmentInfo["NSEFO"].Memberid)
                                {
                                    _sOrgClientCode = "OWN";
                                }
                                if (Exchange == "MCXFO" && OrgClientCode == Variables.cSegmentInfo["MCXFO"].Memberid)
                                {
                                    _sOrgClientCode = "OWN";
                                }
                            }
                        }
                        else if (Variables.clg.ContainsKey("FO") && Variables.clg["FO"] == "MSEI")
                        {
                            _sSegment = "MCXFO";
                            if (Variables.cSegmentInfo.ContainsKey("MCXFO"))
                            {
                                if (Exchange == "NSEFO" && OrgClientCode == Variables.cSegmentInfo["NSEFO"].Memberid)
                                {
                                    _sOrgClientCode = Variables.cSegmentInfo["MCXFO"].Memberid;
                                }
                                if (Exchange == "BSEFO" && OrgClientCode == "OWN")
                                {
                                    _sOrgClientCode = Variables.cSegmentInfo["MCXFO"].Memberid;
                                }
                            }
                        }
                    }
                }
                else if (_sSegment == "MCXCD" || _sSegment == "BSECD" || _sSegment == "NSECD")
                {
                    // Currency trades under the "CD" key change only segment and own-account
                    // client code; their symbols are not mapped.
                    if (Variables.clg.ContainsKey("CD"))
                    {
                        if (Variables.clg.ContainsKey("CD") && Variables.clg["CD"] == "NSCCL")
                        {
                            _sSegment = "NSECD";
                            if (Variables.cSegmentInfo.ContainsKey("NSECD"))
                            {
                                if (_Exchange == "BSECD" && OrgClientCode == "OWN")
                                {
                                    _sOrgClientCode = Variables.cSegmentInfo["NSECD"].Memberid;
                                }
                                if (_Exchange == "MCXCD" && OrgClientCode == Variables.cSegmentInfo["MCXCD"].Memberid)
                                {
                                    _sOrgClientCode = Variables.cSegmentInfo["NSECD"].Memberid;
                                }
                            }
                        }
                        else if (Variables.clg.ContainsKey("CD") && Variables.clg["CD"] == "ICCL")
                        {
                            _sSegment = "BSECD";
                            if (Variables.cSegmentInfo.ContainsKey("BSECD"))
                            {
                                if (_Exchange == "NSECD" && OrgClientCode == Variables.cSegmentInfo["NSECD"].Memberid)
                                {
                                    _sOrgClientCode = "OWN";
                                }
                                if (_Exchange == "MCXCD" && OrgClientCode == Variables.cSegmentInfo["MCXCD"].Memberid)
                                {
                                    _sOrgClientCode = "OWN";
                                }
                            }
                        }
                        else if (Variables.clg.ContainsKey("CD") && Variables.clg["CD"] == "MSEI")
                        {
                            _sSegment = "MCXCD";
                            if (Variables.cSegmentInfo.ContainsKey("MCXCD"))
                            {
                                if (_Exchange == "NSECD" && OrgClientCode == Variables.cSegmentInfo["NSECD"].Memberid)
                                {
                                    _sOrgClientCode = Variables.cSegmentInfo["MCXCD"].Memberid;
                                }
                                if (_Exchange == "BSECD" && OrgClientCode == "OWN")
                                {
                                    _sOrgClientCode = Variables.cSegmentInfo["MCXCD"].Memberid;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the stored export line for NSEEQ, NSEFO and NSECD trades, using the
        /// comma-separated TradeExp. When Modify is set, the client column and the column before it
        /// are overwritten: columns 14 and 13 for NSEEQ, 17 and 16 for the other two. Those column
        /// numbers need at least 15 or 18 fields respectively.
        /// </summary>
        public string writeTrade()
        {
            string line = string.Empty;
            string[] tradeArr = null;
            // Switches on Exchange, the segment as received, so a trade remapped by GetSegment is
            // still written in its source exchange's layout.
            switch (_Exchange)
            {
                case "NSEEQ":
                    tradeArr = TradeExp.Split(',');
                    // Any non-null Modify, even an empty string, triggers the rewrite; the
                    // remaining fields are joined back unchanged.
                    if(Modify!=null)
                    {
                        tradeArr[14] =ClientCode;
                        tradeArr[13] = "1";
                    }
                    line = String.Join(",", tradeArr);
                    break;
                case "NSEFO":
                    tradeArr = TradeExp.Split(',');
                    if (Modify != null)
                    {
                        tradeArr[17] = ClientCode;
                        tradeArr[16] = "1";
                    }
                    line = String.Join(",", tradeArr);
                    break;
                case "NSECD":
                    tradeArr = TradeExp.Split(',');
                    if (Modify != null)
                    {
                        tradeArr[17] = ClientCode;
                        tradeArr[16] = "1";
                    }
                    line = String.Join(",", tradeArr);
                    break;
            }
            // Exchanges other than the three listed return an empty string.
            return line;
        }

    }
}
