/*
 * Keeps the live rate state of one traded instrument per object and notifies subscribers when it
 * changes. Feed code assigns Ltp, and for BSEEQRate also VarRate. Each setter records the move
 * direction, stores the value and, when the value is new and non-zero, raises an event. That event
 * carries a small args object holding the token and the new number. BSEEQRate built from a symbol
 * string registers itself in the shared token map, and its VarRate getter uses a global MINVAR
 * switch and the MemVar field to bound the rate it reports. BSEFORate follows the same Ltp path
 * for contracts and is never registered.
 */
using System;
using System.Collections.Generic;

namespace RMS.Rate
{
    /// <summary>
    /// One object per equity token. Only the string constructor puts an instance into
    /// RMS.Global.Variables.cBSEEQRateToken, so objects built any other way are not found through
    /// that map.
    /// </summary>
    public class BSEEQRate
    {
        #region Variable User By RMS
        private int _nTokenNo;
        private string _sISINCode;
        private string _sISINName;
        /// <summary>
        /// Raw rate as last set. The VarRate getter may clamp or replace it, so read through the
        /// property unless the unadjusted value is wanted.
        /// </summary>
        private double _nVarRate;
        private double _nVoulemeTraded;
        private double _nValueTraded;
        private double _nLtp;
        private string _sLastUpdated;
        private double _PreclosePrice;
        private string _sChangeDirection;
        private double _LowerPriceBand;
        private double _UpperPriceBand;
        private int _Limit;
        /// <summary>
        /// VarRate reads this field directly, so the MemVar getter's 100 default for zero does not
        /// apply there: a zero here counts as 0 in that comparison.
        /// </summary>
        private double _MemVar;
        private string _GsmCat;
        private double _cVar;
        private string _SetType;

        public string GsmCat
        {
            get
            {
                return _GsmCat;
            }
            set
            {
                if (_GsmCat == value) return;
                _GsmCat = value;
            }
        }
        public double MemVar
        {
            get
            {
                // A zero field reads as 100, so a stored 0 can never be observed through this
                // property.
                if (_MemVar == 0)
                    return 100;
                else
                    return _MemVar;
            }
            set
            {
                if (_MemVar == value) return;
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
                if (_Limit == value) return;
                _Limit = value;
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
                if (_LowerPriceBand == value) return;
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
                if (_UpperPriceBand == value) return;
                _UpperPriceBand = value;
            }
        }
        public string ChangeDirection
        {
            get
            {
                // Only an empty string maps to N. The field starts null, so until Ltp or this
                // setter assigns it, the getter returns null.
                if (_sChangeDirection == string.Empty)
                    return "N";
                else
                    return _sChangeDirection;
            }
            set
            {
                _sChangeDirection = value;
            }
        }

        public double ValueTraded
        {
            get
            {
                return _nValueTraded;
            }
            set
            {
                if (_nValueTraded == value) return;
                _nValueTraded = value;
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Both events are raised synchronously from the Ltp and VarRate setters, on whatever
        /// thread makes the assignment.
        /// </summary>
        public event BSEEQLTPChangeEventHandler LTPChangeHandler;
        public event BSEEQVARChangeEventHandler VARChangeHandler;

        #endregion

        #region Constraucter
        public BSEEQRate()
        {
        }

        public BSEEQRate(string cSymbol, double cLtp)
        {
            try
            {
                // Int32.Parse throws on a non-numeric symbol. The catch below logs it via
                // WriteLog, and because registration is the last step, nothing is registered and
                // the later fields keep their defaults.
                _nTokenNo = Int32.Parse(cSymbol);
                _sISINName = cSymbol;
                // The ISIN is the symbol text with an INE prefix, for example 500100 gives
                // INE500100. It never starts with INF, so VarRate's INF shortcut does not apply to
                // objects built here.
                _sISINCode = "INE" + cSymbol;
                // Starting raw rate of 10. With MINVAR set to Y the getter still reports at least
                // 20.
                _nVarRate = 10;
                _nLtp = cLtp;
                _nVoulemeTraded = 0;
                _sLastUpdated = "";
                _PreclosePrice = cLtp;
                _PreclosePrice = cLtp;
                _nValueTraded = 0;
                _LowerPriceBand = 0;
                _UpperPriceBand = 0;

                // Registration keyed by the parsed token happens only after every field above has
                // been assigned. Changing TokenNumber later does not move the entry.
                RMS.Global.Variables.cBSEEQRateToken.TryAdd(_nTokenNo, this);
            }
            catch (Exception ex)
            {
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
        }
        /// <summary>
        /// Sets only the token and price and registers nothing. The raw VarRate is 0 and the ISIN
        /// null, so VarRate reads 0 without MINVAR and 20 with it.
        /// </summary>
        public BSEEQRate(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;
        }
        #endregion

        #region Event
        protected void OnLtpChange(BSEEQLTPChangeEventArgs e)
        {
            // Copying the delegate to a local means a subscriber removed on another thread between
            // the null check and the call cannot cause a null invocation.
            var handler = LTPChangeHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected void OnVarChange(BSEEQVARChangeEventArgs e)
        {
            var handler = VARChangeHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region Properties

        public double Ltp
        {
            get
            {
                return _nLtp;
            }
            set
            {
                try
                {
                    // Direction is decided against the previous price before it is overwritten:
                    // 100 then 102 gives U, and 102 then 102 gives N.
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


                    // Only a different, non-zero price raises LTPChangeHandler. A zero is still
                    // stored, silently: 102 then 0 sets D, stores 0 and raises nothing, and the
                    // next non-zero price is reported as U with an event.
                    if ((value != _nLtp) && (value != 0))
                    {
                        _nLtp = value;
                        BSEEQLTPChangeEventArgs e = new BSEEQLTPChangeEventArgs(_nTokenNo, _nLtp);
                        OnLtpChange(e);
                    }
                    else { _nLtp = value; }
                }
                catch (Exception ex)
                {
                    // Exceptions thrown by subscribers land here too. By then _nLtp already holds
                    // the new value, so the price change is kept even though the notification
                    // failed.
                    RMS.Logs.LogWriter.Log(ex);
                }
            }
        }

        public double VarRate
        {
            get
            {

                // With MINVAR set to Y, an ISIN over 5 characters starting with INF always reports
                // 10. Every other instrument reports the larger of the raw rate and _MemVar,
                // clamped to 20..100: raw 12 with _MemVar 0 gives 20, raw 35 with _MemVar 50 gives
                // 50, raw 150 gives 100.
                if (RMS.Global.Variables.para["MINVAR"] == "Y")
                {
                    if (_sISINCode != null && _sISINCode.Length > 5)
                        if (_sISINCode.Substring(0, 3) == "INF")
                        {
                            return 10;
                        }
                    if (Math.Max(_nVarRate, _MemVar) < 20)
                        return 20;
                    else if (Math.Max(_nVarRate, _MemVar) > 100)
                        return 100;
                    else
                        return Math.Max(_nVarRate, _MemVar);
                }

                else
                {
                    // Without the switch only the cap of 100 applies, and a raw 0 or 5 is returned
                    // unchanged.
                    if (_nVarRate > 100)
                        return 100;

                    else
                    {
                        return _nVarRate;
                    }


                }
            }
            set
            {
                // Mirrors Ltp: a new non-zero rate raises VARChangeHandler, while 0 or an
                // unchanged value is stored without notice. The event carries the raw rate, not
                // the clamped figure the getter reports.
                if ((value != _nVarRate) && (value != 0))
                {
                    _nVarRate = value;
                    BSEEQVARChangeEventArgs e = new BSEEQVARChangeEventArgs(_nTokenNo, _nVarRate);
                    OnVarChange(e);
                }
                else { _nVarRate = value; }
            }
        }

        public int TokenNumber
        {
            get
            {
                return _nTokenNo;
            }
            set
            {
                // Only the field changes; any cBSEEQRateToken entry made by the string constructor
                // stays under the old token.
                _nTokenNo = value;
            }
        }

        public double VolumeTraded
        {
            get
            {
                return _nVoulemeTraded;
            }
            set
            {
                _nVoulemeTraded = value;
            }
        }

        public string LastUpdated
        {
            get
            {
                return _sLastUpdated;
            }
            set
            {
                _sLastUpdated = value;
            }
        }

        public string ISINCode
        {
            get
            {
                return _sISINCode;
            }
            set
            {
                _sISINCode = value;
            }
        }

        public string ISINName
        {
            get
            {
                return _sISINName;
            }
            set
            {
                _sISINName = value;
            }
        }
        public double PreclosePrice
        {
            get
            {
                return _PreclosePrice;
            }
            set
            {
                _PreclosePrice = value;
            }
        }

        public double cvar
        {
            get
            {
                return _cVar;
            }
            set
            {
                _cVar = value;
            }
        }
        public string SetType
        {
            get
            {
                return _SetType;
            }
            set
            {
                _SetType = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Snapshot of token and price, built after _nLtp is updated, so LTP equals the stored price at
    /// the moment the event is raised.
    /// </summary>
    public class BSEEQLTPChangeEventArgs : EventArgs
    {
        private int _nTokenNo;
        private double _nLtp;

        public BSEEQLTPChangeEventArgs(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;

        }

        public int TokenNumber
        {
            get { return _nTokenNo; }
        }

        public double LTP
        {
            get { return _nLtp; }
        }
    }

    /// <summary>
    /// Despite the LTP property name, the VarRate setter passes the new raw rate into LTP, so
    /// subscribers to VARChangeHandler read a rate there.
    /// </summary>
    public class BSEEQVARChangeEventArgs : EventArgs
    {
        private int _nTokenNo;
        private double _nLtp;

        public BSEEQVARChangeEventArgs(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;

        }

        public int TokenNumber
        {
            get { return _nTokenNo; }
        }

        public double LTP
        {
            get { return _nLtp; }
        }
    }
    #region BSEFO
    /// <summary>
    /// Has only the implicit parameterless constructor and is never registered, so every field
    /// starts at its default until a property sets it.
    /// </summary>
    public class BSEFORate
    {
        #region Variable User By RMS
        private int _nTokenNo;
        private int _nAssetToken;
        private string _sInstrumentType;
        private string _sSymbol;
        private string _sFOSymbol;
        private DateTime _dExpiryDate;
        private double _nStrikePrice;
        private string _sOptionType;
        private double _nVoulemeTraded;
        private string _sLastUpdated;
        private double _nLtp;
        private double _PreclosePrice;
        private double _nValueTraded;
        private int _nLotSize;
        private string _sChangeDirection;
        private string _sSettType;
        private string _NseSymbol;

        public string SettType
        {
            get
            {
                // Only an empty string reads as C. A never-set field is null and is returned as
                // null.
                if (_sSettType == string.Empty)
                    return "C";
                else
                    return _sSettType;
            }
            set
            {
                if (_sSettType == value) return;
                _sSettType = value;
            }
        }
        public string ChangeDirection
        {
            get
            {
                if (_sChangeDirection == string.Empty) return "N";
                else return _sChangeDirection;
            }
            set
            {
                _sChangeDirection = value;
            }
        }
        public int LotSize
        {
            get
            {
                return _nLotSize;
            }
            set
            {
                if (_nLotSize == value) return;
                _nLotSize = value;
            }
        }

        public double ValueTraded
        {
            get { return _nValueTraded; }
            set
            {

                if (_nValueTraded == value) return;
                _nValueTraded = value;
            }
        }

        #endregion

        #region Events
        public event BSEFOLTPChangeEventHandler LTPChangeHandler;

        /// <summary>
        /// Public and virtual, unlike BSEEQRate's raiser, so callers can raise the event directly
        /// and subclasses can override how it is raised.
        /// </summary>
        public virtual void OnLtpChange(BSEFOLTPChangeEventArgs e)
        {
            var handler = LTPChangeHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region Properties
        public int TokenNumber
        {
            get
            {
                return _nTokenNo;
            }
            set
            {
                _nTokenNo = value;
            }
        }

        public int AssetTokenNumber
        {
            get
            {
                return _nAssetToken;
            }
            set
            {
                _nAssetToken = value;
            }
        }

        public string InstrumentType
        {
            get
            {
                return _sInstrumentType;
            }
            set
            {
                _sInstrumentType = value;
            }
        }

        public string Symbol
        {
            get
            {
                return _sSymbol;
            }
            set
            {
                _sSymbol = value;
            }
        }

        public string FOSymbol
        {
            get
            {
                return _sFOSymbol;
            }
            set
            {
                _sFOSymbol = value;
            }
        }

        public string NseSymbol
        {
            get
            {
                return _NseSymbol;
            }
            set
            {
                _NseSymbol = value;
            }
        }

        public DateTime ExpiryDate
        {
            get
            {
                return _dExpiryDate;
            }
            set
            {
                _dExpiryDate = value;
            }
        }

        public double StrikePrice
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
        public double Ltp
        {
            get
            {
                return _nLtp;
            }
            set
            {
                try
                {
                    // Direction is computed before the store, against the previous price: 250 then
                    // 240 gives D.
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

                    // Same rule as the equity setter: only a changed, non-zero price raises the
                    // event, after the new value is stored. A zero is kept without notice.
                    if ((value != _nLtp) && (value != 0))
                    {
                        _nLtp = value;
                        BSEFOLTPChangeEventArgs e = new BSEFOLTPChangeEventArgs(_nTokenNo, _nLtp);
                        OnLtpChange(e);
                    }
                    else { _nLtp = value; }
                }
                catch (Exception ex)
                {
                    // Subscriber exceptions are caught here, and the new price stays stored.
                    RMS.Logs.LogWriter.Log(ex);
                }
            }
        }
        public double VolumeTraded
        {
            get
            {
                return _nVoulemeTraded;
            }
            set
            {
                _nVoulemeTraded = value;
            }
        }

        public string LastUpdated
        {
            get
            {
                return _sLastUpdated;
            }
            set
            {
                _sLastUpdated = value;
            }
        }

        public double PreclosePrice
        {
            get
            {
                return _PreclosePrice;
            }
            set
            {
                _PreclosePrice = value;
            }
        }


        #endregion
    }

    public class BSEFOLTPChangeEventArgs : EventArgs
    {
        private int _nTokenNo;
        private double _nLtp;

        public BSEFOLTPChangeEventArgs(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;

        }

        public int TokenNumber
        {
            get { return _nTokenNo; }
        }

        public double LTP
        {
            get { return _nLtp; }
        }
    }
    #endregion
}
