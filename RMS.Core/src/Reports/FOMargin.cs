/*
 * FOMargin holds the margin figures for one client's derivatives net position in one symbol and
 * segment. The main constructor resolves the client from the shared client master, or builds a
 * placeholder record and adds it there. It keeps the position and subscribes to that position's
 * trade-add event. Each trade updates the segment and event arguments, then either passes the
 * event to processevent at once or only sets recalc. GetMarginParam picks the margin parameters
 * from the shared table, keyed by segment and then by symbol or symbol plus expiry. The getters
 * derive span and exposure margin and a segment group from the stored values.
 */
using RMS.Global;
using RMS.Logs;
using RMS.Masters;
using RMS.Masters.RPF;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace RMS.Reports
{
    [Serializable()]
    public partial class FOMargin
    {
        /// <summary>
        /// Client record behind RmCode, GroupCode, Region, Branch, ClientCode and Deposit. Only the
        /// main constructor sets it, so those getters need that constructor to have run.
        /// </summary>
        private RMS.Masters.ClientDetail _client;
        private string _sSymbol;
        private string _sSegment;
        /// <summary>
        /// Set to true when the trade handler takes its non-processing branch, and set back to
        /// false after processevent runs. It is also false once the constructor has finished.
        /// </summary>
        public bool recalc = false;
        private FONETPosition _netpos;
        private decimal _nExposureMargin;
        private decimal _nSpanMargin;
        private decimal _nSpreadMargin;
        private decimal _nsSpreadMargin;
        private decimal _nNonSpreadMargin;
        private decimal _nOptionMargin;
        private decimal _nIntraMargin;
        private decimal _nScan;
        private decimal _nNOV;
        private double _nFoDeliveryMargin;
        private Dictionary<string, MarginParameters> _cMarginTable;
        private MarginParameters _cMarginParam;
        private MarginParameters _oMarginParam;
        private SegmentInfo _cSegInfo;
        private bool bIsOptionBuyOnly;
        /// <summary>
        /// Starts at -1 and keeps that value until RecordIndex is assigned.
        /// </summary>
        private int _nRecordIndex = -1;
        private bool _bIsNewRecord = false;
        private decimal _nAddLongMargin;
        private decimal _nAddShortMargin;
        private decimal _nSplLongMargin;
        private decimal _nSplShortMargin;
        private decimal _nTenderMargin;
        private decimal _nDeliveryMargin;
        private decimal _nAdd_pre_ExpiryMargin = 0;
        private decimal _Elm_short;
        private decimal _Elm_long;
        private string _TmCode;
        private decimal _TimeRisk;
        private decimal _PairedLoss;
        private decimal _FuturePriceRisk;
        private decimal _Som;
        private decimal _nspancalc;

        private decimal _nspancalcexp;

        private decimal _PMargin;
        public double _ConFactor;
        /// <summary>
        /// EXPOS and EXPEAK positions get a bare ClientDetail that holds only the position's client
        /// code and is not stored in the master. Any other type first takes symbol and segment from
        /// netpos, then switches to the Symbol and Segment arguments only when the client is found
        /// in the master.
        /// </summary>
        public FOMargin(string client,string Symbol,string Segment,bool IsNewRec,ref FONETPosition netpos) 
        {
            try
            {
                // A null netpos throws here. The outer catch logs it and skips the subscription
                // below.
                if (netpos.PositionType == "EXPOS")
                {                                                                                      
                    _sSymbol = netpos.Symbol;
                    _sSegment = netpos.Segment;
                    _netpos = netpos;
                    _ConFactor = netpos.ConverRate;
                    _bIsNewRecord = IsNewRec;
                    _client = new ClientDetail();
                    _client.ClientCode = netpos.Client;
                    
                }
                else if (netpos.PositionType == "EXPEAK")
                {
                    _sSymbol = netpos.Symbol;
                    _sSegment = netpos.Segment;
                    _netpos = netpos;
                    _ConFactor = netpos.ConverRate;
                    _bIsNewRecord = IsNewRec;
                    _client = new ClientDetail();
                    _client.ClientCode = netpos.Client;
                    
                }
                else
                {                    
                    try
                    {
                        _ConFactor = netpos.ConverRate;
                        _sSymbol = netpos.Symbol;
                        _sSegment = netpos.Segment;
                        _netpos = netpos;
                        
                        // A found ClientDetail is the shared master instance, so filling in its
                        // missing RMCode or GroupClient changes that entry for every reader.
                        if (Variables.cClientMaster.TryGetValue(client, out _client))
                        {                           
                            _sSymbol = Symbol;
                            _sSegment = Segment;
                            if (_client.RMCode == null)
                            {
                                _client.RMCode = "NORMCODE";
                            }
                            if (_client.GroupClient == null)
                            {
                                _client.GroupClient = "NOGROUP";
                            }
                            _netpos = netpos;
                            _bIsNewRecord = IsNewRec;

                        }
                        else
                        {
                            // In this branch IsNewRec is not stored, so IsNewRecord keeps its
                            // false default. Symbol and segment also keep the values taken from
                            // netpos.
                            _client = new ClientDetail();
                            _client.ClientCode = client;
                            if (Variables.para["CM"] == "Y")
                            {
                                // The branch code is the text before the first dash, for example
                                // "B01-C77" gives "B01". A code with no dash gets "HO".
                                if (_client.ClientCode.Contains('-'))
                                {
                                    _client.BranchCode = _client.ClientCode.Split('-')[0];
                                }
                                else
                                {
                                    _client.BranchCode = "HO";
                                }
                                _client.RMCode = "*NEWRM";
                                _client.ClientName = client;
                                _client.GroupClient = "*NEW";
                                _client.Region = "*NEWREGION";
                                _client.Deposit = 0;
                                _client.SubBranchCode = "*NEW SUB";
                                _client.Collateral = 0;
                            }                                                                         
                            else
                            {
                                _client.BranchCode = "*HO";
                                _client.RMCode = "*NEWRM";
                                _client.ClientName = "*NEW";
                                _client.GroupClient = "*NEW";
                                _client.Region = "*NEWREGION";
                                _client.Deposit = 0;
                                _client.SubBranchCode = "*NEW SUB";
                                _client.Collateral = 0;
                            }
                            // If the key already exists, TryAdd keeps the existing entry and
                            // returns false. This instance then keeps its own placeholder object.
                            Variables.cClientMaster.TryAdd(client, _client);                          
                        }                        
                    }                    
                    catch(Exception ex)
                    {
                        // An error here is logged, and execution continues to the subscription
                        // below.
                        LogWriter.WriteLog(this, ex);
                    }
                }
                if (netpos != null)
                {
                    // Each subscription adds a separate delegate, so subscribing the same position
                    // twice runs the handler twice for each trade.
                    netpos.TradeAddHandler += new FONETPosition.TradeAddEventHandler(netpos_TradeAddHandler);
                }     
                recalc = true;
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
            // Runs after both the normal path and the catch, so recalc always ends false after
            // construction.
            recalc = false;
        }
        public FOMargin()
        {

        }      
        /// <summary>
        /// Only attaches the trade handler. It does not store netpos and does not set the symbol,
        /// segment or client, so the client-based getters still need _client from the main
        /// constructor.
        /// </summary>
        public void BindPostionForMarginCalculation(ref FONETPosition netpos)
        {
            try
            {
                if (netpos != null)
                {
                    netpos.TradeAddHandler += new FONETPosition.TradeAddEventHandler(netpos_TradeAddHandler);
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Holds the arguments of the most recent trade event that reached the handler.
        /// </summary>
        public TradeAddEventArgs evrg { get; set; }        
        public double FoDeliveryMargin
        {
            get { return _nFoDeliveryMargin; }
            set { _nFoDeliveryMargin = value; }
        }
        public decimal TimeRisk
        {
            get { return _TimeRisk; }
            set { _TimeRisk = value; }
        }
        public decimal Som
        {
            get { return _Som; }
            set { _Som = value; }
        }
        public decimal PairedLoss
        {
            get { return _PairedLoss; }
            set { _PairedLoss = value; }
        }
        public decimal FuturePriceRisk
        {
            get { return _FuturePriceRisk; }
            set { _FuturePriceRisk = value; }
        }
        public decimal SpreadMargin
        {
            get { return _nSpreadMargin; }
            set { _nSpreadMargin = value; }
        }
        public decimal sSpreadMargin
        {
            get { return _nsSpreadMargin; }
            set { _nsSpreadMargin = value; }
        }
        /// <summary>
        /// Raised only through OnMarginChange.
        /// </summary>
        public event FOMargin.MarginChangeEventHandler MarginChangeHandler;
        public decimal nAdd_pre_ExpiryMargin
        {
            get
            {
                return this._nAdd_pre_ExpiryMargin;
            }
            set
            {
                if (this._nAdd_pre_ExpiryMargin == value)
                    return;
                this._nAdd_pre_ExpiryMargin = value;
            }
        }
        public string TmCode
        {
            get
            {

                // A null or empty code reads as "NOTM", so callers never see an empty value. The
                // setter skips the assignment when the value is unchanged.
                if (_TmCode == null || _TmCode == string.Empty)
                {
                    return "NOTM";
                }
                else
                {
                    return _TmCode;
                }
            }
            set
            {
                if (this._TmCode == value)
                    return;
                this._TmCode = value;
            }
        }
        public string RmCode{get{return _client.RMCode;}}
        public string GroupCode{get{return _client.GroupClient;}}
        public string Region{get{return _client.Region;}}
        public string Branch{get{return _client.BranchCode;}}          
        public string ClientCode { get { return _client.ClientCode; } }
        public double Deposit { get { return _client.Deposit; } }
        public decimal IntraMargin
        {
            get { return _nIntraMargin; }
            set { _nIntraMargin = value; }
        }      
        public string Symbol
        {
            get { return _sSymbol; }
        }
        public string Segment 
        { 
            get 
            {                 
                return _sSegment;
            } 
        }
        /// <summary>
        /// Groups segments into broader classes. For example, "MCX" gives "COMM", "NSECD" gives
        /// "CURR" and "BSEFO" gives "EQFO". Any other segment, including null, is returned as it
        /// is.
        /// </summary>
        public string Segment1 {
            get {
                if (Segment == "NCDEX" || Segment == "MCX") {
                    return "COMM";
                }
                else if (Segment == "MCXCD" || Segment == "NSECD" || Segment == "BSECD") {
                    return "CURR";
                }
               
                else if (Segment == "NSEFO" || Segment == "BSEFO" || Segment == "MCXFO") {
                    return "EQFO";
                }
                else
                    return Segment;            
              
            } 
        }
        public decimal ExposureMargin
        {
            get
            {
                // For MCX, exposure margin is the sum of the short and long ELM fields. Every
                // other segment returns the stored exposure value.
                if (Segment == "MCX") { return _Elm_short + _Elm_long; }
                else
                {
                    return _nspancalcexp;
                }
            }            
        }
        public decimal SpanMargin
        {
            get {
                // Span margin is the stored span value minus the absolute intra margin, with a
                // floor of zero. For example, span 1000 with intra -200 gives 800. For DGCX, with
                // ConFactor 2, the result becomes 1600. Span 150 with intra 200 gives 0.
                if(this._nspancalc - Math.Abs(_nIntraMargin) > 0)
                {
                    if (Segment == "DGCX")
                    {
                        return (this._nspancalc - Math.Abs(_nIntraMargin)) * (decimal)ConFactor ;
                    }
                    else
                    {
                        return this._nspancalc - Math.Abs(_nIntraMargin);
                    }                    
                }
                return 0;
            }
               
        }
        public int RecordIndex
        {
            get
            {
                return _nRecordIndex;
            }
            set
            {
                this._nRecordIndex = value;
            }
        }
        public bool IsNewRecord
        {
            get
            {
                return _bIsNewRecord;
            }
            set
            {
                _bIsNewRecord = value;
            }
        }
        public decimal Scan { get { return this._nScan; } }
        public decimal AddLongMargin { get { return this._nAddLongMargin; } }
        public decimal AddShortMargin { get { return this._nAddShortMargin; } }
        public decimal SplLongMargin { get { return this._nSplLongMargin; } }
        public decimal SplShortMargin { get { return this._nSplShortMargin; } }
        public decimal TenderMargin { get { return this._nTenderMargin; } }
        public decimal DeliveryMargin { get { return this._nDeliveryMargin; } }
        public decimal NOV { get { return _nNOV; } }
        public double ConFactor
        {
            get
            {
                return this._ConFactor;
            }
            set
            {
                // Assigning the current value is ignored.
                if (this._ConFactor == value)
                    return;
                this._ConFactor = value;
            }
        }
        public virtual void OnMarginChange(MarginEventArgs e)
        {
            // Returns quietly when nothing is subscribed, so raising the event without listeners
            // does not throw.
            if (this.MarginChangeHandler == null)
                return;
            this.MarginChangeHandler((object)this, e);
        }
        /// <summary>
        /// Leaves _cMarginParam unchanged if the segment or symbol is null, or if the segment has
        /// no table. Any exception is logged and swallowed, so callers must allow _cMarginParam to
        /// stay null or stale.
        /// </summary>
        private void GetMarginParam()
        {
            try
            {
                if (_sSegment == null || _sSymbol == null)
                    return;
                if (!Variables.cMarginParam.TryGetValue(_sSegment, out _cMarginTable))
                    return;
                // These six segments key their table by symbol alone. A missing symbol gets a
                // default entry, and that entry is added to the shared table so later lookups
                // reuse it.
                if (this.Segment == "NSEFO" || this.Segment == "BSEFO" || this.Segment == "MCXCD" || this.Segment == "NSECD" || this.Segment == "MCXFO" || this.Segment == "BSECD")
                {
                    if (!_cMarginTable.TryGetValue(_sSymbol, out _cMarginParam))
                    {
                        _cMarginParam = new MarginParameters();
                        _cMarginParam.sSYMBOL = _sSymbol;
                        _cMarginParam.sINSTRUMENT_TYPE = "DEF";
                        _cMarginParam.dtEXPIRYDATE = System.Convert.ToDateTime("01-JAN-1980");
                        if (this.Segment == "MCXCD" || this.Segment == "NSECD" || this.Segment == "BSECD")
                        {
                            // For currency symbols longer than four characters, the first three
                            // letters choose the initial margin: EUR 0.15, JPY 0.35, GBP 0.25, and
                            // 0.5 for all others. For example, "GBPINR" gives 0.25. A three-letter
                            // symbol such as "EUR" fails the length test and gets 0.5.
                            if (this.Symbol != null && this.Symbol.Length > 4 && this.Symbol.Substring(0, 3) == "EUR")
                                _cMarginParam.nINIT_MARGIN = 0.15M;
                            else if (this.Symbol != null && this.Symbol.Length > 4 && this.Symbol.Substring(0, 3) == "JPY")
                                _cMarginParam.nINIT_MARGIN = 0.35M;
                            else if (this.Symbol != null && this.Symbol.Length > 4 && this.Symbol.Substring(0, 3) == "GBP")
                            {
                                _cMarginParam.nINIT_MARGIN = 0.25M;
                            }
                            else
                            {
                                if (this.Symbol != null && this.Symbol.Length > 4 && this.Symbol.Substring(0, 3) == "USD")
                                {
                                    _cMarginParam.nINIT_MARGIN = 0.5M;
                                }
                                else
                                {
                                    _cMarginParam.nINIT_MARGIN = 0.5M;
                                }
                            }
                        }
                        else
                            _cMarginParam.nINIT_MARGIN = 0.0M;
                        // Currency segments default to an exposure margin of 0.75. The other
                        // symbol-keyed segments default to 2.
                        if (this.Segment == "MCXCD" || this.Segment == "NSECD" || Segment == "BSECD")
                            _cMarginParam.nEXP_MGN = 0.75M;
                        else
                            _cMarginParam.nEXP_MGN = 2;
                        _cMarginParam.nADD_MGN_PREEXPIRY = 0.0M;
                        _cMarginParam.nTOTAL_MGN = 0.0M;
                        _cMarginParam.nADD_MGN_LONG = 0.0M;
                        _cMarginParam.nADD_MGN_SHORT = 0.0M;
                        _cMarginParam.nSPL_CASH_LONG = 0.0M;
                        _cMarginParam.nSPL_CASH_SHORT = 0.0M;
                        _cMarginParam.nTENDER_MGN = 0.0M;
                        _cMarginParam.nDELLIVERY_MGN = 0.0M;
                        // Dictionary.Add throws if the key already exists. That exception is
                        // caught and logged by the handler below, while _cMarginParam already
                        // refers to the new default.
                        _cMarginTable.Add(_cMarginParam.sSYMBOL, _cMarginParam);
                    }
                }
                else
                {
                    // Other segments key their table by the symbol followed by the expiry as eight
                    // digits in day, month, year order. An exact miss falls back to the first
                    // entry with the same symbol.
                    _cMarginTable.TryGetValue(_sSymbol + _netpos.ExpiryDate.ToString("ddMMyyyy"), out _cMarginParam);
                    // First throws when no entry has this symbol. The catch logs the exception and
                    // _cMarginParam stays null.
                    if (_cMarginParam == null) { _cMarginParam = _cMarginTable.First(x => x.Value.sSYMBOL == _sSymbol).Value; }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        void netpos_TradeAddHandler(object sender, TradeAddEventArgs e)
        {
            // The segment from the event replaces the stored one, so Segment, Segment1,
            // ExposureMargin, SpanMargin and later GetMarginParam calls all follow the latest
            // trade.
            _sSegment = e.Segment;
            evrg = e;            
            
            // With peak margin on, PEAK and EXPEAK events are processed at once unless
            // beginning-of-day work is running. Those events then skip the check below.
            if (Variables.peekmargin) {
                if (e.PositionType == "PEAK" || e.PositionType == "EXPEAK") {
                    if (!Variables.BODInprogress) {
                        processevent(e);
                        recalc = false;
                        return;
                    }
                }

            }
            

            // When this condition holds, the event is not processed now and only recalc is set to
            // true. Otherwise it is processed at once and recalc is cleared.
            if (Variables.para["FOSPEED"] == "Y" && e.Segment == "NSEFO" && e.Segment == "NSECD" && e.Segment == "BSECD" && e.Segment == "MCX" && e.Segment == "MCXFO" && e.Segment == "BSEFO" && !Variables.BODInprogress) {
                recalc = true;
            }
            else {
                processevent(e);
                recalc = false;
            }
            
        }
    }
}
