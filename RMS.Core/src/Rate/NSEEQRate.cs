/*
 * Keeps the latest quote, price bands and margin-rate inputs for one equity symbol and series, and
 * raises two events: LTPChangeHandler from the Ltp setter and VARChangeHandler from the VarRate
 * setter. Both setters follow one rule: a non-zero value that differs from the stored one is
 * stored and announced, anything else is stored silently. The VarRate getter derives the effective
 * rate from the stored rate, the member rate in MemVar's field and the global MINVAR switch. The
 * symbol constructor also picks the next free token and registers the new object in the global
 * token and symbol maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RMS.Rate
{
    public class NSEEQRate
    {
        #region Variable Declaration
        private int _nTokenNo;
        private string _sSymbol;
        private string _sSeries;
        private string _sISINCode;
        private double _nVarRate;
        private double _nVoulemeTraded;
        private double _nLtp;
        private string _sLastUpdated;
        private double _PreclosePrice;
        private double _nValueTraded;
        private string _sChangeDirection;
        private double _LowerPriceBand;
        private double _UpperPriceBand;
        private bool _Active;
        private int _Limit;
        private double _MemVar;
        private string _GsmCat;
        private double _cVar;
        private double _adhoc;
        private string _SetType;
        public string GsmCat
        {
            get { return _GsmCat; }
            set
            {
                if (_GsmCat == value)
                {
                    return;
                }
                _GsmCat = value;
            }
        }
        public double MemVar
        {
            get
            {
                // An unset member rate of 0 reads back as 100 here; VarRate reads the field
                // directly and does not see this default.
                if (_MemVar == 0)
                {
                    return 100;
                }
                return _MemVar;
            }
            set
            {
                if (_MemVar == value)
                {
                    return;
                }
                _MemVar = value;
            }
        }
        public int Limit
        {
            get
            {
                return _Limit;
            }
            set
            {
                if (_Limit == value)
                {
                    return;
                }
                _Limit = value;
            }
        }

        public bool Active
        {
            get
            {
                return _Active;
            }
            set
            {
                if (_Active == value)
                {
                    return;
                }
                _Active = value;
            }
        }
        public double LowerPriceBand
        {
            get
            {
                return _LowerPriceBand;
            }
            set
            {
                if (_LowerPriceBand == value)
                {
                    return;
                }
                _LowerPriceBand = value;
            }
        }
        public double UpperPriceBand
        {
            get
            {
                return _UpperPriceBand;
            }
            set
            {
                if (_UpperPriceBand == value)
                {
                    return;
                }
                _UpperPriceBand = value;
            }
        }
        public string ChangeDirection
        {
            // An empty stored value reads back as "N". Each call to the Ltp setter overwrites this
            // with "U", "D" or "N".
            get { if (_sChangeDirection == string.Empty) { return "N"; } return _sChangeDirection; }
            set { _sChangeDirection = value; }
        }
        public double ValueTraded
        {
            get { return _nValueTraded; }
            set
            {
                if (_nValueTraded == value)
                {
                    return;
                }
                _nValueTraded = value;
            }
        }
        #endregion
        #region Event Declaration
        /// <summary>
        /// Within this class only the Ltp setter raises this, after the price is stored.
        /// </summary>
        public event NSEEQLTPChangeEventHandler LTPChangeHandler;        
        /// <summary>
        /// Within this class only the VarRate setter raises this, after the new rate is stored.
        /// </summary>
        public event NSEEQVARChangeEventHandler VARChangeHandler; 
        #endregion
        #region Constructor
        /// <summary>
        /// Creates and registers an instrument not yet in the global maps, starting with a rate of
        /// 10, the given price as both LTP and previous close, and zero bands and volumes.
        /// </summary>
        public NSEEQRate(string cSymbol, string cSeries, double cLtp)
        {
            try
            {
                // Next token is one above the largest key in the global token map, e.g. largest
                // 500 gives 501; an empty map makes Max throw, which the catch logs, leaving the
                // object unregistered.
                _nTokenNo = Global.Variables.cNSEEQRateToken.Keys.Max() + 1;
                _sSymbol = cSymbol;
                _sSeries = cSeries;
                // Uses the same Max()+1 as the token, so token 501 gets ISIN "INE501"; its "INE"
                // prefix keeps it out of the "INF" case in VarRate.
                _sISINCode = "INE" + (Global.Variables.cNSEEQRateToken.Keys.Max() + 1);
                _nVarRate = 10;
                _nLtp = cLtp;
                _nVoulemeTraded = 0;
                _sLastUpdated = "";
                _PreclosePrice = cLtp;
                _PreclosePrice = cLtp;
                _nValueTraded = 0;
                _LowerPriceBand = 0;
                _UpperPriceBand = 0;
                // TryAdd does not replace an existing entry, so a token or symbol-plus-series key
                // (e.g. "ABC" + "EQ" = "ABCEQ") already present keeps its old object.
                Global.Variables.cNSEEQRateToken.TryAdd(_nTokenNo, this);
                Global.Variables.cNSEEQRateSymbol.TryAdd(_sSymbol + _sSeries, this);

            }
            catch (Exception e)
            {
                Logs.LogWriter.Log(e);
            }
        }
        public NSEEQRate()
        {
        }

        /// <summary>
        /// Seeds token and price directly, without registering in the global maps or raising an
        /// event.
        /// </summary>
        public NSEEQRate(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;
        }
        #endregion
        #region Event OnLtpChange
        
        protected void OnLtpChange(NSEEQLTPChangeEventArgs e)
        {
            if (LTPChangeHandler != null)
            {
                
                LTPChangeHandler(this, e);
                
            }
        }
        /// <summary>
        /// Handlers run synchronously; the VarRate setter has no catch, so an exception from a
        /// handler reaches whoever set VarRate.
        /// </summary>
        protected void OnVarChange(NSEEQVARChangeEventArgs e)
        {
            if (VARChangeHandler != null)
            {
                VARChangeHandler(this, e);

            }
        }
        #endregion
        #region Property Body
        public int TokenNumber
        {
            get { return _nTokenNo; }
            set
            {
                _nTokenNo = value;
            }
        }
        public string Symbol
        {
            get { return _sSymbol; }
            set
            {
                _sSymbol = value;
            }
        }
        public string Series
        {
            get { return _sSeries; }
            set
            {
                _sSeries = value;
            }
        }
        public string ISINCode
        {
            get { return _sISINCode; }
            set
            {
                _sISINCode = value;
            }
        }
        public double VolumeTraded
        {
            get { return _nVoulemeTraded; }
            set
            {
                _nVoulemeTraded = value;
            }
        }

        public double VarRate
        {
            get
            {
                // With MINVAR "Y", a floor and ceiling apply; otherwise only the 100 ceiling does,
                // so a stored 12 reads as 12.
                if (Global.Variables.para["MINVAR"] == "Y")
                {
                    // ISINs starting "INF" and longer than five characters read as a flat 10,
                    // ignoring stored and member rates.
                    if (_sISINCode != null && _sISINCode.Length > 5)
                    {
                        if (_sISINCode.Substring(0, 3) == "INF")
                        {
                            return 10;
                        }
                    }
                    // Takes the larger of the stored rate and the raw member-rate field (the
                    // member rate on a tie) and clamps it to 20..100: 12 and 35 give 35, 12 and 0
                    // give 20, 150 and 0 give 100.
                    return (_nVarRate > _MemVar) ? (_nVarRate < 20) ? 20 : (_nVarRate > 100) ? 100 : _nVarRate : (_MemVar < 20) ? 20 : (_MemVar > 100) ? 100 : _MemVar;
                }
                else
                {
                    return (_nVarRate > 100) ? 100 : _nVarRate;
                }
            }
            set
            {
               
                
                // Only a non-zero rate that differs from the stored one fires VARChangeHandler;
                // zero or an equal value is stored silently, so 15 then 0 leaves the field 0 with
                // no event.
                if (value != _nVarRate && (value != 0D))
                {
                    _nVarRate = value;                    
                    // The stored rate travels in the args' LTP property, with the token, so
                    // handlers read the rate from there.
                    NSEEQVARChangeEventArgs e = new NSEEQVARChangeEventArgs(_nTokenNo, _nVarRate);
                    OnVarChange(e);

                }
                else
                {
                    _nVarRate = value;
                }
                
            }
        }
        public double Ltp
        {
            get { return _nLtp; }
            set
            {
                try
                {
                    // Direction compares against the old price before it is overwritten, e.g. 1500
                    // then 1490 gives "D", and 1490 then 1490 gives "N".
                    if (_nLtp > value)
                    {
                        ChangeDirection = "D";
                    }

                    else if (_nLtp < value)
                    {
                        ChangeDirection = "U";
                    }
                    else
                    {
                        ChangeDirection = "N";
                    }

                    // Zero is stored but not announced: 1490 then 0 records "D" with no event, and
                    // a later 1490 records "U" and fires since it now differs from 0.
                    if ((value != _nLtp) && (value != 0D))
                    {
                        _nLtp = value;
                        NSEEQLTPChangeEventArgs e = new NSEEQLTPChangeEventArgs(_nTokenNo, _nLtp);
                        OnLtpChange(e);

                    }
                    else
                    {
                        _nLtp = value;
                    }
                }
                catch (Exception eLtp)
                {
                    // Exceptions, including ones from LTP handlers, are logged and not rethrown;
                    // the price is already stored.
                    Logs.LogWriter.Log(eLtp);
                }
            }
        }
        public string LastUpdated
        {
            get { return _sLastUpdated; }
            set
            {
                _sLastUpdated = value;
            }

        }
        public double PreclosePrice
        {
            get { return _PreclosePrice; }
            set
            {
                _PreclosePrice = value;
            }

        }
        public double cvar
        {
            get { return _cVar; }
            set { _cVar = value; }
        }

        public string SetType
        {
            get { return _SetType; }
            set { _SetType = value; }
        }

        #endregion

    }
    /// <summary>
    /// Pairs an ISIN with a rate value.
    /// </summary>
    public class MemberVar
    {
        public string ISIN
        { get; set; }
        public double rate
        { get; set; }
    }
    public class NSEEQLTPChangeEventArgs : EventArgs
    {
        #region Variable
        private int _nTokenNo;
        private double _nLtp;
        #endregion
        public NSEEQLTPChangeEventArgs(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;
        }
        #region Property Body
        public int TokenNumber
        {
            get { return _nTokenNo; }
        }
        public double LTP
        {
            get { return _nLtp; }
        }
        #endregion

    }
    /// <summary>
    /// Same shape as the price args; when built by the VarRate setter its LTP property holds the
    /// new rate.
    /// </summary>
    public class NSEEQVARChangeEventArgs : EventArgs
    {
        #region Variable
        private int _nTokenNo;
        private double _nLtp;
        #endregion
        public NSEEQVARChangeEventArgs(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;
        }
        #region Property Body
        public int TokenNumber
        {
            get { return _nTokenNo; }
        }
        public double LTP
        {
            get { return _nLtp; }
        }
        #endregion
    }
}
