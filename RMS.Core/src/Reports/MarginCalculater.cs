/*
 * Computes margin figures per client, segment and symbol from a list of futures and options net
 * positions. Calculate keys one MarginCalculater per client+segment+symbol, gives each the whole
 * position list and the shared result dictionary, and for every record reruns CalcExposureMargin,
 * then CalcSpanMargin, then IntraScanBenifit for MCX and NCDEX. Exposure takes percentages from
 * Variables.cMarginParam. Span sums 16 scenario values from Variables.cRiskParamFile, nets
 * opposite deltas of neighbouring expiries and weighs the result against a short-option minimum.
 * The intra step reads FuturePriceRisk from Variables.cMarginTable and stores a benefit that
 * SpanMargin subtracts. Exceptions are logged and swallowed, so fields keep whatever was computed
 * before the failure.
 */
using RMS.Global;
using RMS.Logs;
using RMS.Masters;
using RMS.Masters.RPF;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RMS.Reports
{
    /// <summary>
    /// One instance both drives a batch through Calculate and serves as the per-key result object,
    /// so the same fields hold either the driver's scratch state or one client-symbol's figures.
    /// </summary>
    public class MarginCalculater
    {
        #region Declare

        private string _client;
        private string _sSymbol;
        private string _sSegment;
        private FONETPosition _netpos;
        /// <summary>
        /// The full list passed to Calculate, shared by every calculator of a batch; each
        /// calculation filters it again by client, symbol and segment, so it must contain all
        /// positions of that key, not just the current record.
        /// </summary>
        private List<FONETPosition> cnetpos = null;
        /// <summary>
        /// Non-MCX exposure total: spread plus non-spread plus option portions, assigned at the end
        /// of CalcExposureMargin and read through ExposureMargin.
        /// </summary>
        private decimal _nExposureMargin = 0;
        private decimal _nSpanMargin = 0;
        private decimal _nSpreadMargin = 0;
        private decimal _nNonSpreadMargin = 0;
        private decimal _nOptionMargin = 0;
        /// <summary>
        /// Intra-commodity benefit; SpanMargin subtracts its absolute value, so a negative benefit
        /// from the netting arithmetic reduces span the same way a positive one does.
        /// </summary>
        private decimal _nIntraMargin = 0;
        /// <summary>
        /// Worst-scenario figure before spread charges or the short-option minimum are applied; for
        /// MCX and DGCX it also includes the far-tier array.
        /// </summary>
        private decimal _nScan = 0;
        /// <summary>
        /// Net option value: signed option quantity times scenario price, so long options add and
        /// short options subtract.
        /// </summary>
        private decimal _nNOV = 0;
        /// <summary>
        /// Per-segment parameter table taken from Variables.cMarginParam; GetMarginParam adds
        /// default records to it, so those defaults are written into the global table and seen by
        /// later calls.
        /// </summary>
        private Dictionary<string, MarginParameters> _cMarginTable;
        /// <summary>
        /// Result dictionary keyed by client+segment+symbol; Calculate hands the same instance to
        /// every child so IntraScanBenifit can reach sibling calculators through it.
        /// </summary>
        Dictionary<string, MarginCalculater> cMarginTable = null;
        /// <summary>
        /// Parameters for the current calculation; in commodity segments the futures loop replaces
        /// it per contract, so after that loop it holds the last future's record, which the spread
        /// and option formulas then use.
        /// </summary>
        private MarginParameters _cMarginParam = null;
        /// <summary>
        /// Option-specific parameter record looked up per short option to override the exposure
        /// percentage.
        /// </summary>
        private MarginParameters _oMarginParam = null;
        private SegmentInfo _cSegInfo;
        /// <summary>
        /// When still true after CalcSpanMargin, span margin is capped at the net option value,
        /// since a book of only long options cannot lose more than its premium value.
        /// </summary>
        bool bIsOptionBuyOnly = false;
        private int _nRecordIndex = -1;

        private bool _bIsNewRecord = false;

        #region Margin Control

        /// <summary>
        /// Additional and special margins below accumulate per future inside CalcExposureMargin and
        /// are reset at its start, because Calculate reruns the method for every record of a key.
        /// </summary>
        private decimal _nAddLongMargin = 0;
        private decimal _nAddShortMargin = 0;
        private decimal _nSplLongMargin = 0;
        private decimal _nSplShortMargin = 0;
        private decimal _nTenderMargin = 0;
        private decimal _nDeliveryMargin = 0;
        private decimal _nAdd_pre_ExpiryMargin = 0;
        /// <summary>
        /// ELM on short and long positions for MCX, BSECOM and NSECOM; for MCX these two alone make
        /// up ExposureMargin.
        /// </summary>
        private decimal _Elm_short = 0;
        private decimal _Spreadonoffset = 0;
        private decimal _Elm_long = 0;
        private decimal _TimeRisk = 0;
        private decimal _PairedLoss = 0;
        private decimal _FuturePriceRisk = 0;
        private decimal _Som = 0;
        private decimal _Mtm = 0;
        /// <summary>
        /// Copy of the final span figure; SpanMargin reads this, not the working span field, so it
        /// changes only when CalcSpanMargin reaches its end.
        /// </summary>
        private decimal _nspancalc = 0;

        #endregion Margin Control

        /// <summary>
        /// Calendar spread charge stored by CalcSpanMargin only in its default segment branch and
        /// only when scan plus spread beats the short-option minimum; otherwise the previous value
        /// stays.
        /// </summary>
        private decimal _nsSpreadMargin = 0;

        // CURRENCY
        public double _ConFactor = 0;

        public decimal sSpreadMargin { get { return _nsSpreadMargin; } set { _nsSpreadMargin = value; } }

        #endregion Declare

        /// <summary>
        /// Average of scenario values at indexes 0 and 1, set in the MCX and DGCX branches of
        /// CalcSpanMargin.
        /// </summary>
        public decimal TimeRisk
        {
            get { return _TimeRisk; }
            set { _TimeRisk = value; }
        }

        /// <summary>
        /// Short-option minimum chosen by the MCX branch; when nonzero, IntraScanBenifit does not
        /// assign a benefit to this calculator.
        /// </summary>
        public decimal Som
        {
            get { return _Som; }
            set { _Som = value; }
        }

        /// <summary>
        /// Value of the scenario paired with the worst one, from GetPairedLoss.
        /// </summary>
        public decimal PairedLoss
        {
            get { return _PairedLoss; }
            set { _PairedLoss = value; }
        }

        /// <summary>
        /// Half of worst scenario plus paired loss, minus time risk; IntraScanBenifit reads this
        /// value from Variables.cMarginTable entries as the scan for each spread leg.
        /// </summary>
        public decimal FuturePriceRisk
        {
            get { return _FuturePriceRisk; }
            set { _FuturePriceRisk = value; }
        }

        public decimal Spreadonoffset
        {
            get { return _Spreadonoffset; }
        }

        /// <summary>
        /// Settable so a sibling's IntraScanBenifit can write a benefit into this calculator.
        /// </summary>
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
            get { return _sSegment; }
        }

        /// <summary>
        /// MCX exposure is only the long and short ELM; every other segment returns the composite
        /// exposure plus pre-expiry additional margin.
        /// </summary>
        public decimal ExposureMargin
        {
            get
            {
                if (Segment == "MCX")
                {
                    return _Elm_short + _Elm_long;
                }
                return _nExposureMargin + _nAdd_pre_ExpiryMargin;
            }
        }

        /// <summary>
        /// Example: span 1000 and intra benefit -300 give 700; for DGCX with ConFactor 3.5 that
        /// becomes 2450. A benefit at or above span gives 0, so the result is never negative.
        /// </summary>
        public decimal SpanMargin
        {
            get
            {
                if (_nspancalc - Math.Abs(_nIntraMargin) > 0)
                {
                    if (Segment == "DGCX")
                    {
                        return (_nspancalc - Math.Abs(_nIntraMargin)) * (decimal)ConFactor;
                    }
                    else
                    {
                        return _nspancalc - Math.Abs(_nIntraMargin);
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Converts DGCX span in SpanMargin; the setter skips an assignment of the same value.
        /// </summary>
        public double ConFactor
        {
            get { return _ConFactor; }
            set
            {
                if (_ConFactor == value)
                {
                    return;
                }
                _ConFactor = value;
            }
        }

        public int RecordIndex
        {
            get { return _nRecordIndex; }
            set { _nRecordIndex = value; }
        }

        public bool IsNewRecord
        {
            get { return _bIsNewRecord; }
            set { _bIsNewRecord = value; }
        }

        /// <summary>
        /// Scan, additional, special, NOV and MTM values are read-only and filled by the
        /// calculation methods.
        /// </summary>
        public decimal Scan
        {
            get { return _nScan; }
        }

        public decimal AddLongMargin
        {
            get { return _nAddLongMargin; }
        }

        public decimal AddShortMargin
        {
            get { return _nAddShortMargin; }
        }

        public decimal SplLongMargin
        {
            get { return _nSplLongMargin; }
        }

        public decimal SplShortMargin
        {
            get { return _nSplShortMargin; }
        }

        /// <summary>
        /// Net option value from the last CalcSpanMargin run.
        /// </summary>
        public decimal NOV
        {
            get { return _nNOV; }
        }

        /// <summary>
        /// Sum of position MTM after repricing at future prices; stays 0 unless
        /// Variables.Updltpfromspan is true.
        /// </summary>
        public decimal MTM
        {
            get { return _Mtm; }
        }

        /// <summary>
        /// The dictionary is created here so ContainsKey lookups in IntraScanBenifit work even on
        /// an instance that never ran Calculate.
        /// </summary>
        public MarginCalculater()
        {
            cMarginTable = new Dictionary<string, MarginCalculater>();
        }

        /// <summary>
        /// Tender, delivery and pre-expiry setters ignore an assignment of the current value;
        /// CalcExposureMargin writes the backing fields directly.
        /// </summary>
        public decimal TenderMargin
        {
            get { return _nTenderMargin; }
            set
            {
                if (_nTenderMargin == value)
                {
                    return;
                }
                _nTenderMargin = value;
            }
        }

        public decimal DeliveryMargin
        {
            get { return _nDeliveryMargin; }
            set
            {
                if (_nDeliveryMargin == value)
                {
                    return;
                }
                _nDeliveryMargin = value;
            }
        }

        public decimal Add_pre_ExpiryMargin
        {
            get { return _nAdd_pre_ExpiryMargin; }
            set
            {
                if (_nAdd_pre_ExpiryMargin == value)
                {
                    return;
                }
                _nAdd_pre_ExpiryMargin = value;
            }
        }

        /// <summary>
        /// Client code used to filter the shared position list and to build sibling keys.
        /// </summary>
        public string client
        {
            get { return _client; }
            set
            {
                if (_client == value)
                {
                    return;
                }
                _client = value;
            }
        }

        /// <summary>
        /// Loads _cMarginParam for the current segment and symbol. Derivative and currency segments
        /// key parameters by symbol alone and get a default record when missing; other segments key
        /// by symbol plus expiry and fall back to any record for the symbol.
        /// </summary>
        private void GetMarginParam()
        {
            try
            {
                // Returning here leaves _cMarginParam as it was, which is null for a calculator
                // that has never loaded one.
                if (_sSegment == null || _sSymbol == null)
                {
                    return;
                }

                // On a missing segment TryGetValue sets _cMarginTable to null and _cMarginParam is
                // left unchanged.
                if (Variables.cMarginParam.TryGetValue(_sSegment, out _cMarginTable))
                {
                    if (Segment == "NSEFO" || Segment == "BSEFO" || Segment == "MCXCD"
                        || Segment == "NSECD" || Segment == "MCXFO" || Segment == "BSECD")
                    {
                        // A symbol absent from the table gets a default parameter record that is
                        // added to the shared table, so the next lookup finds it.
                        if (!_cMarginTable.TryGetValue(_sSymbol, out _cMarginParam))
                        {
                            _cMarginParam = new MarginParameters();
                            _cMarginParam.sSYMBOL = _sSymbol;
                            _cMarginParam.sINSTRUMENT_TYPE = "DEF";
                            _cMarginParam.dtEXPIRYDATE = Convert.ToDateTime("01-JAN-1980");
                            if (Segment == "MCXCD" || Segment == "NSECD" || Segment == "BSECD")
                            {
                                // Currency pairs take their initial margin percentage from the
                                // first three letters; for example EURINR gets 0.15 and any
                                // unlisted base gets 0.5, the same as USD. Length above four is
                                // required before Substring is taken.
                                if (Symbol != null && Symbol.Length > 4 && Symbol.Substring(0, 3) == "EUR")
                                {
                                    _cMarginParam.nINIT_MARGIN = 0.15M;
                                }
                                else if (Symbol != null && Symbol.Length > 4 && Symbol.Substring(0, 3) == "JPY")
                                {
                                    _cMarginParam.nINIT_MARGIN = 0.35M;
                                }
                                else if (Symbol != null && Symbol.Length > 4 && Symbol.Substring(0, 3) == "GBP")
                                {
                                    _cMarginParam.nINIT_MARGIN = 0.25M;
                                }
                                else if (Symbol != null && Symbol.Length > 4 && Symbol.Substring(0, 3) == "USD")
                                {
                                    _cMarginParam.nINIT_MARGIN = 0.5M;
                                }
                                else
                                {
                                    _cMarginParam.nINIT_MARGIN = 0.5M;
                                }
                            }
                            else
                            {
                                // Non-currency defaults carry no initial margin, so formulas that
                                // multiply by nINIT_MARGIN yield 0 for them.
                                _cMarginParam.nINIT_MARGIN = 0;
                            }
                            // Default exposure percentage is 0.75 for currency segments and 2 for
                            // the equity and commodity derivative segments.
                            if (Segment == "MCXCD" || Segment == "NSECD" || Segment == "BSECD")
                            {
                                _cMarginParam.nEXP_MGN = 0.75M;
                            }
                            else
                            {
                                _cMarginParam.nEXP_MGN = 2;
                            }
                            _cMarginParam.nADD_MGN_PREEXPIRY = 0;
                            _cMarginParam.nTOTAL_MGN = 0;
                            _cMarginParam.nADD_MGN_LONG = 0;
                            _cMarginParam.nADD_MGN_SHORT = 0;
                            _cMarginParam.nSPL_CASH_LONG = 0;
                            _cMarginParam.nSPL_CASH_SHORT = 0;
                            _cMarginParam.nTENDER_MGN = 0;
                            _cMarginParam.nDELLIVERY_MGN = 0;
                            // The key was just found absent, so Add does not meet a duplicate from
                            // this table.
                            _cMarginTable.Add(_cMarginParam.sSYMBOL, _cMarginParam);
                        }
                    }
                    else
                    {
                        // Expiry-specific records are keyed by symbol plus expiry in ddMMyyyy,
                        // taken from the record passed by Calculate.
                        _cMarginTable.TryGetValue(_sSymbol + _netpos.ExpiryDate.ToString("ddMMyyyy"), out _cMarginParam);
                        if (_cMarginParam == null)
                        {
                            // First throws when the table has no record for the symbol; the catch
                            // logs it, _cMarginParam stays null and CalcExposureMargin then zeroes
                            // every margin.
                            _cMarginParam = _cMarginTable.First(x => x.Value.sSYMBOL == _sSymbol).Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Groups the positions by client+segment+symbol into a fresh dictionary of calculators and
        /// returns it. A key's calculator is created on its first record and recalculated on each
        /// later record, and since each run rereads the whole list the last run's values stand.
        /// </summary>
        public Dictionary<string, MarginCalculater> Calculate(List<FONETPosition> netpos)
        {
            try
            {
                cnetpos = netpos;
                MarginCalculater outValue = null;
                // A new dictionary per call, so results of an earlier batch are not altered by
                // this one.
                cMarginTable = new Dictionary<string, MarginCalculater>();
                foreach (FONETPosition rec in netpos)
                {
                    if (Variables.cSegmentInfo != null)
                    {
                        // Segment info is read on the driver instance and copied to new children
                        // only; a calculator created earlier keeps the segment info it received
                        // then.
                        Variables.cSegmentInfo.TryGetValue(rec.Segment, out _cSegInfo);
                        _sSegment = rec.Segment;
                    }
                    // Key parts are concatenated without a separator, and the same form is rebuilt
                    // in IntraScanBenifit to find siblings.
                    cMarginTable.TryGetValue(rec.Client + rec.Segment + rec.Symbol, out outValue);
                    if (outValue == null)
                    {
                        outValue = new MarginCalculater();
                        cMarginTable.Add(rec.Client + rec.Segment + rec.Symbol, outValue);
                        // Each child shares the position list and the result dictionary, which
                        // CalcExposureMargin, CalcSpanMargin and IntraScanBenifit all depend on.
                        outValue.cnetpos = netpos;
                        outValue._cSegInfo = this._cSegInfo;
                        outValue._netpos = rec;
                        outValue._sSegment = rec.Segment;
                        outValue._sSymbol = rec.Symbol;
                        outValue.client = rec.Client;
                        outValue.cMarginTable = cMarginTable;
                        // The new calculator starts as long-options-only; CalcSpanMargin clears the
                        // flag on any future or short option.
                        outValue.bIsOptionBuyOnly = true;
                        // Exposure must run first: it calls GetMarginParam, and CalcSpanMargin
                        // relies on the state it leaves, while IntraScanBenifit needs the span
                        // run's _Som.
                        outValue.CalcExposureMargin(rec.Symbol);
                        outValue.CalcSpanMargin(rec.Symbol);
                        if (outValue.Segment == "MCX" || outValue.Segment == "NCDEX")
                        {
                            outValue.IntraScanBenifit(rec.Symbol);
                        }
                    }
                    else
                    {
                        // Replacing _netpos matters because the MCX span scaling and the intra
                        // step take LotSize, Comultiplier and Symbol from the most recent record.
                        outValue._netpos = rec;
                        outValue.cMarginTable = cMarginTable;
                        outValue.CalcExposureMargin(outValue.Symbol);
                        outValue.CalcSpanMargin(outValue.Symbol);
                        if (outValue.Segment == "MCX" || outValue.Segment == "NCDEX")
                        {
                            outValue.IntraScanBenifit(outValue.Symbol);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            // On an exception the partial dictionary built so far is returned.
            return cMarginTable;
        }

        /// <summary>
        /// Rebuilds exposure for this client, segment and symbol: loads parameters, walks futures
        /// by expiry accumulating additional, special, ELM, tender and delivery margins, pairs
        /// opposite positions of neighbouring months into spread legs, prices spread and non-spread
        /// exposure, then adds exposure for short options.
        /// </summary>
        private void CalcExposureMargin(string sSymbol)
        {
            List<decimal> cList = null, cListPrice = null;
            List<decimal> cListSpread = null;
            try
            {
                Dictionary<string, RPFMaster> cRiskParamFile = null;
                RPFMaster cRPFMaster = null;
                FutureInfo cFutureInfo = null;
                decimal nTotalNetQty = 0;
                decimal nCurrentNetQty = 0;
                decimal nNextNetQty = 0;
                decimal nCurrentPrice = 0;
                decimal nNextPrice = 0;
                decimal nDelta = 0;
                decimal ContractSpread = 0;

                var cListsplread = new List<decimal>();
                int i = 0;
                // These accumulators are cleared because Calculate calls this method again for
                // every record of the same key and the loops below add to them.
                _nAdd_pre_ExpiryMargin = 0;
                _nAddLongMargin = 0;
                _nAddShortMargin = 0;
                _nSpanMargin = 0;
                _nSplLongMargin = 0;
                _nDeliveryMargin = 0;
                _nTenderMargin = 0;
                _Elm_short = 0;
                _Elm_long = 0;
                GetMarginParam();
                // Without parameters every exposure component is zeroed and the method ends before
                // any position is read.
                if (_cMarginParam == null)
                {
                    _nSpreadMargin = 0;
                    _nNonSpreadMargin = 0;
                    _nOptionMargin = 0;
                    _nExposureMargin = 0;
                    _nAdd_pre_ExpiryMargin = 0;
                    _nAddLongMargin = 0;
                    _nAddShortMargin = 0;
                    _nSpanMargin = 0;
                    _nSplLongMargin = 0;
                    _nDeliveryMargin = 0;
                    _nTenderMargin = 0;
                    return;
                }

                // A missing risk file or symbol entry zeroes only the composite exposure; the
                // other components keep the cleared values set above.
                Variables.cRiskParamFile.TryGetValue(Segment, out cRiskParamFile);
                if (cRiskParamFile == null)
                {
                    _nExposureMargin = 0;
                    return;
                }
                cRiskParamFile.TryGetValue(sSymbol, out cRPFMaster);
                if (cRPFMaster == null)
                {
                    _nExposureMargin = 0;
                    return;
                }
                List<FONETPosition> Futures = null;
                // Substring needs an instrument type of at least three characters. Ordering by
                // expiry puts neighbouring months next to each other, which the pairing loop below
                // depends on.
                Futures = cnetpos.Where(rec => rec.Client == client && rec.Symbol == sSymbol && rec.Segment == Segment && rec.InstrumentType.Substring(0, 3) == "FUT")
                        .OrderBy(rec => rec.ExpiryDate).ToList();
                cListPrice = new List<decimal>(); cList = new List<decimal>(); cListSpread = new List<decimal>();
                i = 0;
                foreach (FONETPosition rec in Futures)
                {
                    // A future with no risk-file entry is priced at its BfRate so it still
                    // contributes to every sum.
                    if (!cRPFMaster.cFutureInfo.TryGetValue(rec.ExpiryDate.Date, out cFutureInfo))
                    {
                        cFutureInfo = new FutureInfo();
                        cFutureInfo.Price = (decimal)rec.BfRate;
                        cFutureInfo.ExpiryDate = rec.ExpiryDate.Date;
                    }
                    // Commodity segments switch to expiry-specific parameters per contract, so
                    // each future's percentages come from its own month when present, else from
                    // any entry for the symbol, as in GetMarginParam.
                    if ((rec.Segment == "NCDEX") || (rec.Segment == "MCX") || (Segment == "BSECOM") || (Segment == "NSECOM"))
                    {
                        // Commodity segments switch to expiry-specific parameters per contract, so
                        // each future's percentages come from its own month when present, else from
                        // any entry for the symbol, as in GetMarginParam.
                        if (!_cMarginTable.TryGetValue(rec.Symbol + rec.ExpiryDate.ToString("ddMMyyyy"), out _cMarginParam))
                        {
                            _cMarginParam = _cMarginTable.First(x => x.Value.sSYMBOL == _sSymbol).Value;
                        }
                    }
                    // cList and cListPrice stay parallel: index k holds one future's net quantity
                    // and price, in expiry order.
                    cList.Add(rec.NetQty);
                    if (cFutureInfo == null)
                    {
                        cListPrice.Add(0);
                    }
                    else
                    {
                        cListPrice.Add(cFutureInfo.Price);
                    }
                    i += 1;

                    try
                    {
                        if (Segment == "NCDEX")
                        {
                            cListsplread.Add(_cMarginParam.nADD_MGN_LONG);
                        }
                        // Zero quantities fall into the short branch and add nothing, because
                        // every term there multiplies by the absolute quantity.
                        if (rec.NetQty > 0)
                        {
                            nTotalNetQty += rec.NetQty;
                            if (Segment == "MCX" || Segment == "BSECOM" || Segment == "NSECOM")
                            {
                                // Example: 2 lots, Comultiplier 1, LotSize 100, price 5000 and
                                // nElm_long 1 give 2 × 1 × 100 × 5000 × 1 / 100 = 10000.
                                _Elm_long += rec.NetQty * (decimal)rec.Comultiplier * rec.LotSize * cFutureInfo.Price * _cMarginParam.nElm_long / 100;
                                _nAddLongMargin += rec.NetQty * cFutureInfo.Price * (decimal)rec.Comultiplier * rec.LotSize * _cMarginParam.nADD_MGN_LONG / 100;
                                _nSplLongMargin += rec.NetQty * cFutureInfo.Price * (decimal)rec.Comultiplier * rec.LotSize * _cMarginParam.nSPL_CASH_LONG / 100;
                            }
                            else if (Segment == "NCDEX")
                            {
                                // NCDEX terms carry no LotSize factor, unlike the MCX and exchange
                                // commodity formulas above.
                                _nAddLongMargin += rec.NetQty * cFutureInfo.Price * (decimal)rec.Comultiplier * (_cMarginParam.nADD_MGN_LONG / 100);
                                _nSplLongMargin += rec.NetQty * cFutureInfo.Price * (decimal)rec.Comultiplier * (_cMarginParam.nSPL_CASH_LONG / 100);
                            }
                        }
                        else
                        {
                            nCurrentNetQty += rec.NetQty;
                            if (Segment == "MCX" || Segment == "BSECOM" || Segment == "NSECOM")
                            {
                                _nAddShortMargin += Math.Abs(rec.NetQty) * cFutureInfo.Price * (decimal)rec.Comultiplier * rec.LotSize * _cMarginParam.nADD_MGN_SHORT / 100;
                                _nSplShortMargin += Math.Abs(rec.NetQty) * cFutureInfo.Price * (decimal)rec.Comultiplier * rec.LotSize * _cMarginParam.nSPL_CASH_SHORT / 100;
                                _Elm_short += Math.Abs(rec.NetQty) * (decimal)rec.Comultiplier * rec.LotSize * cFutureInfo.Price * _cMarginParam.nElm_short / 100;
                            }
                            else if (Segment == "NCDEX")
                            {
                                _nAddShortMargin += Math.Abs(rec.NetQty) * cFutureInfo.Price * (decimal)rec.Comultiplier * (_cMarginParam.nADD_MGN_SHORT / 100);
                                _nSplShortMargin += Math.Abs(rec.NetQty) * cFutureInfo.Price * (decimal)rec.Comultiplier * (_cMarginParam.nSPL_CASH_SHORT / 100);
                            }
                        }
                        if (Segment == "MCX")
                        {
                            // For MCX the tender parameter is added to the quantity-value product
                            // before the division by 100, so it acts as a flat amount per contract
                            // rather than a percentage.
                            _nTenderMargin += (Math.Abs(rec.NetQty) * cFutureInfo.Price * (decimal)rec.Comultiplier * rec.LotSize * _cMarginParam.nADD_MGN_PREEXPIRY
                                + _cMarginParam.nTENDER_MGN) / 100;
                            _nDeliveryMargin += Math.Abs(rec.NetQty) * (decimal)rec.Comultiplier * rec.LotSize * cFutureInfo.Price * _cMarginParam.nDELLIVERY_MGN / 100;
                        }
                        else if (Segment == "NCDEX")
                        {
                            _nTenderMargin += Math.Abs(rec.NetQty) * cFutureInfo.Price * (decimal)rec.Comultiplier * (_cMarginParam.nADD_MGN_PREEXPIRY + _cMarginParam.nTENDER_MGN) / 100;
                            _nDeliveryMargin += Math.Abs(rec.NetQty) * (decimal)rec.Comultiplier * cFutureInfo.Price * _cMarginParam.nDELLIVERY_MGN / 100;
                        }
                    }
                    catch (Exception ee) { LogWriter.WriteLog(this, ee); }
                }

                if (nTotalNetQty == 0 && nCurrentNetQty == 0)
                {
                    _nExposureMargin = 0;
                }

                // The outer loop allows as many passes as there were futures; each pass scans
                // neighbouring pairs and collapses those with opposite signs.
                i = cList.Count;

                bool isSpread = false;
                for (; i > 0; i--)
                {
                    for (int j = 0; j < cList.Count - 1; j++)
                    {
                        nCurrentNetQty = cList[j];
                        nNextNetQty = cList[j + 1];
                        nCurrentPrice = cListPrice[j];
                        nNextPrice = cListPrice[j + 1];
                        try
                        {
                            // Same-sign neighbours are not a spread and are left for a later pass,
                            // after an opposite leg may have moved next to them.
                            if (nCurrentNetQty > 0 && nNextNetQty > 0)
                            {
                            }
                            else if (nCurrentNetQty < 0 && nNextNetQty < 0)
                            {
                            }
                            else
                            {
                                if (nCurrentNetQty != 0 && nNextNetQty != 0)
                                {
                                    if (nCurrentNetQty != nNextNetQty)
                                    {
                                        // Equal opposite legs fully offset: the spread value is
                                        // recorded and both entries go, so no non-spread exposure
                                        // remains for them. Example: [5, -5] at prices [100, 101]
                                        // records 505 outside NCDEX.
                                        if (Math.Abs(nCurrentNetQty) == Math.Abs(nNextNetQty))
                                        {
                                            if (Segment == "NCDEX")
                                            {
                                                cListSpread.Add(Math.Abs(nCurrentNetQty) * nNextPrice);
                                                cListSpread.Add(Math.Abs(nCurrentNetQty) * nCurrentPrice);
                                            }
                                            else
                                            {
                                                // Outside NCDEX a spread is valued once at the later
                                                // month's price; NCDEX records both legs' values.
                                                cListSpread.Add(Math.Abs(nCurrentNetQty) * nNextPrice);
                                            }
                                            nCurrentNetQty = 0;
                                            nNextNetQty = 0;
                                            // Removing index j twice drops the current leg and
                                            // then the next one, which has shifted into its place.
                                            if (cList != null && cList.Count != 0 && cList.Count >= j) { cList.RemoveAt(j); } if (cListPrice != null && cListPrice.Count != 0 && cListPrice.Count >= j) { cListPrice.RemoveAt(j); }
                                            if (cListsplread != null && cListsplread.Count != 0 && cListsplread.Count >= j) { cListsplread.RemoveAt(j); }
                                            if (cList != null && cList.Count != 0 && cList.Count >= j) { cList.RemoveAt(j); } if (cListPrice != null && cListPrice.Count != 0 && cListPrice.Count >= j) { cListPrice.RemoveAt(j); }
                                            if (cListsplread != null && cListsplread.Count != 0 && cListsplread.Count >= j) { cListsplread.RemoveAt(j); }
                                            isSpread = true;
                                        }
                                        else if (Math.Abs(nCurrentNetQty) > Math.Abs(nNextNetQty))
                                        {
                                            if (Segment == "NCDEX")
                                            {
                                                cListSpread.Add(Math.Abs(nNextNetQty) * nNextPrice);
                                                cListSpread.Add(Math.Abs(nNextNetQty) * nCurrentPrice);
                                            }
                                            else
                                            {
                                                cListSpread.Add(Math.Abs(nNextNetQty) * nNextPrice);
                                            }
                                            cList[j] = nCurrentNetQty + nNextNetQty;
                                            nNextNetQty = 0;
                                            if (cList != null && cList.Count != 0 && cList.Count > j + 1) { cList.RemoveAt(j + 1); } if (cListPrice != null && cListPrice.Count != 0 && cListPrice.Count > j + 1) { cListPrice.RemoveAt(j + 1); }
                                            if (cListsplread != null && cListsplread.Count != 0 && cListsplread.Count >= j + 1) { cListsplread.RemoveAt(j + 1); }
                                            isSpread = true;
                                        }
                                        else
                                        {
                                            if (Segment == "NCDEX")
                                            {
                                                cListSpread.Add(Math.Abs(nCurrentNetQty) * nNextPrice);
                                                cListSpread.Add(Math.Abs(nCurrentNetQty) * nCurrentPrice);
                                            }
                                            else
                                            {
                                                cListSpread.Add(Math.Abs(nCurrentNetQty) * nNextPrice);
                                            }
                                            cList[j + 1] = nNextNetQty + nCurrentNetQty;
                                            nCurrentNetQty = 0;
                                            if (cList != null && cList.Count != 0 && cList.Count > j + 1) { cList.RemoveAt(j); } if (cListPrice != null && cListPrice.Count != 0 && cListPrice.Count > j + 1) { cListPrice.RemoveAt(j); }
                                            if (cListsplread != null && cListsplread.Count != 0 && cListsplread.Count >= j) { cListsplread.RemoveAt(j); }
                                            isSpread = true;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogWriter.Log(ex);
                        }
                    }
                }

                nDelta = 0;
                // Equity-style segments charge spread legs at the exposure percentage divided by
                // the segment's spread benefit, or by 3 when that is zero. Example: spread value
                // 404 and nEXP_MGN 2 give 404 × 0.02 / 3 ≈ 2.69.
                if (Segment != "NSECD" && Segment != "MCXCD"
                    && Segment != "MCX" && Segment != "BSECD"
                    && Segment != "NCDEX")
                {
                    foreach (decimal rec in cListSpread)
                    {
                        ContractSpread += rec;
                    }
                    if (_cSegInfo.SpreadBefifit == 0.00M)
                    {
                        _nSpreadMargin = ContractSpread * (_cMarginParam.nEXP_MGN / 100) / 3;
                    }
                    else
                    {
                        _nSpreadMargin = ContractSpread * (_cMarginParam.nEXP_MGN / 100) / _cSegInfo.SpreadBefifit;
                    }

                    ContractSpread = 0;
                    // Whatever survived pairing is non-spread exposure; with [6, 6] at [100, 102]
                    // and nEXP_MGN 2 that is 1212 × 0.02 = 24.24.
                    for (i = 0; i < cList.Count; i++)
                    {
                        nCurrentNetQty = cList[i];
                        nCurrentPrice = cListPrice[i];
                        ContractSpread += Math.Abs(nCurrentNetQty) * nCurrentPrice;
                    }
                    _nNonSpreadMargin = ContractSpread * (_cMarginParam.nEXP_MGN / 100);
                }
                else
                {
                    // Currency, MCX and NCDEX scale by contract size taken from the earliest
                    // future. With no futures this branch assigns nothing, so spread and
                    // non-spread exposure keep their earlier values.
                    FONETPosition ssFuture = Futures.FirstOrDefault();
                    if (ssFuture != null)
                    {
                        foreach (decimal rec in cListSpread)
                        {
                            ContractSpread += rec;
                        }
                        if (Segment == "NCDEX")
                        {
                            _nSpreadMargin = ContractSpread * (decimal)_cMarginParam.nEXP_MGN * (decimal)ssFuture.Comultiplier * 0.01M / 1;
                        }
                        else
                        {
                            // Example outside NCDEX: spread value 404, nINIT_MARGIN 0.5,
                            // Comultiplier 1 and LotSize 1000 give 404 × 0.5 × 1 × 10 / 3 ≈
                            // 673.33.
                            _nSpreadMargin = ContractSpread * _cMarginParam.nINIT_MARGIN * (decimal)ssFuture.Comultiplier
                                * (ssFuture.LotSize / (decimal)100) / 3;
                        }
                        ContractSpread = 0;
                        for (i = 0; i < cList.Count; i++)
                        {
                            nCurrentNetQty = cList[i];
                            nCurrentPrice = cListPrice[i];
                            ContractSpread += Math.Abs(nCurrentNetQty) * nCurrentPrice;
                        }
                        if (Segment == "NCDEX")
                        {
                            _nNonSpreadMargin = ContractSpread
                                                * (decimal)_cMarginParam.nEXP_MGN
                                                * ((decimal)ssFuture.Comultiplier * 0.01M);
                        }
                        else
                        {
                            _nNonSpreadMargin = ContractSpread
                                                * _cMarginParam.nINIT_MARGIN
                                                * ((decimal)ssFuture.Comultiplier * ((decimal)ssFuture.LotSize / (decimal)100));
                        }
                    }
                }

                List<FONETPosition> Options = null;

                // Only short options carry exposure here, ordered by expiry.
                Options = cnetpos.Where(rec => rec.Client == client && rec.Symbol == sSymbol && rec.Segment == Segment && rec.InstrumentType.Substring(0, 3) == "OPT" && rec.NetQty < 0)
                        .OrderBy(rec => rec.ExpiryDate).ToList();
                nDelta = 0;
                ContractSpread = 0;
                if (Segment != "NSECD" && Segment != "MCXCD"
                    && Segment != "MCX" && Segment != "BSECD"
                    && Segment != "NCDEX" && Segment != "BSECOM" && Segment != "NSECOM")
                {
                    foreach (FONETPosition rec in Options)
                    {
                        // Each option starts from the symbol's exposure percentage and is
                        // overridden by a record keyed on symbol, expiry, strike to two decimals
                        // and option type, or else by the record for strike 0.00 CE of that
                        // expiry.
                        decimal AddMargin = _cMarginParam.nEXP_MGN / 100;
                        if (_cMarginTable.TryGetValue(rec.Symbol + rec.ExpiryDate.ToString("ddMMyyyy") +
                            rec.StrikePrice.ToString("0.00") + rec.OptionType.Trim(), out _oMarginParam))
                        {
                            AddMargin = _oMarginParam.nEXP_MGN / 100;
                        }
                        else if (_cMarginTable.TryGetValue(rec.Symbol + rec.ExpiryDate.ToString("ddMMyyyy") + "0.00CE", out _oMarginParam))
                        {
                            AddMargin = _oMarginParam.nEXP_MGN / 100;
                        }
                        // Exposure is on the underlying's notional. Example: -50 quantity,
                        // underlying 20000 and a 2 percent rate give 50 × 20000 × 0.02 = 20000.
                        ContractSpread += Math.Abs(rec.NetQty) * cRPFMaster.cUnderLayingInfo.UnderlayingPrice * AddMargin;
                    }
                    _nOptionMargin = ContractSpread;
                    _nExposureMargin = _nSpreadMargin + _nNonSpreadMargin + _nOptionMargin;
                }
                else
                {
                    // Commodity and currency options are summed at the underlying price and scaled
                    // by the earliest short option's contract size; with no short options the
                    // option part is 0.
                    FONETPosition ssFuture = Options.FirstOrDefault();
                    if (ssFuture != null)
                    {
                        foreach (FONETPosition rec in Options)
                        {
                            ContractSpread += Math.Abs(rec.NetQty) * cRPFMaster.cUnderLayingInfo.UnderlayingPrice;
                            try
                            {
                                if (Segment == "MCX" || Segment == "BSECOM" || Segment == "NSECOM")
                                {
                                    // ELM for these options uses the future of the option's
                                    // expiry, else the first future in the risk file, else the
                                    // option's BfRate.
                                    if (!cRPFMaster.cFutureInfo.TryGetValue(rec.ExpiryDate.Date, out cFutureInfo))
                                    {
                                        try
                                        {
                                            cFutureInfo = cRPFMaster.cFutureInfo.Values.FirstOrDefault();
                                        }
                                        catch (Exception)
                                        {
                                            cFutureInfo = new FutureInfo();
                                            cFutureInfo.Price = (decimal)rec.BfRate;
                                            cFutureInfo.ExpiryDate = rec.ExpiryDate.Date;
                                        }
                                        if (cFutureInfo == null)
                                        {
                                            cFutureInfo = new FutureInfo();
                                            cFutureInfo.Price = (decimal)rec.BfRate;
                                            cFutureInfo.ExpiryDate = rec.ExpiryDate.Date;
                                        }
                                    }
                                    if (rec.NetQty > 0)
                                    {
                                        _Elm_long += rec.NetQty * (decimal)rec.Comultiplier * rec.LotSize * cFutureInfo.Price * _cMarginParam.nElm_long / 100;
                                    }
                                    else
                                    {
                                        _Elm_short += Math.Abs(rec.NetQty) * (decimal)rec.Comultiplier * rec.LotSize * cFutureInfo.Price * _cMarginParam.nElm_short / 100;
                                    }
                                    // CRUDEOIL short options add a fixed amount per lot from
                                    // Variables.spmargin when an entry for the symbol and expiry
                                    // exists.
                                    if (rec.Symbol == "CRUDEOIL")
                                    {
                                        if (Variables.spmargin.ContainsKey(rec.Symbol + rec.ExpiryDate.ToString("ddMMyyyy")))
                                        {
                                            _nAddShortMargin = _nAddShortMargin + Convert.ToDecimal(Math.Abs(rec.NetQty) * Variables.spmargin[rec.Symbol + rec.ExpiryDate.ToString("ddMMyyyy")].Rateperlot);
                                        }
                                    }
                                }
                            }
                            catch (Exception ee)
                            {
                                LogWriter.WriteLog(this, ee);
                            }
                        }
                        if (Segment == "NCDEX")
                        {
                            // NCDEX scales by Comultiplier only, currency segments by lot size and
                            // Comultiplier at the exposure percentage, and the rest by lot size
                            // and Comultiplier at the initial margin percentage.
                            _nOptionMargin = ContractSpread * (decimal)_cMarginParam.nEXP_MGN * ((decimal)ssFuture.Comultiplier / 100);
                        }
                        else if (Segment == "NSECD" || Segment == "BSECD" || Segment == "MCXCD")
                        {
                            _nOptionMargin = ContractSpread * (decimal)_cMarginParam.nEXP_MGN * ((decimal)ssFuture.LotSize * (decimal)ssFuture.Comultiplier / 100);
                        }
                        else
                        {
                            _nOptionMargin = ContractSpread * _cMarginParam.nINIT_MARGIN
                                * ((decimal)ssFuture.LotSize * (decimal)ssFuture.Comultiplier / 100);
                        }
                    }
                    else
                    {
                        _nOptionMargin = 0;
                    }
                    // Composite exposure is refreshed here even when there are no short options,
                    // so non-commodity branches always end with a current total.
                    _nExposureMargin = _nSpreadMargin + _nNonSpreadMargin + _nOptionMargin;
                }
                return;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
                return;
            }
            finally
            {
                cListPrice = null; cList = null; cListSpread = null;
            }
        }

        private void _CalcSpanMargin(string sSymbol)
        {
            List<DateTime> cListExpiry;
            List<decimal> cList;
            decimal[] ar = new decimal[16] { 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M };
            List<decimal> cSpanContractSpread = null;
            try
            {
                Dictionary<string, RPFMaster> cRiskParamFile = null;
                RPFMaster cRPFMaster = null;
                FutureInfo cFutureInfo = null;
                OptionInfo cOptionInfo = null;
                ScanArray cScanArray = null;
                SpreadLag cSpreadLaginfo = null;
                decimal nDelta = 0;
                decimal nNextDelta = 0;
                DateTime dCurExpiry, dNextExpiry;
                decimal nContractSpread = 0;
                decimal nSpreadEw = 0;
                List<tmpDelta> cDelta = new List<tmpDelta>();
                List<tmpDelta1> cDelta1 = new List<tmpDelta1>();
                List<tmpDelta1> cDelta2 = new List<tmpDelta1>();
                decimal[] ar1 = new decimal[16] { 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M };
                decimal ContractSpread = 0;
                decimal nSpreadAmount = 0;
                int i = 0;
                int j = 0;
                tmpDelta cTmpDelta = null;
                decimal dSum = 0; decimal nBhavPrice = 0;
                decimal dSum1 = 0; decimal dSum2 = 0;
                decimal nMtm = 0;

                #region Scan Margin

                #region Select Record

                if (!Variables.cRiskParamFile.TryGetValue(Segment, out cRiskParamFile))
                {
                    _nSpanMargin = 0;
                    return;
                }
                if (!cRiskParamFile.TryGetValue(sSymbol, out cRPFMaster))
                {
                    _nExposureMargin = 0;
                    return;
                }

                if (!cRiskParamFile.TryGetValue(sSymbol, out cRPFMaster))
                {
                    _nExposureMargin = 0;
                    return;
                }

                List<FONETPosition> lstFONETPosition = cnetpos.Where(rec => rec.Client == client && rec.Symbol == Symbol && rec.Segment == Segment && rec.NetQty != 0)
        .OrderBy(rec => rec.ExpiryDate)
        .ThenBy(rec => rec.InstrumentType)
        .ThenBy(rec => rec.Symbol).ToList();

                #endregion Select Record

                #region

                i = 0;
                foreach (FONETPosition NetPos in lstFONETPosition)
                {
                    if (NetPos.InstrumentType.Substring(0, 3) == "FUT")
                    {
                        bIsOptionBuyOnly = false;
                        cRPFMaster.cFutureInfo.TryGetValue(NetPos.ExpiryDate.Date, out cFutureInfo);
                        if (cFutureInfo != null)
                        {
                            for (j = 0; j < 16; j++)
                            {
                                if (NetPos.Segment == "NCDEX")
                                {
                                    ar[j] = ar[j] + Math.Abs(NetPos.NetQty) * cFutureInfo.cScanArray.Array[j];
                                }
                                else if (NetPos.Segment == "MCX" && NetPos.ExpiryDate > cRPFMaster.InterTire)
                                {
                                    ar1[j] = ar1[j] + Math.Abs(NetPos.NetQty) * cFutureInfo.cScanArray.Array[j];
                                }
                                else if (NetPos.Segment == "DGCX" && NetPos.ExpiryDate > cRPFMaster.InterTire)
                                {
                                    ar1[j] = ar1[j] + Math.Abs(NetPos.NetQty) * cFutureInfo.cScanArray.Array[j];
                                }
                                else
                                {
                                    ar[j] = ar[j] + NetPos.NetQty * cFutureInfo.cScanArray.Array[j];
                                }
                            }
                            nDelta += NetPos.NetQty * cFutureInfo.cScanArray.Delta;
                            try
                            {
                                NetPos.setmtm((double)cFutureInfo.Price);
                                nMtm = nMtm + (decimal)NetPos.MTM;
                            }
                            catch (Exception ex)
                            {
                                LogWriter.Log(ex);
                            }
                        }
                        else
                        {
                            nDelta += 0;
                        }
                    }
                    else
                    {
                        if (NetPos.NetQty < 0)
                        {
                            bIsOptionBuyOnly = false;
                        }
                        cRPFMaster.cOptionInfo.TryGetValue(NetPos.ExpiryDate.Date, out cOptionInfo);
                        if (cOptionInfo != null)
                        {
                            if (Segment == "NSECD")
                            {
                                cOptionInfo.cScanArray.TryGetValue(NetPos.StrikePrice.ToString("0.0000") + NetPos.OptionType.Substring(0, 1), out cScanArray);
                            }
                            else
                            {
                                cOptionInfo.cScanArray.TryGetValue(NetPos.StrikePrice.ToString("0.00") + NetPos.OptionType.Substring(0, 1), out cScanArray);
                            }
                            if (cScanArray != null)
                            {
                                for (j = 0; j < 16; j++)
                                {
                                    ar[j] = ar[j] + NetPos.NetQty * cScanArray.Array[j];
                                }
                                nDelta += NetPos.NetQty * cScanArray.Delta;
                                if (Segment == "MCX" || Segment == "MCXCD" || Segment == "NSECD" || Segment == "BSECD" || Segment == "DGCX" || Segment == "BSECOM" || Segment == "NSECOM")
                                {
                                    nBhavPrice = nBhavPrice + (NetPos.NetQty * (decimal)NetPos.Comultiplier * NetPos.LotSize * cScanArray.Price);
                                }
                                else if (Segment == "NCDEX")
                                {
                                    nBhavPrice = nBhavPrice + (NetPos.NetQty * (decimal)NetPos.Comultiplier * cScanArray.Price);
                                }
                                else
                                {
                                    nBhavPrice = nBhavPrice + (NetPos.NetQty * cScanArray.Price);
                                }
                            }
                            else
                            {
                                nDelta += 0;
                            }
                        }
                    }

                    if (nDelta != 0)
                    {
                        cTmpDelta = new tmpDelta();
                        cTmpDelta.dExpiry = NetPos.ExpiryDate;
                        cTmpDelta.nDelta = nDelta;
                        cTmpDelta.nCount = i;
                        if (!(NetPos.Segment == "MCX" && NetPos.ExpiryDate > cRPFMaster.InterTire))
                        {
                            if (!(NetPos.Segment == "DGCX" && NetPos.ExpiryDate > cRPFMaster.InterTire))
                            {
                                cDelta.Add(cTmpDelta);
                            }
                        }

                        nDelta = 0;
                    }
                }
                var results = cDelta.GroupBy(dd => dd.dExpiry)
                    .Select(g => new
                    {
                        ExpDate = g.Key,
                        Sum = g.Sum(dd => dd.nDelta),
                    });
                i = 0;
                cList = new List<decimal>();
                cListExpiry = new List<DateTime>();

                foreach (var s in results)
                {
                    cListExpiry.Add(s.ExpDate);
                    cList.Add(s.Sum);
                    i += 1;
                }
                cDelta = null;

                cSpanContractSpread = new List<decimal>();

                i = cList.Count;

                for (; i > 0 && cList.Count > 1; i--)
                {
                    for (j = 0; j < cList.Count - 1; j++)
                    {
                        dCurExpiry = cListExpiry[j];
                        dNextExpiry = cListExpiry[j + 1];
                        nDelta = cList[j];
                        nNextDelta = cList[j + 1];
                        try
                        {
                            if (nDelta > 0 && nNextDelta > 0)
                            {
                            }
                            else if (nDelta < 0 && nNextDelta < 0)
                            {
                            }
                            else
                            {
                                if (nDelta != 0 && nNextDelta != 0)
                                {
                                    if (nDelta != nNextDelta)
                                    {
                                        if (Segment == "MCXCD")
                                        {
                                            cRPFMaster.cSpreadLag.TryGetValue(sSymbol + dCurExpiry.ToString("yyyyMMdd") + dNextExpiry.ToString("yyyyMMdd"), out cSpreadLaginfo);
                                        }
                                        else if (Segment == "DGCX")
                                        {
                                            cRPFMaster.cSpreadLag.TryGetValue(_netpos.Symbol + _netpos.Symbol, out cSpreadLaginfo);
                                        }
                                        else
                                        {
                                            cRPFMaster.cSpreadLag.TryGetValue(dCurExpiry.ToString("yyyyMMdd") + dNextExpiry.ToString("yyyyMMdd"), out cSpreadLaginfo);
                                        }
                                        if (Math.Abs(nDelta) == Math.Abs(nNextDelta))
                                        {
                                            nSpreadAmount = Math.Abs(nDelta);
                                            if (cList != null && cList.Count != 0 && cList.Count >= j) { cList.RemoveAt(j); } if (cListExpiry != null && cListExpiry.Count != 0 && cListExpiry.Count >= j) { cListExpiry.RemoveAt(j); }
                                            if (cList != null && cList.Count != 0 && cList.Count >= j) { cList.RemoveAt(j); }
                                            if (cListExpiry != null && cListExpiry.Count != 0 && cListExpiry.Count >= j) { cListExpiry.RemoveAt(j); }
                                        }
                                        else if (Math.Abs(nDelta) > Math.Abs(nNextDelta))
                                        {
                                            nSpreadAmount = Math.Abs(nNextDelta);
                                            cList[j] = nDelta + nNextDelta;
                                            if (cList != null && cList.Count != 0 && cList.Count >= j + 1) { cList.RemoveAt(j + 1); } if (cListExpiry != null && cListExpiry.Count != 0 && cListExpiry.Count >= j + 1) { cListExpiry.RemoveAt(j + 1); }
                                        }
                                        else
                                        {
                                            nSpreadAmount = Math.Abs(nDelta);
                                            cList[j + 1] = nNextDelta + nDelta;
                                            if (cList != null && cList.Count != 0 && cList.Count >= j) { cList.RemoveAt(j); } if (cListExpiry != null && cListExpiry.Count != 0 && cListExpiry.Count >= j) { cListExpiry.RemoveAt(j); }
                                        }
                                        if (cSpreadLaginfo != null)
                                        {
                                            cSpanContractSpread.Add(nSpreadAmount * cSpreadLaginfo.Rate);
                                        }
                                        else
                                        {
                                            if (Segment == "MCX" || Segment == "BSECOM" || Segment == "NSECOM")
                                            {
                                                cSpanContractSpread.Add(nSpreadAmount * (decimal)0.0);
                                            }
                                            else if (Segment == "NCDEX")
                                            {
                                                cSpanContractSpread.Add(Math.Abs(nSpreadAmount) * cRiskParamFile[sSymbol].cFutureInfo[dCurExpiry].cScanArray.Array.Max());
                                                cSpanContractSpread.Add(Math.Abs(nSpreadAmount) * cRiskParamFile[sSymbol].cFutureInfo[dNextExpiry].cScanArray.Array.Max());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogWriter.Log(ex);
                        }
                    }
                }
                ContractSpread = 0;
                foreach (decimal rec in cSpanContractSpread)
                {
                    ContractSpread = ContractSpread + rec;
                }

                #endregion

                dSum = 0;
                foreach (int netpos in cnetpos.Where(rec => rec.Client == client && rec.Symbol == sSymbol && rec.Segment == Segment && rec.InstrumentType.Substring(0, 3) == "OPT"
                && rec.NetQty < 0).OrderBy(rec => rec.ExpiryDate).Select(rec => rec.NetQty).ToList())
                {
                    decimal decLots = (decimal)netpos;
                    dSum = dSum + Math.Abs(decLots) * cRiskParamFile[sSymbol].SomTires;
                }

                #region
                if (Segment == "NCDEX")
                {
                    _nSpanMargin = ar.Max() - ContractSpread * (decimal)0.75;
                }
                else if (Segment == "MCX")
                {
                    if (Variables.para["MCXRPFCHANGE"] == "Y")
                    {
                        if (dSum >= ar.Max() + ar1.Max() + ContractSpread)
                        {
                            _nSpanMargin = dSum * _netpos.LotSize * (decimal)_netpos.Comultiplier;
                            _nScan = (ar.Max() * _netpos.LotSize * (decimal)_netpos.Comultiplier) + (ar1.Max() * _netpos.LotSize * (decimal)_netpos.Comultiplier);
                            _Som = dSum * _netpos.LotSize * (decimal)_netpos.Comultiplier;
                        }
                        else
                        {
                            _nSpanMargin = (ar.Max() * _netpos.LotSize * (decimal)_netpos.Comultiplier) + (ContractSpread * _netpos.LotSize * (decimal)_netpos.Comultiplier) + (ar1.Max() * _netpos.LotSize * (decimal)_netpos.Comultiplier);
                            _nScan = (ar.Max() * _netpos.LotSize * (decimal)_netpos.Comultiplier) + (ar1.Max() * _netpos.LotSize * (decimal)_netpos.Comultiplier);
                            _Som = 0;
                        }
                        _TimeRisk = (ar[0] + ar[1]) / 2;
                        _PairedLoss = GetPairedLoss(ref ar);
                        _FuturePriceRisk = ((ar.Max() * _netpos.LotSize * (decimal)_netpos.Comultiplier) + (_PairedLoss * _netpos.LotSize * (decimal)_netpos.Comultiplier)) / 2 - (_TimeRisk * _netpos.LotSize * (decimal)_netpos.Comultiplier);
                    }
                    else
                    {
                        if (dSum >= ar.Max() + ar1.Max() + ContractSpread)
                        {
                            _nSpanMargin = dSum;
                            _nScan = ar.Max() + ar1.Max();
                            _Som = dSum;
                        }
                        else
                        {
                            _nSpanMargin = ar.Max() + ContractSpread + ar1.Max();
                            _nScan = ar.Max() + ar1.Max();
                            _Som = 0;
                        }
                        _TimeRisk = (ar[0] + ar[1]) / 2;
                        _PairedLoss = GetPairedLoss(ref ar);
                        _FuturePriceRisk = (ar.Max() + _PairedLoss) / 2 - _TimeRisk;
                    }
                }
                else if (Segment == "DGCX")
                {
                    if (dSum >= ar.Max() + ar1.Max() + ContractSpread)
                    {
                        _nSpanMargin = dSum;
                        _nScan = ar.Max() + ar1.Max();
                    }
                    else
                    {
                        _nSpanMargin = ar.Max() + ContractSpread + ar1.Max();
                        _nScan = ar.Max() + ar1.Max();
                    }
                    _TimeRisk = (ar[0] + ar[1]) / 2;
                    _PairedLoss = GetPairedLoss(ref ar);
                    _FuturePriceRisk = (ar.Max() + _PairedLoss) / 2 - _TimeRisk;
                }
                else
                {
                    if (dSum >= ar.Max() + ContractSpread)
                    {
                        _nSpanMargin = dSum;
                        _nScan = ar.Max();
                    }
                    else
                    {
                        _nSpanMargin = ar.Max() + ContractSpread;
                        _nScan = ar.Max();
                    }
                }

                #endregion
                _nNOV = nBhavPrice;
                _Mtm = nMtm;
                if (bIsOptionBuyOnly == true)
                {
                    if (_nSpanMargin > _nNOV)
                    {
                        _nSpanMargin = _nNOV;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
                return;
            }
            finally
            {
                ar = null;
                cListExpiry = null; cList = null; cSpanContractSpread = null;
            }
        }

        /// <summary>
        /// Builds SPAN-style margin for this key. Scenario losses are summed across all nonzero
        /// positions into a 16-value array, deltas are netted across neighbouring expiries for a
        /// calendar spread charge, and the worst scenario plus spread is set against the
        /// short-option minimum. MCX and DGCX also get time risk, paired loss and futures price
        /// risk, long-only option books are capped at net option value, and the result lands in
        /// _nspancalc.
        /// </summary>
        private void CalcSpanMargin(string sSymbol)
        {
            List<DateTime> cListExpiry;
            List<decimal> cList;
            decimal[] ar = new decimal[16] { 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M };
            List<decimal> cSpanContractSpread = null;
            try
            {
                Dictionary<string, RPFMaster> cRiskParamFile = null;
                RPFMaster cRPFMaster = null;
                FutureInfo cFutureInfo = null;
                OptionInfo cOptionInfo = null;
                ScanArray cScanArray = null;
                SpreadLag cSpreadLaginfo = null;
                decimal nDelta = 0;
                decimal nNextDelta = 0;
                DateTime dCurExpiry, dNextExpiry;
                decimal nContractSpread = 0;
                decimal nSpreadEw = 0;
                List<tmpDelta> cDelta = new List<tmpDelta>();
                List<tmpDelta1> cDelta1 = new List<tmpDelta1>();
                List<tmpDelta1> cDelta2 = new List<tmpDelta1>();
                decimal[] ar1 = new decimal[16] { 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M, 0M };
                decimal ContractSpread = 0;
                decimal nSpreadAmount = 0;
                int i = 0;
                int j = 0;
                tmpDelta cTmpDelta = null;
                decimal dSum = 0;
                decimal dSum1 = 0; decimal dSum2 = 0;
                decimal nBhavPrice = 0;
                decimal nMtm = 0;
                #region Scan Margin

                #region Select Record

                // Returning early leaves _nspancalc from the previous run, so SpanMargin keeps
                // reporting it.
                if (!Variables.cRiskParamFile.TryGetValue(Segment, out cRiskParamFile))
                {
                    _nSpanMargin = 0;
                    return;
                }
                if (!cRiskParamFile.TryGetValue(sSymbol, out cRPFMaster))
                {
                    _nExposureMargin = 0;
                    return;
                }

                if (!cRiskParamFile.TryGetValue(sSymbol, out cRPFMaster))
                {
                    _nExposureMargin = 0;
                    return;
                }

                // Sorting by expiry first lets the delta grouping below come out in expiry order;
                // instrument type and symbol only order records within one expiry.
                List<FONETPosition> lstFONETPosition = cnetpos.Where(rec => rec.Client == client && rec.Symbol == Symbol && rec.Segment == Segment && rec.NetQty != 0)
        .OrderBy(rec => rec.ExpiryDate)
        .ThenBy(rec => rec.InstrumentType)
        .ThenBy(rec => rec.Symbol).ToList();

                #endregion Select Record

                #region

                i = 0;
                foreach (FONETPosition NetPos in lstFONETPosition)
                {
                    // Anything not prefixed FUT is treated as an option.
                    if (NetPos.InstrumentType.Substring(0, 3) == "FUT")
                    {
                        bIsOptionBuyOnly = false;
                        cRPFMaster.cFutureInfo.TryGetValue(NetPos.ExpiryDate.Date, out cFutureInfo);
                        if (cFutureInfo != null)
                        {
                            for (j = 0; j < 16; j++)
                            {
                                // NCDEX futures add absolute quantity, so long and short futures
                                // both raise every scenario instead of offsetting.
                                if (NetPos.Segment == "NCDEX")
                                {
                                    ar[j] = ar[j] + Math.Abs(NetPos.NetQty) * cFutureInfo.cScanArray.Array[j];
                                }
                                else if (NetPos.Segment == "DGCX" && NetPos.ExpiryDate > cRPFMaster.InterTire)
                                {
                                    ar1[j] = ar1[j] + Math.Abs(NetPos.NetQty) * cFutureInfo.cScanArray.Array[j];
                                }
                                else if (NetPos.Segment == "MCX" && NetPos.ExpiryDate > cRPFMaster.InterTire)
                                {
                                    ar1[j] = ar1[j] + Math.Abs(NetPos.NetQty) * cFutureInfo.cScanArray.Array[j];
                                }
                                else
                                {
                                    // Other futures add signed quantity, so opposite positions
                                    // offset scenario by scenario.
                                    ar[j] = ar[j] + NetPos.NetQty * cFutureInfo.cScanArray.Array[j];
                                }
                            }
                            nDelta += NetPos.NetQty * cFutureInfo.cScanArray.Delta;
                            // MTM is revalued at the risk-file future price only when
                            // Variables.Updltpfromspan is set; otherwise _Mtm ends as 0.
                            if (Variables.Updltpfromspan==true)
                            {
                                try
                                {
                                    NetPos.setmtm((double)cFutureInfo.Price);
                                    nMtm = nMtm + (decimal)NetPos.MTM;
                                  
                                }
                                catch (Exception ex)
                                {
                                    LogWriter.WriteLog("inner");
                                    LogWriter.Log(ex);
                                    
                                }
                            }
                        }
                        else
                        {
                            nDelta += 0;
                        }
                    }
                    else
                    {
                        if (NetPos.NetQty < 0)
                        {
                            bIsOptionBuyOnly = false;
                        }
                        cRPFMaster.cOptionInfo.TryGetValue(NetPos.ExpiryDate.Date, out cOptionInfo);
                        if (cOptionInfo != null)
                        {
                            // Option scan arrays are keyed by strike plus first letter of the
                            // option type, with four decimals for NSECD and BSECD and two
                            // elsewhere, so strike 83.25 call is found as 83.2500C or 83.25C.
                            if (Segment == "NSECD" || Segment == "BSECD")
                            {
                                cOptionInfo.cScanArray.TryGetValue(NetPos.StrikePrice.ToString("0.0000") + NetPos.OptionType.Substring(0, 1), out cScanArray);
                            }
                            else
                            {
                                cOptionInfo.cScanArray.TryGetValue(NetPos.StrikePrice.ToString("0.00") + NetPos.OptionType.Substring(0, 1), out cScanArray);
                            }
                            if (cScanArray != null)
                            {
                                for (j = 0; j < 16; j++)
                                {
                                    ar[j] = ar[j] + NetPos.NetQty * cScanArray.Array[j];
                                }
                                nDelta += NetPos.NetQty * cScanArray.Delta;
                                // NOV scales by lot size and Comultiplier for these segments, by
                                // Comultiplier alone for NCDEX and by nothing otherwise.
                                if (Segment == "MCX" || Segment == "MCXCD" || Segment == "NSECD" || Segment == "BSECD" || Segment == "DGCX" || Segment == "BSECOM" || Segment == "NSECOM")
                                {
                                    nBhavPrice = nBhavPrice + (NetPos.NetQty * (decimal)NetPos.Comultiplier * NetPos.LotSize * cScanArray.Price);
                                }
                                else if (Segment == "NCDEX")
                                {
                                    nBhavPrice = nBhavPrice + (NetPos.NetQty * (decimal)NetPos.Comultiplier * cScanArray.Price);
                                }
                                else
                                {
                                    nBhavPrice = nBhavPrice + (NetPos.NetQty * cScanArray.Price);
                                }
                            }
                            else
                            {
                                nDelta += 0;
                            }
                        }
                    }

                    // nDelta is cleared after each record is stored, so every entry holds one
                    // position's delta. Far-tier MCX and DGCX deltas are kept out of the netting
                    // because their risk already sits in the far-tier array.
                    if (nDelta != 0)
                    {
                        cTmpDelta = new tmpDelta();
                        cTmpDelta.dExpiry = NetPos.ExpiryDate;
                        cTmpDelta.nDelta = nDelta;
                        cTmpDelta.nCount = i;
                        if (!(NetPos.Segment == "MCX" && NetPos.ExpiryDate > cRPFMaster.InterTire))
                        {
                            if (!(NetPos.Segment == "DGCX" && NetPos.ExpiryDate > cRPFMaster.InterTire))
                            {
                                cDelta.Add(cTmpDelta);
                            }
                        }

                        nDelta = 0;
                    }
                }
                // GroupBy keeps keys in first-appearance order, which follows the expiry sort, so
                // cList and cListExpiry are parallel and ascending. The key is the full expiry
                // value, not only its date part.
                var results = cDelta.GroupBy(dd => dd.dExpiry)
                    .Select(g => new
                    {
                        ExpDate = g.Key,
                        Sum = g.Sum(dd => dd.nDelta),
                    });
                i = 0;
                cList = new List<decimal>();
                cListExpiry = new List<DateTime>();

                foreach (var s in results)
                {
                    cListExpiry.Add(s.ExpDate);
                    cList.Add(s.Sum);
                    i += 1;
                }

                cSpanContractSpread = new List<decimal>();

                i = cList.Count;

                // Netting runs only while at least two expiries remain. Example: deltas [30, -10,
                // -5] first become [20, -5] with spread 10, then [15] with spread 5, and the loop
                // stops.
                for (; i > 0 && cList.Count > 1; i--)
                {
                    for (j = 0; j < cList.Count - 1; j++)
                    {
                        dCurExpiry = cListExpiry[j];
                        dNextExpiry = cListExpiry[j + 1];
                        nDelta = cList[j];
                        nNextDelta = cList[j + 1];
                        try
                        {
                            if (nDelta > 0 && nNextDelta > 0)
                            {
                            }
                            else if (nDelta < 0 && nNextDelta < 0)
                            {
                            }
                            else
                            {
                                if (nDelta != 0 && nNextDelta != 0)
                                {
                                    if (nDelta != nNextDelta)
                                    {
                                        // Spread rates are looked up by symbol plus both expiries
                                        // in yyyyMMdd for these segments, by the symbol twice for
                                        // DGCX, and by the two expiries alone elsewhere.
                                        if (Segment == "MCXCD" || Segment == "MCX" || Segment == "BSECOM" || Segment == "NSECOM")
                                        {
                                            cRPFMaster.cSpreadLag.TryGetValue(_netpos.Symbol + dCurExpiry.ToString("yyyyMMdd") + dNextExpiry.ToString("yyyyMMdd"), out cSpreadLaginfo);
                                        }
                                        else if (Segment == "DGCX")
                                        {
                                            cRPFMaster.cSpreadLag.TryGetValue(_netpos.Symbol + _netpos.Symbol, out cSpreadLaginfo);
                                        }
                                        else
                                        {
                                            cRPFMaster.cSpreadLag.TryGetValue(dCurExpiry.ToString("yyyyMMdd") + dNextExpiry.ToString("yyyyMMdd"), out cSpreadLaginfo);
                                        }
                                        if (Math.Abs(nDelta) == Math.Abs(nNextDelta))
                                        {
                                            nSpreadAmount = Math.Abs(nDelta);
                                            if (cList != null && cList.Count != 0 && cList.Count >= j) { cList.RemoveAt(j); } if (cListExpiry != null && cListExpiry.Count != 0 && cListExpiry.Count >= j) { cListExpiry.RemoveAt(j); }
                                            if (cList != null && cList.Count != 0 && cList.Count >= j) { cList.RemoveAt(j); }
                                            if (cListExpiry != null && cListExpiry.Count != 0 && cListExpiry.Count >= j) { cListExpiry.RemoveAt(j); }
                                        }
                                        else if (Math.Abs(nDelta) > Math.Abs(nNextDelta))
                                        {
                                            nSpreadAmount = Math.Abs(nNextDelta);
                                            cList[j] = nDelta + nNextDelta;
                                            if (cList != null && cList.Count != 0 && cList.Count >= j + 1) { cList.RemoveAt(j + 1); } if (cListExpiry != null && cListExpiry.Count != 0 && cListExpiry.Count >= j + 1) { cListExpiry.RemoveAt(j + 1); }
                                        }
                                        else
                                        {
                                            nSpreadAmount = Math.Abs(nDelta);
                                            cList[j + 1] = nNextDelta + nDelta;
                                            if (cList != null && cList.Count != 0 && cList.Count >= j) { cList.RemoveAt(j); } if (cListExpiry != null && cListExpiry.Count != 0 && cListExpiry.Count >= j) { cListExpiry.RemoveAt(j); }
                                        }
                                        // Each netted amount is charged at the spread rate when
                                        // one is found. Without a rate, MCX-type segments add
                                        // zero, NCDEX adds the amount times each leg's worst
                                        // future scenario, and other segments add nothing.
                                        if (cSpreadLaginfo != null)
                                        {
                                            cSpanContractSpread.Add(nSpreadAmount * cSpreadLaginfo.Rate);
                                        }
                                        else
                                        {
                                            if (Segment == "MCX" || Segment == "BSECOM" || Segment == "NSECOM")
                                            {
                                                cSpanContractSpread.Add(nSpreadAmount * (decimal)0.00);
                                            }
                                            else if (Segment == "NCDEX")
                                            {
                                                // The indexer throws when either expiry has no
                                                // future entry; the catch logs it and that spread is
                                                // not charged, though the list changes above stay.
                                                cSpanContractSpread.Add(Math.Abs(nSpreadAmount) * cRiskParamFile[sSymbol].cFutureInfo[dCurExpiry].cScanArray.Array.Max());
                                                cSpanContractSpread.Add(Math.Abs(nSpreadAmount) * cRiskParamFile[sSymbol].cFutureInfo[dNextExpiry].cScanArray.Array.Max());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogWriter.Log(ex);
                        }
                    }
                }
                cDelta = null;
                ContractSpread = 0;
                foreach (decimal rec in cSpanContractSpread)
                {
                    ContractSpread = ContractSpread + rec;
                }

                #endregion

                dSum = 0;
                // Short-option minimum: absolute short option quantity times SomTires. Example: 3
                // short lots with SomTires 500 give 1500.
                foreach (int netpos in cnetpos.Where(rec => rec.Client == client && rec.Symbol == sSymbol && rec.Segment == Segment && rec.InstrumentType.Substring(0, 3) == "OPT"
                && rec.NetQty < 0).OrderBy(rec => rec.ExpiryDate).Select(rec => rec.NetQty).ToList())
                {
                    decimal decLots = (decimal)netpos;
                    dSum = dSum + Math.Abs(decLots) * cRiskParamFile[sSymbol].SomTires;
                }

                #region
                if (Segment == "NCDEX")
                {
                    // NCDEX takes the worst scenario less 75 percent of the spread charge; no
                    // short-option minimum applies. Example: 9000 worst and 2000 spread give 7500.
                    _nSpanMargin = ar.Max() - ContractSpread * (decimal)0.75;
                }
                else if (Segment == "MCX")
                {
                    // With MCXRPFCHANGE set to Y, span, scan, SOM and futures price risk are
                    // converted to money using LotSize and Comultiplier of the latest record
                    // passed by Calculate. Example: worst 40, far-tier 10, spread 5 and SOM 30
                    // give (40 + 5 + 10) × 100 × 1 = 5500 for lot 100.
                    if (Variables.para["MCXRPFCHANGE"] == "Y")
                    {
                        if (dSum >= ar.Max() + ar1.Max() + ContractSpread)
                        {
                            _nSpanMargin = dSum * _netpos.LotSize * (decimal)_netpos.Comultiplier;
                            _nScan = (ar.Max() * _netpos.LotSize * (decimal)_netpos.Comultiplier) + (ar1.Max() * _netpos.LotSize * (decimal)_netpos.Comultiplier);
                            _Som = dSum * _netpos.LotSize * (decimal)_netpos.Comultiplier;
                        }
                        else
                        {
                            _nSpanMargin = (ar.Max() * _netpos.LotSize * (decimal)_netpos.Comultiplier) + (ContractSpread * _netpos.LotSize * (decimal)_netpos.Comultiplier) + (ar1.Max() * _netpos.LotSize * (decimal)_netpos.Comultiplier);
                            _nScan = (ar.Max() * _netpos.LotSize * (decimal)_netpos.Comultiplier) + (ar1.Max() * _netpos.LotSize * (decimal)_netpos.Comultiplier);
                            _Som = 0;
                        }
                        // Time risk and paired loss stay unscaled here; only futures price risk is
                        // multiplied out. Example: ar[0] 10 and ar[1] 14 give 12; worst 40 at
                        // index 6 with ar[7] 30 gives (40 + 30) / 2 - 12 = 23.
                        _TimeRisk = (ar[0] + ar[1]) / 2;
                        _PairedLoss = GetPairedLoss(ref ar);
                        _FuturePriceRisk = ((ar.Max() * _netpos.LotSize * (decimal)_netpos.Comultiplier) + (_PairedLoss * _netpos.LotSize * (decimal)_netpos.Comultiplier)) / 2 - (_TimeRisk * _netpos.LotSize * (decimal)_netpos.Comultiplier);
                    }
                    else
                    {
                        // Without the flag the same choice is made in scenario units: the larger
                        // of SOM and worst plus spread plus far-tier worst.
                        if (dSum >= ar.Max() + ar1.Max() + ContractSpread)
                        {
                            _nSpanMargin = dSum;
                            _nScan = ar.Max() + ar1.Max();
                            _Som = dSum;
                        }
                        else
                        {
                            _nSpanMargin = ar.Max() + ContractSpread + ar1.Max();
                            _nScan = ar.Max() + ar1.Max();
                            _Som = 0;
                        }
                        _TimeRisk = (ar[0] + ar[1]) / 2;
                        _PairedLoss = GetPairedLoss(ref ar);
                        _FuturePriceRisk = (ar.Max() + _PairedLoss) / 2 - _TimeRisk;
                    }
                }
                else if (Segment == "DGCX")
                {
                    if (dSum >= ar.Max() + ar1.Max() + ContractSpread)
                    {
                        _nSpanMargin = dSum;
                        _nScan = ar.Max() + ar1.Max();
                    }
                    else
                    {
                        _nSpanMargin = ar.Max() + ContractSpread + ar1.Max();
                        _nScan = ar.Max() + ar1.Max();
                    }
                    _TimeRisk = (ar[0] + ar[1]) / 2;
                    _PairedLoss = GetPairedLoss(ref ar);
                    _FuturePriceRisk = (ar.Max() + _PairedLoss) / 2 - _TimeRisk;
                }
                else
                {
                    // Other segments take the larger of SOM and worst scenario plus spread charge.
                    if (dSum >= ar.Max() + ContractSpread)
                    {
                        _nSpanMargin = dSum;
                        _nScan = ar.Max();
                    }
                    else
                    {
                        _nSpanMargin = ar.Max() + ContractSpread;
                        _nsSpreadMargin = ContractSpread;
                        _nScan = ar.Max();
                    }
                }

                #endregion
                _nNOV = nBhavPrice;
                _Mtm = nMtm;
                // Example: span 8000 with NOV 5000 on a long-only book becomes 5000.
                if (bIsOptionBuyOnly == true)
                {
                    if (_nSpanMargin > _nNOV)
                    {
                        _nSpanMargin = _nNOV;
                    }
                }
                #endregion

                #region Final Margin

                // Publishing the result only here means a failure earlier in the method leaves
                // SpanMargin at its previous value.
                _nspancalc = 0;
                _nspancalc = _nSpanMargin;
                #endregion Final Margin
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
                return;
            }
            finally
            {
                ar = null;
                cListExpiry = null; cList = null; cSpanContractSpread = null;
            }
        }

        /// <summary>
        /// Computes an inter-commodity spread benefit for MCX and NCDEX. Spread pairs come from the
        /// pseudo-symbol INTRASPREAD in the segment's risk file, are matched to this client's
        /// entries and positions for both legs, and are netted in Index order with unit factors so
        /// leftover quantity carries to later pairs. Benefits are scan times rate, summed per leg
        /// and stored in IntraMargin.
        /// </summary>
        private void IntraScanBenifit(string sSymbol)
        {
            try
            {
                Dictionary<string, RPFMaster> cRiskParamFile = null;
                RPFMaster cRPFMaster = null;
                List<IntraSpreadLeg> lstIntraSpreadLeg = null;
                List<IntraComm> lstIntraComm = null;

                // Without a risk file the method returns before clearing _nIntraMargin, so a
                // previous benefit stays.
                Variables.cRiskParamFile.TryGetValue(Segment, out cRiskParamFile);
                if (cRiskParamFile == null)
                {
                    _nExposureMargin = 0;
                    return;
                }

                cRiskParamFile.TryGetValue("INTRASPREAD", out cRPFMaster);
                if (cRPFMaster == null)
                {
                    _nIntraMargin = 0;
                    return;
                }

                lstIntraSpreadLeg = cRPFMaster.cIntraSpreadLeg.Values.ToList();

                // Cleared before recomputing, so this calculator keeps a benefit only if this run
                // assigns one.
                _nIntraMargin = 0;

                // Substring(0, 4) below needs at least four characters, hence the length check.
                if (lstIntraSpreadLeg.Count > 0 && _netpos.Symbol.Length > 3)
                {
                    // Pairs whose first symbol contains this symbol's first four characters are
                    // kept. The inner joins need both legs in Variables.cMarginTable for this
                    // client and segment, or the pair is dropped. The group joins let a leg
                    // without positions sum to 0. Quantities are net quantity times Delta summed
                    // over the leg's positions.
                    lstIntraComm =
                           (from ls1 in lstIntraSpreadLeg
                            where ls1.SymbolA.Contains(_netpos.Symbol.Substring(0, 4))
                            join m1 in
                                (from m1 in RMS.Global.Variables.cMarginTable
                                 where m1.Value.Segment == Segment && m1.Value.ClientCode == client
                                 select m1) on ls1.SymbolA equals m1.Value.Symbol
                            join m11 in
                             (from m11 in RMS.Global.Variables.cMarginTable
                              where m11.Value.Segment == Segment && m11.Value.ClientCode == client
                              select m11) on ls1.SymbolB equals m11.Value.Symbol
                            join m2 in
                             (from m2 in RMS.Global.Variables.cFONETPosition
                              where m2.Value.Segment == Segment && m2.Value.Client == client
                              select m2) on ls1.SymbolA equals m2.Value.Symbol into m21
                            join m3 in
                             (from m3 in RMS.Global.Variables.cFONETPosition
                              where m3.Value.Segment == Segment && m3.Value.Client == client
                              select m3) on ls1.SymbolB equals m3.Value.Symbol into m31
                            orderby ls1.Index
                            select new IntraComm
                            {
                                SymbolA = ls1.SymbolA,
                                SymbolB = ls1.SymbolB,
                                RRATE = ls1.Rate,
                                FactorA = ls1.UnitFactorA,
                                FactorB = ls1.UnitFactorB,
                                ScanA = m1.Value.FuturePriceRisk,
                                ScanB = m11.Value.FuturePriceRisk,
                                QtyA = m21.Sum(m2 => (decimal)m2.Value.NetQty * m2.Value.Delta),
                                QtyB = m31.Sum(m3 => (decimal)m3.Value.NetQty * m3.Value.Delta),
                                RemQtyA = m21.Sum(m2 => (decimal)m2.Value.NetQty * m2.Value.Delta),
                                RemQtyB = m31.Sum(m3 => (decimal)m3.Value.NetQty * m3.Value.Delta),
                                BenifitA = 0,
                                BenifitB = 0

                            }).ToList();

                    if (lstIntraComm.Count > 0)
                    {
                        // dRemA and dRemB remember the leftover of the last larger leg, so a
                        // symbol appearing again in a later pair uses its remaining quantity
                        // instead of its full total.
                        decimal dRemA = 0;
                        string sOldSymbolA = "";
                        decimal dRemB = 0;
                        string sOldSymbolB = "";

                        foreach (IntraComm ixC in lstIntraComm)
                        {
                            if (ixC.SymbolA == sOldSymbolA && sOldSymbolA.Length > 1)
                            {
                                ixC.RemQtyA = dRemA;
                            }
                            else if (ixC.SymbolB == sOldSymbolA && sOldSymbolA.Length > 1)
                            {
                                ixC.RemQtyB = dRemA;
                            }
                            if (ixC.SymbolB == sOldSymbolB && sOldSymbolB.Length > 1)
                            {
                                ixC.RemQtyB = dRemB;
                            }
                            else if (ixC.SymbolA == sOldSymbolB && sOldSymbolB.Length > 1)
                            {
                                ixC.RemQtyA = dRemB;
                            }
                            // Legs with the same sign hedge nothing and earn no benefit.
                            if (ixC.RemQtyA > 0 && ixC.RemQtyB > 0)
                            {

                            }
                            else if (ixC.RemQtyA < 0 && ixC.RemQtyB < 0)
                            {

                            }
                            else
                            {
                                if (ixC.RemQtyA != 0 && ixC.RemQtyB != 0)
                                {
                                    if (ixC.RemQtyA * ixC.FactorB != ixC.RemQtyB)
                                    {
                                        // Exact offset after unit factors: both legs get full scan
                                        // times rate and are used up. Example: A +2, B -4, FactorA
                                        // 1, FactorB 2 match because 2 × 2 / 1 = 4.
                                        if (Math.Abs(ixC.RemQtyA * (ixC.FactorB / ixC.FactorA)) == Math.Abs(ixC.RemQtyB))
                                        {
                                            ixC.BenifitA = ixC.ScanA * ixC.RRATE;
                                            ixC.BenifitB = ixC.ScanB * ixC.RRATE;
                                            ixC.RemQtyA = 0;
                                            ixC.RemQtyB = 0;
                                        }
                                        else if (Math.Abs(ixC.RemQtyA * ixC.FactorB) > Math.Abs(ixC.RemQtyB))
                                        {

                                            // A is larger: B gets its full benefit, A a share
                                            // proportional to B's quantity, and A's remainder is
                                            // carried. Example: A +3, B -4, FactorB 2, ScanA 600,
                                            // rate 0.5 give A 600 / 6 × (-4) × 0.5 = -200 with
                                            // remainder 1; SpanMargin uses the absolute value.
                                            ixC.BenifitA = ixC.ScanA / Math.Abs(ixC.RemQtyA * ixC.FactorB) * ixC.RemQtyB * ixC.RRATE;
                                            ixC.BenifitB = ixC.ScanB * ixC.RRATE;
                                            ixC.RemQtyA = (ixC.RemQtyA * ixC.FactorB + ixC.RemQtyB) / ixC.FactorB;
                                            ixC.RemQtyB = 0;
                                            dRemA = ixC.RemQtyA;
                                            sOldSymbolA = ixC.SymbolA;
                                        }
                                        else
                                        {
                                            // B is larger: A gets its full benefit, B a
                                            // proportional share, and B's remainder is carried.
                                            // Example: A +1, B -4, FactorB 2 leave B at -2, and
                                            // B's benefit is ScanB / 4 × 2 × rate.
                                            ixC.BenifitA = ixC.ScanA * ixC.RRATE;
                                            ixC.BenifitB = ixC.ScanB / Math.Abs(ixC.RemQtyB) * Math.Abs(ixC.RemQtyA * ixC.FactorB) * ixC.RRATE;
                                            ixC.RemQtyB = (ixC.RemQtyB + ixC.RemQtyA * ixC.FactorB);
                                            ixC.RemQtyA = 0;
                                            dRemB = ixC.RemQtyB;
                                            sOldSymbolB = ixC.SymbolB;
                                        }
                                    }
                                }

                            }
                        }

                        // Benefits are summed per second-leg symbol and assigned only to the entry
                        // for this calculator's symbol, and only when its SOM is zero.
                        foreach (var rec in lstIntraComm.Where(x => x.BenifitB != 0).GroupBy(ls => new { ls.SymbolB }).Select(g => new
                        {
                            g.Key.SymbolB,
                            bf = g.Sum(ls => ls.BenifitB),
                            bf1 = g.Sum(ls => ls.BenifitA)
                        }).ToList())
                        {
                            if (rec.SymbolB == _netpos.Symbol)
                            {
                                if (_Som == 0)
                                {
                                    _nIntraMargin = rec.bf;
                                }
                                else if (cMarginTable.ContainsKey(client + Segment + rec.SymbolB) && cMarginTable[client + Segment + rec.SymbolB]._Som == 0)
                                {
                                    cMarginTable[client + Segment + rec.SymbolB].IntraMargin = rec.bf;
                                }
                            }
                        }
                        // First-leg sums run after second-leg sums, so a symbol appearing as both
                        // keeps the first-leg total.
                        foreach (var rec in lstIntraComm.Where(x => x.BenifitA != 0).GroupBy(ls => new { ls.SymbolA }).Select(g1 => new
                        {
                            g1.Key.SymbolA,
                            bf = g1.Sum(ls => ls.BenifitA),
                            bf1 = g1.Sum(ls => ls.BenifitB)
                        }).ToList())
                        {
                            if (rec.SymbolA == _netpos.Symbol)
                            {
                                if (_Som == 0)
                                {
                                    _nIntraMargin = rec.bf;
                                }
                                else if (cMarginTable.ContainsKey(client + Segment + rec.SymbolA) && cMarginTable[client + Segment + rec.SymbolA]._Som == 0)
                                {
                                    cMarginTable[client + Segment + rec.SymbolA].IntraMargin = rec.bf;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
                return;
            }
        }

        /// <summary>
        /// Picks the scenario paired with the worst scenario: the same price move with the other
        /// volatility move, indexes 0-1, 2-3, ... 12-13. Ties resolve to the first maximum because
        /// IndexOf returns the first match. Indexes 14 and 15 pair with themselves.
        /// </summary>
        private decimal GetPairedLoss(ref decimal[] ar)
        {
            decimal decRetVal = 0.00M;

            // Example: the worst value at index 9 returns ar[8]; at index 14 it returns ar[14],
            // the worst value itself.
            if (Array.IndexOf(ar, ar.Max()) == 0)
            {
                decRetVal = ar[1];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 1)
            {
                decRetVal = ar[0];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 2)
            {
                decRetVal = ar[3];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 3)
            {
                decRetVal = ar[2];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 4)
            {
                decRetVal = ar[5];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 5)
            {
                decRetVal = ar[4];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 6)
            {
                decRetVal = ar[7];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 7)
            {
                decRetVal = ar[6];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 8)
            {
                decRetVal = ar[9];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 9)
            {
                decRetVal = ar[8];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 10)
            {
                decRetVal = ar[11];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 11)
            {
                decRetVal = ar[10];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 12)
            {
                decRetVal = ar[13];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 13)
            {
                decRetVal = ar[12];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 14)
            {
                decRetVal = ar[14];
            }
            else if (Array.IndexOf(ar, ar.Max()) == 15)
            {
                decRetVal = ar[15];
            }

            return decRetVal;
        }

        /// <summary>
        /// Holds one position's delta and expiry until CalcSpanMargin sums deltas per expiry.
        /// </summary>
        private class tmpDelta
        {
            public DateTime dExpiry;
            public decimal nDelta;
            public int nCount;
        }

        private class tmpDelta1
        {
            public DateTime dExpiry;
            public string series;
            public decimal nDelta;
            public int nCount;
        }

        /// <summary>
        /// One spread pair during intra netting: leg scans from FuturePriceRisk, unit factors and
        /// rate from the spread definition, delta-weighted quantities, the quantities left after
        /// netting, and each leg's benefit.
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
        }
    }
}
