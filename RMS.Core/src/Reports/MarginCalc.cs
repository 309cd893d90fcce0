/*
 * Defines the data holders for futures and options margin reporting and computes a per-lot margin
 * for one contract. FutMarginRequirement's constructor stores the contract details and then calls
 * GetLotmulti to fill lot size, multiplier and, when none was given, the underlying price from the
 * segment's global rate-symbol table. It next calls GetMarginParam to find the contract's margin
 * parameters in the global per-segment margin table, adding a default row when a derivatives
 * symbol is missing. From those parameters it picks an exposure-margin percentage per segment,
 * which MarginPerlot combines with scan, NOV and lot size. PmaxMargin keeps the highest margin it
 * has been given, together with the time it was reached.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using RMS.Logs;
using RMS.Global;
using RMS.Masters;




namespace RMS.Reports
{
    public partial class FOMargin
    {


        /// <summary>
        /// Groups a delta total and a count for one expiry date.
        /// </summary>
        private class tmpDelta
        {
            public DateTime dExpiry;
            public decimal nDelta;
            public int nCount;
        }





        /// <summary>
        /// Pairs two symbols (A and B) with each leg's scan, quantity, factor, remaining quantity
        /// and benefit, plus a shared RRATE value and a Leg label.
        /// </summary>
        private class IntraComm
        {
            public string SymbolA;
            public string SymbolB;
            public decimal ScanA;
            public decimal ScanB;
            public decimal QtyA;
            public decimal QtyB;
            public decimal FactorA;
            public decimal FactorB;
            public decimal RemQtyA;
            public decimal RemQtyB;
            public decimal BenifitA;
            public decimal BenifitB;
            public decimal RRATE;
            public string Leg;
        }





        /// <summary>
        /// Per-symbol record of quantity, remaining quantity, benefit, total scan and scan per
        /// unit.
        /// </summary>
        public class intrabenifit
        {
            public string Symbol;
            public decimal Qty;
            public decimal Remqty;
            public decimal Benifit;
            public decimal TotalScan;
            public decimal ScanPerUnit;
        }





        /// <summary>
        /// Handler signature for margin-change notifications, which carry a client code and an
        /// alert text in MarginEventArgs.
        /// </summary>
        public delegate void MarginChangeEventHandler(object sender, MarginEventArgs e);
    }

    /// <summary>
    /// Event payload naming the client a margin alert concerns and the alert's text; the client
    /// code can only be set through the constructor.
    /// </summary>
    public class MarginEventArgs : EventArgs
    {
        string _eClientCode;
        string _AlertMessage;
        public MarginEventArgs()
        {

        }
        public MarginEventArgs(string sClientcd, string sAlert)
        {
            try
            {
                _eClientCode = sClientcd;
                _AlertMessage = sAlert;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }
        public string AlertMessage
        {
            get
            {
                return _AlertMessage;
            }
            // Assigning the value it already holds returns early and changes nothing.
            set
            {
                if (_AlertMessage == value)
                {
                    return;
                }
                _AlertMessage = value;
            }
        }
        public string ClientCode
        {
            get
            {
                return _eClientCode;
            }
        }
    }

    /// <summary>
    /// Holds a delivery-margin rate (dmrate) for an expiry date, with vdate kept as a plain string.
    /// </summary>
    public class DeliveryMarginRate
    {
        public string vdate
        {
            get;
            set;
        }
        public DateTime EXPDATE
        {
            get;
            set;
        }
        public double dmrate
        {
            get;
            set;
        }
    }


    /// <summary>
    /// Tracks one client's peak margin in a segment; the time field records when that peak was last
    /// raised.
    /// </summary>
    public class PmaxMargin
    {
        string _client;
        decimal _Margin;
        string _Segment;
        string _time;
        public string time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
            }
        }
        public string client
        {
            get
            {
                return _client;
            }
            set
            {
                _client = value;
            }
        }
        public string Segment
        {
            get
            {
                return _Segment;
            }
            set
            {
                _Segment = value;
            }
        }
        public decimal Margin
        {
            get
            {
                return _Margin;
            }
            // The setter only ever raises the stored margin: a value equal to or below the current
            // one is ignored, so the property holds the running maximum, starting from zero.
            set
            {

                if (_Margin < value)
                {
                    _Margin = value;
                    // The timestamp changes only when a new peak is stored, so it marks when the
                    // current maximum was reached.
                    _time = DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss");

                }


            }

        }
    }

    /// <summary>
    /// Holds a client's span and exposure margin in a segment, together with the file they were
    /// read from.
    /// </summary>
    public class PmaxMarginfile
    {
        string _client;
        decimal _Span;
        decimal _ExpMargin;
        string _file;
        string _Segment;
        public string Segment
        {
            get
            {
                return _Segment;
            }
            set
            {
                _Segment = value;
            }
        }
        public string file
        {
            get
            {
                return _file;
            }
            set
            {
                _file = value;
            }
        }
        public string client
        {
            get
            {
                return _client;
            }
            set
            {
                _client = value;
            }
        }
        public decimal Span
        {
            get
            {
                return _Span;
            }
            set
            {
                _Span = value;

            }
        }
        public decimal ExpMargin
        {
            get
            {
                return _ExpMargin;
            }
            set
            {
                _ExpMargin = value;

            }
        }
    }
    /// <summary>
    /// Works out the margin for one lot of a contract from global rate and margin tables; all
    /// lookups run once, in the constructor.
    /// </summary>
    public class FutMarginRequirement
    {

        /// <summary>
        /// The shared per-segment table from Global.Variables.cMarginParam; GetMarginParam may add
        /// rows to it.
        /// </summary>
        Dictionary<string, RMS.Masters.RPF.MarginParameters> _cMarginTable;
        /// <summary>
        /// Parameters found for this contract; null if no row matched, and then the margin fields
        /// keep their defaults.
        /// </summary>
        RMS.Masters.RPF.MarginParameters _cMarginParam;
        string _Segment;
        string _Symbol;
        string _InstrumentType;
        DateTime _ExpiryDate;
        double _MaxScan;
        double _UnderlayingPrice;
        double _NOV;
        decimal _LotSize;
        decimal _comultiplier;
        double _ExpMArgin;
        double _StrikePrice;
        string _OptionType;

        /// <summary>
        /// Order matters: the price is stored before GetLotmulti so that its zero check can fill a
        /// missing price, and segment, symbol and expiry must be set before either lookup because
        /// both build their keys from them.
        /// </summary>
        public FutMarginRequirement(string sSegment, string sSymbol, DateTime dExpiryDate, double nMaxScan, double Price, double sp, string opt, double nov)
        {
            try
            {

                if (sSegment == "MCX" && sSymbol == "ALUMINIUM")
                {
                    _Symbol = sSymbol;
                }
                    _Segment = sSegment;
                    _Symbol = sSymbol;
                    _ExpiryDate = dExpiryDate;
                    _MaxScan = nMaxScan;

                    _StrikePrice = sp;
                    _OptionType = opt;
                    _UnderlayingPrice = Price;
                    GetLotmulti();
                    GetMarginParam();



                    // NOV is stored after the lookups; only MarginPerlot reads it, for contracts
                    // whose option type is not FX.
                    _NOV = nov;
                    // Without parameters the exposure margin and the add, special, tender and
                    // delivery margins all stay zero.
                    if (_cMarginParam != null)
                    {
                        if (Segment == "NCDEX" || Segment=="MCX")
                        {
                            if(Segment=="MCX")
                            {
                                // MCX uses the average of the long and short ELM rates, for
                                // example 4 and 6 give 5, and is the only segment that also copies
                                // tender and delivery margins.
                                _ExpMArgin = ((double)(_cMarginParam.nElm_long + _cMarginParam.nElm_short)/2) ;
                                TenderMargin = _cMarginParam.nTENDER_MGN;
                                DeliveryMargin = _cMarginParam.nDELLIVERY_MGN;
                                AddLongMargin = _cMarginParam.nADD_MGN_LONG;
                                AddShortMargin = _cMarginParam.nADD_MGN_SHORT;
                                SplLongMargin = _cMarginParam.nSPL_CASH_LONG;
                                SplShortMargin = _cMarginParam.nSPL_CASH_SHORT;
                            }
                            else
                            {

                                // NCDEX takes its exposure margin straight from nEXP_MGN and
                                // copies the add and special cash margins for long and short
                                // sides.
                                _ExpMArgin = (double)_cMarginParam.nEXP_MGN;
                                AddLongMargin = _cMarginParam.nADD_MGN_LONG;
                                AddShortMargin = _cMarginParam.nADD_MGN_SHORT;
                                SplLongMargin = _cMarginParam.nSPL_CASH_LONG;
                                SplShortMargin = _cMarginParam.nSPL_CASH_SHORT;
                            }
                        }
                        else if (Segment == "NSECD" || Segment == "MCXCD" || Segment=="BSECD")
                        {
                            // Currency segments use the initial-margin figure as the exposure
                            // percentage; for a defaulted EUR pair this is 0.30.
                            _ExpMArgin = (double)_cMarginParam.nINIT_MARGIN;
                        }
                        else
                        {

                            // Every other segment, such as NSEFO, BSEFO, MCXFO or DGCX, uses
                            // nEXP_MGN, which defaults to 5 for a derivatives symbol missing from
                            // the table.
                            _ExpMArgin = (double)_cMarginParam.nEXP_MGN;
                        }
                    }

            }
            catch (Exception ex)
            {

                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Fills _cMarginTable and _cMarginParam for the current segment and symbol, leaving both
        /// unset when the segment has no table.
        /// </summary>
        private void GetMarginParam()
        {
            try
            {

                if (_Segment == null || _Symbol == null)
                {

                    return;
                }
                if (!Global.Variables.cMarginParam.TryGetValue(_Segment, out _cMarginTable))
                {
                    return;
                }
                // Equity, commodity-derivative and currency segments look rows up by symbol alone,
                // while other segments key rows by symbol and expiry.
                if ((Segment == "NSEFO" || Segment == "BSEFO" || Segment == "MCXCD" || Segment == "NSECD" || Segment == "MCXFO" || Segment == "BSECD"))
                {
                    // A failed TryGetValue sets _cMarginParam to null, which is then replaced by a
                    // default row built from the symbol.
                    if (!_cMarginTable.TryGetValue(_Symbol, out _cMarginParam))
                    {
                        _cMarginParam = new RMS.Masters.RPF.MarginParameters();
                        _cMarginParam.sSYMBOL = _Symbol;
                        _cMarginParam.sINSTRUMENT_TYPE = "DEF";
                        _cMarginParam.dtEXPIRYDATE = Convert.ToDateTime("01-JAN-1980");
                        // Currency defaults depend on the first three letters of a symbol longer
                        // than four characters: EUR gives 0.30, JPY 0.70, and USD or anything else
                        // 0.50.
                        if (Segment == "MCXCD" || Segment == "NSECD" || Segment=="BSECD")
                        {
                            // For currency, e.g. if Symbol is EURINR then 0.3
                            if (Symbol != null && Symbol.Length > 4 && Symbol.Substring(0, 3) == "EUR")
                            {
                                _cMarginParam.nINIT_MARGIN = (decimal)0.30;
                            }
                            else if (Symbol != null && Symbol.Length > 4 && Symbol.Substring(0, 3) == "JPY")
                            {
                                _cMarginParam.nINIT_MARGIN = (decimal)0.70;
                            }
                            else if (Symbol != null && Symbol.Length > 4 && Symbol.Substring(0, 3) == "USD")
                            {
                                _cMarginParam.nINIT_MARGIN = (decimal)0.50;
                            }
                            else
                            {
                                _cMarginParam.nINIT_MARGIN = (decimal)0.50;
                            }
                        }
                        else
                        {
                            _cMarginParam.nINIT_MARGIN = 0;
                        }

                        // Default exposure margin is 1.5 for currency segments and 5 for the
                        // others; all add, special, tender and delivery margins default to zero.
                        if (Segment == "MCXCD" || Segment == "NSECD" || Segment=="BSECD")
                        {
                            _cMarginParam.nEXP_MGN = (decimal)1.5;
                        }
                        else
                        {
                            _cMarginParam.nEXP_MGN = 5;
                        }


                        _cMarginParam.nADD_MGN_PREEXPIRY = 0;
                        _cMarginParam.nTOTAL_MGN = 0;
                        _cMarginParam.nADD_MGN_LONG = 0;
                        _cMarginParam.nADD_MGN_SHORT = 0;
                        _cMarginParam.nSPL_CASH_LONG = 0;
                        _cMarginParam.nSPL_CASH_SHORT = 0;
                        _cMarginParam.nTENDER_MGN = 0;
                        _cMarginParam.nDELLIVERY_MGN = 0;
                        // The default row is written into the shared table under the symbol, so
                        // later contracts of the same symbol find it instead of building another
                        // one.
                        _cMarginTable.Add(_cMarginParam.sSYMBOL, _cMarginParam);
                    }

                }
                else
                {

                    // Key is the symbol followed by the expiry as eight digits, day then month
                    // then year; no match leaves _cMarginParam null and no default is created.
                    _cMarginTable.TryGetValue(_Symbol + _ExpiryDate.Date.ToString("ddMMyyyy"), out _cMarginParam);
                }

            }
            catch (Exception ex)
            {

                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Sets lot size and contract multiplier, and possibly the underlying price, from the
        /// segment's rate-symbol table by matching symbol case-insensitively, option type FX and,
        /// for lot size, the expiry date.
        /// </summary>
        private void GetLotmulti()
        {
            try
            {
                // NSEFO and BSEFO read LotSize, while the currency and commodity segments read
                // MktLot and take the multiplier from the table.
                if (_Segment == "NSEFO")
                {

                    if (RMS.Global.Variables.cNSEFORateSymbol.Count > 0)
                    {
                        // The query is lazy; ToList runs it once for the count and First runs it
                        // again.
                        var match = Global.Variables.cNSEFORateSymbol.Where(x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper()
                        && x.Value.OptionType == "FX" && (x.Value.ExpiryDate.Date == ExpiryDate.Date));
                        if(match.ToList().Count > 0)
                        {
                            _LotSize = match.First().Value.LotSize;

                              
                        }
                        

                        // Fills a zero price from the previous close of the matching row; if
                        // nothing matched, First throws and the outer catch sets lot size 0 and
                        // multiplier 1.
                        if (_UnderlayingPrice==0)
                        {
                            UnderlayingPrice = match.First().Value.PreclosePrice;
                        }

                         
                    }
                 // NSEFO's multiplier is 1 whether or not a row was found.
                 comultiplier= 1;
                }
                else if (_Segment == "BSEFO")
                {
                   
                    if (Global.Variables.cBSEFORateSymbol.Count > 0)
                    {

                        // A lookup failure here is absorbed by this inner catch, so lot size keeps
                        // its earlier value and the multiplier is still set to 1 just after.
                        try
                        {
                        _LotSize = Global.Variables.cBSEFORateSymbol.First(
                      x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX" && x.Value.ExpiryDate.Date == ExpiryDate.Date).Value.LotSize;
                        if(_UnderlayingPrice==0)
                            {
                                UnderlayingPrice = Global.Variables.cBSEFORateSymbol.First(
                             x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX" && x.Value.ExpiryDate.Date == ExpiryDate.Date).Value.PreclosePrice;
                            }
                        comultiplier = 1;

                        }
                        catch(Exception ex)
                        {

                        }


                    }
                   comultiplier = 1;
                }
                else if (_Segment == "MCXFO")
                {

                    if (Global.Variables.cMCXFORateSymbol.Count > 0)
                    {
                        try
                        {
                        _LotSize = Global.Variables.cMCXFORateSymbol.First(
                      x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX" && x.Value.ExpiryDate.Date == ExpiryDate.Date).Value.LotSize;
                        if (_UnderlayingPrice == 0)
                            {
                                UnderlayingPrice = Global.Variables.cMCXFORateSymbol.First(
                            x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX" && x.Value.ExpiryDate.Date == ExpiryDate.Date).Value.PreclosePrice;
                            }
                            comultiplier = 1;
                        }
                        catch(Exception ex)
                        {

                        }


                    }
                   comultiplier = 1;
                }

                else if (_Segment == "MCXCD")
                {

                    // The multiplier comes from any FX row of the symbol, ignoring expiry; a
                    // failed lookup is absorbed by the inner catch, leaving the earlier values of
                    // both fields in place.
                    if (Global.Variables.cMCXCDRateSymbol.Count > 0)
                    {


                        try
                        {
                            _LotSize = Global.Variables.cMCXCDRateSymbol.First(
                         x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX" && x.Value.ExpiryDate.Date == ExpiryDate.Date).Value.MktLot;
                            comultiplier = (decimal)Global.Variables.cMCXCDRateSymbol.First(
                          x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX").Value.Comultipler;
                        }
                        catch(Exception ex)
                        {

                        }


                    }

                }
                else if (_Segment == "NSECD")
                {

                    if (Global.Variables.cNSECDRateSymbol.Count > 0)
                    {


                        try
                        {
                            _LotSize = Global.Variables.cNSECDRateSymbol.First(
                         x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX" && x.Value.ExpiryDate.Date == ExpiryDate.Date).Value.MktLot;
                            comultiplier = (decimal)Global.Variables.cNSECDRateSymbol.First(
                           x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX").Value.Comultipler;
                        }
                        catch(Exception ex)
                        {

                        }


                    }

                }

                else if (_Segment == "MCX")
                {

                    if (Global.Variables.cMCXRateSymbol.Count > 0)
                    {
                        // Both MCX and NCDEX check for a key made of "FUTCOM", symbol, expiry as
                        // ddMMyyyy and "FX0.00" before reading rows, so a missing contract leaves
                        // the fields untouched instead of throwing.
                        if (Global.Variables.cMCXRateSymbol.ContainsKey("FUTCOM" + Symbol + ExpiryDate.ToString("ddMMyyyy") + "FX0.00"))
                        {
                            _LotSize = Global.Variables.cMCXRateSymbol.First(
                         x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX" && x.Value.ExpiryDate.Date == ExpiryDate.Date).Value.MktLot;
                            comultiplier = (decimal)Global.Variables.cMCXRateSymbol.First(
                          x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX").Value.Comultipler;
                        }
                    }
                }
                else if (_Segment == "NCDEX")
                {
                    if (Global.Variables.cNCDEXRateSymbol.Count > 0)
                    {
                        if (Global.Variables.cNCDEXRateSymbol.ContainsKey("FUTCOM" + Symbol + ExpiryDate.ToString("ddMMyyyy") + "FX0.00"))
                        {
                            _LotSize = Global.Variables.cNCDEXRateSymbol.First(
                         x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX" && x.Value.ExpiryDate.Date == ExpiryDate.Date).Value.MktLot;
                            comultiplier = (decimal)Global.Variables.cNCDEXRateSymbol.First(
                          x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX").Value.Comultipler;
                        }
                    }
                }

                else if (_Segment == "BSECD") {

                    if (Global.Variables.cBSECDRateSymbol.Count > 0)
                    {


                        // This pre-check compares symbols without the FX or expiry filters, so the
                        // First calls below can still throw; the outer catch then handles that.
                        if (Global.Variables.cBSECDRateSymbol.Where(x => x.Value.Symbol == Symbol.ToUpper()).ToList().Count > 0)
                        {
                            _LotSize = Global.Variables.cBSECDRateSymbol.First(
                         x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX" && x.Value.ExpiryDate.Date == ExpiryDate.Date).Value.MktLot;
                            comultiplier = (decimal)Global.Variables.cBSECDRateSymbol.First(
                          x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX").Value.Comultipler;
                        }
                    }

                }
                else if (_Segment == "DGCX")
                {
                    if (Global.Variables.cDGCXRatetoken.Count > 0)
                    {

                        // DGCX keys start with InstrumentType rather than a fixed prefix, followed
                        // by symbol, expiry as ddMMyyyy and "FX0.00".
                        if (Global.Variables.cDGCXRatesymbol.ContainsKey(InstrumentType+Symbol+ExpiryDate.ToString("ddMMyyyy")+ "FX0.00"))
                        {
                            _LotSize = Global.Variables.cDGCXRatesymbol.First(
                         x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX" && x.Value.ExpiryDate.Date == ExpiryDate.Date).Value.MktLot;
                            comultiplier = (decimal)Global.Variables.cDGCXRatesymbol.First(
                          x => x.Value.Symbol.ToString().ToUpper() == Symbol.ToUpper() && x.Value.OptionType == "FX").Value.Comultipler;
                        }
                    }
                }
            }
            catch(InvalidOperationException ex)
            {
              
                _LotSize = (decimal)0;
                comultiplier = (decimal)1;
            }
            catch (Exception ex)
            {
                _LotSize = (decimal)0;
                comultiplier = (decimal)1;
            }


        }


        /// <summary>
        /// Copied from the margin parameters for MCX and NCDEX only; zero elsewhere.
        /// </summary>
        public decimal AddLongMargin
        {
            get;
            set;
        }
        public decimal AddShortMargin
        {
            get;
            set;
        }
        public decimal SplLongMargin
        {
            get;
            set;
        }
        public decimal SplShortMargin
        {
            get;
            set;
        }
        public decimal TenderMargin
        {
            get;
            set;
        }
        public decimal DeliveryMargin
        {
            get;
            set;
        }
        public double StrikePrice
        {
            get
            {
                return _StrikePrice;
            }
            set
            {
                if (_StrikePrice == value)
                {
                    return;
                }
                _StrikePrice = value;
            }
        }
        public string OptionType
        {
            get
            {
                return _OptionType;
            }
            set
            {
                if (_OptionType == value)
                {
                    return;
                }
                _OptionType = value;
            }
        }
        /// <summary>
        /// Set by GetLotmulti: 1 for equity and commodity-derivative segments, and the table's
        /// Comultipler for currency, MCX, NCDEX and DGCX when a row is found.
        /// </summary>
        public decimal comultiplier
        {
            get
            {
                return _comultiplier;
            }
            set
            {
                _comultiplier = value;
            }
        }
        public string Segment
        {
            get
            {
                return _Segment;
            }
            set
            {
                _Segment = value;
            }
        }
        public string Symbol
        {
            get
            {
                return _Symbol;
            }
            set
            {
                _Symbol = value;
            }
        }
        public string InstrumentType
        {
            get
            {
                return _InstrumentType;
            }
            set
            {
                _InstrumentType = value;
            }
        }
        public DateTime ExpiryDate
        {
            get
            {
                return _ExpiryDate;
            }
            set
            {
                _ExpiryDate = value;
            }
        }
        public double MaxScan
        {
            get
            {
                return _MaxScan;
            }
            set
            {
                _MaxScan = value;
            }
        }
        public double UnderlayingPrice
        {
            get
            {
                return _UnderlayingPrice;
            }
            set
            {
                _UnderlayingPrice = value;
            }
        }
        /// <summary>
        /// Read-only; set only by GetLotmulti, and 0 when no matching row was found.
        /// </summary>
        public decimal LotSize
        {
            get
            {
                return _LotSize;
            }
        }
        /// <summary>
        /// A percentage of the underlying price, chosen per segment in the constructor.
        /// </summary>
        public double ExpMArgin
        {
            get
            {
                return _ExpMArgin;

            }
        }
        /// <summary>
        /// Margin for one lot: the formula depends on whether the contract is a future (option type
        /// FX) or not.
        /// </summary>
        public double MarginPerlot
        {
            get
            {
                if (OptionType == "FX")
                {

                    // Exposure on price plus scan, times lot size; for example price 1000,
                    // exposure 5, scan 80 and lot 50 give (50 + 80) × 50 = 6500.
                    return ((_UnderlayingPrice * _ExpMArgin / 100) + MaxScan) * (double)LotSize;
                }
                else
                {

                    // Scan plus NOV, times lot size; for example scan 80, NOV 20 and lot 50 give
                    // 5000.
                    return (MaxScan + NOV) * (double)LotSize;
                }

            }
        }
        /// <summary>
        /// Value added to scan for non-FX contracts in MarginPerlot; assigning the same value
        /// leaves it unchanged.
        /// </summary>
        public double NOV
        {
            get
            {
                return _NOV;
            }
            set
            {
                if (_NOV == value)
                {
                    return;
                }
                _NOV = value;
            }
        }
    }
   
   
}
