/*
 * Holds per-symbol risk parameters as an object tree. An RPFMaster, created for one symbol, owns
 * an UnderlayingInfo with a single ScanArray, dictionaries of FutureInfo and OptionInfo keyed by
 * expiry date, and dictionaries of SpreadLag, IntraSpreadLeg and CurConv keyed by string. Each
 * FutureInfo carries one ScanArray, while each OptionInfo keeps one ScanArray per strike. A
 * ScanArray wraps a 16-element decimal array plus price, strike, delta and option type. The
 * constructors create the containers empty and callers fill them; no code here loads or computes
 * values.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
namespace RMS.Masters.RPF
{
    public class RPFMaster
    {
        #region private vars

        private string _sSymbol;
        private string _sSymbolExt;
        private decimal _nSomTires;
        private DateTime _nInterTire;
        #endregion

        #region Public Properties
        /// <summary>
        /// These are public fields rather than properties, so callers can read them directly and
        /// can also replace any of them outright.
        /// </summary>
        public UnderlayingInfo cUnderLayingInfo;
        /// <summary>
        /// Keys are full DateTime values, so two expiries on the same day but with different times
        /// are separate entries.
        /// </summary>
        public Dictionary<DateTime, FutureInfo> cFutureInfo;
        public Dictionary<DateTime, OptionInfo> cOptionInfo;

        public Dictionary<string, SpreadLag> cSpreadLag;

        public Dictionary<string, IntraSpreadLeg> cIntraSpreadLeg;
        public Dictionary<string, CurConv> cCurConv;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates every container, including cCurConv, so all public collections are non-null
        /// after this constructor.
        /// </summary>
        public RPFMaster(string Symbol)
        {
            _sSymbol = Symbol;
            cUnderLayingInfo = new UnderlayingInfo();
            cFutureInfo = new Dictionary<DateTime, FutureInfo>();
            cOptionInfo = new Dictionary<DateTime, OptionInfo>();
            cSpreadLag = new Dictionary<string, SpreadLag>();
            cIntraSpreadLeg = new Dictionary<string, IntraSpreadLeg>();
            cCurConv = new Dictionary<string, CurConv>(); ;
        }
        /// <summary>
        /// Creates the same containers as the one-argument constructor except cCurConv, which stays
        /// null here, so code using cCurConv on an instance built this way must assign it first.
        /// Any exception is logged through Logs.LogWriter and swallowed, which can leave the object
        /// partly built.
        /// </summary>
        public RPFMaster(string Symbol, String SymbolExt)
        {
            try
            {
                _sSymbol = Symbol;
                _sSymbolExt = SymbolExt;
                cUnderLayingInfo = new UnderlayingInfo();
                cFutureInfo = new Dictionary<DateTime, FutureInfo>();
                cOptionInfo = new Dictionary<DateTime, OptionInfo>();
                cSpreadLag = new Dictionary<string, SpreadLag>();
                cIntraSpreadLeg = new Dictionary<string, IntraSpreadLeg>();
            }
            catch (Exception ex)
            {
                Logs.LogWriter.Log(ex);
            }
        }
        #endregion
        #region Other Properties
        /// <summary>
        /// Symbol and SymbolExt have no setters, so they keep the values passed to the constructor;
        /// SymbolExt is null when the one-argument constructor was used.
        /// </summary>
        public string Symbol
        {
            get
            {
                return _sSymbol;
            }

        }
        public string SymbolExt
        {
            get
            {
                return _sSymbolExt;
            }

        }

        /// <summary>
        /// SomTires and InterTire are plain values with no default logic; InterTire is a DateTime
        /// and reads DateTime.MinValue until set.
        /// </summary>
        public decimal SomTires
        {
            get
            {
                return _nSomTires;
            }
            set
            {
                _nSomTires = value;
            }
        }

        public DateTime InterTire
        {
            get
            {
                return _nInterTire;
            }
            set
            {
                if (_nInterTire == value)
                    return;
                _nInterTire = value;
            }
        }
        #endregion

    }

    public class UnderlayingInfo

    {
        #region private vars
        private decimal _nUnderLayingPrice;
        #endregion
        #region Public Properties
        public ScanArray cScanArray;
        #endregion
        #region Constructor
        public UnderlayingInfo()
        {
            // Created in the constructor so that cScanArray is not null on a fresh instance.
            cScanArray = new ScanArray();
        }
        #endregion
        #region Other Properties
        public decimal UnderlayingPrice
        {
            get { return _nUnderLayingPrice; }
            set { _nUnderLayingPrice = value; }
        }
        #endregion


    }


    public class FutureInfo
    {
        #region private vars
        private DateTime _dExpDate;
        private decimal _nPrice;
        private decimal _nDsp;
        private decimal _nNumerator;
        private decimal _nDenominator;
        private decimal _OLP_IM_MULT;
        private decimal _OLP_EM_MULT;
        #endregion
        #region Public Properties
        /// <summary>
        /// A single ScanArray per future, created in the constructor, unlike OptionInfo, which
        /// keeps one per strike.
        /// </summary>
        public ScanArray cScanArray;
        #endregion
        #region Constructor
        public FutureInfo()
        {
            cScanArray = new ScanArray();
        }
        #endregion
        #region Other Properties
        public decimal OLP_IM_MULT
        {
            get
            {
                return _OLP_IM_MULT;
            }
            set
            {
                if (_OLP_IM_MULT == value)
                    return;
                _OLP_IM_MULT = value;
            }
        }
        public decimal OLP_EM_MULT
        {
            get
            {
                return _OLP_EM_MULT;
            }
            set
            {
                if (_OLP_EM_MULT == value)
                    return;
                _OLP_EM_MULT = value;
            }
        }

        public DateTime ExpiryDate
        {
            get { return _dExpDate; }
            set { _dExpDate = value; }
        }
        public decimal Price
        {
            get { return _nPrice; }
            set { _nPrice = value; }
        }
        public decimal DSP
        {
            get { return _nDsp; }
            set { _nDsp = value; }
        }

        public decimal Numerator
        {
            get { return _nNumerator; }
            set { _nNumerator = value; }
        }
        public decimal Denominator
        {
            get { return _nDenominator; }
            set { _nDenominator = value; }
        }

        /// <summary>
        /// fpfid and op_ExpiryDate are plain auto-properties; op_ExpiryDate is separate from
        /// ExpiryDate and nothing here keeps the two in step.
        /// </summary>
        public string fpfid { get; set; }
        public DateTime op_ExpiryDate { get; set; }
        #endregion
    }

    public class OptionInfo
    {
        #region private vars
        private DateTime _dExpDate;
        private decimal _nPrice;
        private decimal _nDsp;
        private decimal _nNumerator;
        private decimal _nDenominator;
        private decimal _OLP_IM_MULT;
        private decimal _OLP_EM_MULT;
        #endregion
        #region Public Properties

        public Dictionary<string, ScanArray> cScanArray; // Key- Strike Price
        #endregion
        #region Constructor
        public OptionInfo()
        {
            // Starts empty, so reading a strike that has not been added through the indexer throws
            // KeyNotFoundException, and TryGetValue or ContainsKey is needed. Keys are strings, so
            // "100" and "100.00" count as different strikes.
            cScanArray = new Dictionary<string, ScanArray>();
        }
        #endregion
        #region Other Properties

        public DateTime ExpiryDate
        {
            get { return _dExpDate; }
            set { _dExpDate = value; }
        }
        public decimal Price
        {
            get { return _nPrice; }
            set
            {
                if (_nPrice == value)
                    return;
                _nPrice = value;
            }
        }
        public decimal Dsp
        {
            get { return _nDsp; }
            set
            {
                if (_nDsp == value)
                    return;
                _nDsp = value;
            }
        }
        public decimal Numerator
        {
            get { return _nNumerator; }
            set
            {
                if (_nNumerator == value)
                    return;
                _nNumerator = value;
            }
        }
        public decimal Denominator
        {
            get { return _nDenominator; }
            set
            {
                if (_nDenominator == value)
                    return;
                _nDenominator = value;
            }
        }

        public decimal OLP_IM_MULT
        {
            get
            {
                return _OLP_IM_MULT;
            }
            set
            {
                if (_OLP_IM_MULT == value)
                    return;
                _OLP_IM_MULT = value;
            }
        }
        public decimal OLP_EM_MULT
        {
            get
            {
                return _OLP_EM_MULT;
            }
            set
            {
                if (_OLP_EM_MULT == value)
                    return;
                _OLP_EM_MULT = value;
            }
        }
        public string fpfid { get; set; }
        #endregion

    }



    #region Derived Classes
    public class ScanArray
    {
        private decimal[] _nArray;
        private decimal _nStrikePrice;
        private decimal _nPrice;
        private decimal _nDelta;
        private decimal _nDSP;
        private string _sOptionType;
        /// <summary>
        /// Each new ScanArray starts with 16 zeros, so readers can index 0 to 15 without a null
        /// check.
        /// </summary>
        public ScanArray()
        {
            _nArray = new decimal[16];
        }
        public decimal DSP
        {
            get
            {
                return _nDSP;
            }
            set
            {
                if (_nDSP == value)
                    return;
                _nDSP = value;
            }
        }


        /// <summary>
        /// The setter replaces the reference without checking its length or null, so the 16-element
        /// shape holds only while callers keep it. The getter returns the live array, so writes
        /// through it change this object.
        /// </summary>
        public decimal[] Array
        {
            get
            {
                return _nArray;
            }
            set
            {
                _nArray = value;
            }
        }
        public decimal StrikePrice
        {
            get
            {
                return _nStrikePrice;
            }
            set
            {
                _nStrikePrice = value;
            }
        }
        public decimal Price
        {
            get
            {
                return _nPrice;
            }
            set
            {
                _nPrice = value;
            }
        }
        public string OptionType
        {
            get
            {
                return _sOptionType;
            }
            set
            {
                _sOptionType = value;
            }
        }
        public decimal Delta
        {
            get
            {
                return _nDelta;
            }
            set
            {
                _nDelta = value;
            }
        }

    }
    /// <summary>
    /// Describes a pair of legs, each with its own symbol and expiry, plus a rate and a leg label;
    /// it holds values only and has no logic.
    /// </summary>
    public class SpreadLag
    {
        #region private vars
        private DateTime _dExpiryA;
        private DateTime _dExpiryB;
        private string _sSymbolA;
        private string _sSymbolB;
        private decimal _nRate;
        private string _sLeg;
        #endregion
        public SpreadLag()
        {

        }
        #region Other Properties

        public DateTime ExpiryA
        {
            get { return _dExpiryA; }
            set { _dExpiryA = value; }
        }
        public DateTime ExpiryB
        {
            get { return _dExpiryB; }
            set { _dExpiryB = value; }
        }
        public decimal Rate
        {
            get { return _nRate; }
            set { _nRate = value; }
        }
        public string SymbolA
        {
            get { return _sSymbolA; }
            set { _sSymbolA = value; }
        }
        public string SymbolB
        {
            get { return _sSymbolB; }
            set { _sSymbolB = value; }
        }
        public string Leg
        {
            get { return _sLeg; }
            set { _sLeg = value; }
        }
        #endregion
    }


    /// <summary>
    /// Like SpreadLag but with a unit factor for each leg and an integer Index in place of
    /// expiries.
    /// </summary>
    public class IntraSpreadLeg
    {
        #region private vars
        private string _sSymbolA;
        private string _sSymbolB;
        private decimal _nUnitFactorA;
        private decimal _nUnitFactorB;
        private decimal _nRate;
        private string _sLeg;
        private int _nIndex;
        #endregion
        public IntraSpreadLeg()
        {

        }
        #region Other Properties

        public decimal UnitFactorA
        {
            get { return _nUnitFactorA; }
            set { _nUnitFactorA = value; }
        }
        public decimal UnitFactorB
        {
            get { return _nUnitFactorB; }
            set { _nUnitFactorB = value; }
        }
        public decimal Rate
        {
            get { return _nRate; }
            set { _nRate = value; }
        }
        public string SymbolA
        {
            get { return _sSymbolA; }
            set { _sSymbolA = value; }
        }
        public string SymbolB
        {
            get { return _sSymbolB; }
            set { _sSymbolB = value; }
        }
        public string Leg
        {
            get { return _sLeg; }
            set { _sLeg = value; }
        }
        public int Index
        {
            get { return _nIndex; }
            set { _nIndex = value; }
        }

        #endregion
    }
    /// <summary>
    /// Factor is a double, unlike the decimal rates elsewhere in this file, so conversions through
    /// it carry binary floating-point rounding.
    /// </summary>
    public class CurConv
    {
        public string FromCurr { get; set; }
        public string ToCurr { get; set; }
        public double Factor { get; set; }
    }
    #endregion

}
