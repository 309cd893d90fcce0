/*
 * Holds one equity instrument's quote, VaR rate and price bands, and can create and register
 * instruments under a generated token. The three-argument constructor derives a new token from the
 * largest key in cMCXEQRateToken. It then adds the object both to that map and to
 * cMCXEQRateSymbol, keyed by symbol plus series. After that, feed code assigns Ltp, which sets
 * ChangeDirection and, for a changed non-zero price, raises LTPChangeHandler. VarRate here is a
 * plain stored value with no bounds and no event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RMS.Rate
{
    public class MCXEQRate
    {
        #region Variable User By RMS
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
        private string _GsmCat;
        private int _Limit;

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
                // Only an empty string maps to N. The field starts null, so the getter can return
                // null.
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

        /// <summary>
        /// Raised synchronously inside the Ltp setter.
        /// </summary>
        public event MCXEQLTPChangeEventHandler LTPChangeHandler;
        #endregion
        #region Constraucter
        public MCXEQRate()
        {
        }

        public MCXEQRate(string cSymbol, string cSeries, double cLtp)
        {
            try
            {
                // The token is one above the largest existing key: keys 5 and 9 give 10. On an
                // empty map Enumerable.Max throws InvalidOperationException before any field is
                // set, and the catch logs it with nothing registered.
                _nTokenNo = System.Linq.Enumerable.Max(RMS.Global.Variables.cMCXEQRateToken.Keys) + 1;
                _sSymbol = cSymbol;
                _sSeries = cSeries;
                // Max is evaluated again here. With an unchanged map the ISIN repeats the token,
                // for example INE10.
                _sISINCode = "INE" + (System.Linq.Enumerable.Max(RMS.Global.Variables.cMCXEQRateToken.Keys) + 1).ToString();
                _nVarRate = 10;
                _nLtp = cLtp;
                _nVoulemeTraded = 0;
                _sLastUpdated = "";
                _PreclosePrice = cLtp;
                _PreclosePrice = cLtp;
                _nValueTraded = 0;
                _LowerPriceBand = 0;
                _UpperPriceBand = 0;

                // Registered under two keys: the token, and symbol and series joined directly, so
                // ABC plus EQ gives ABCEQ. The return values of both TryAdd calls are ignored.
                RMS.Global.Variables.cMCXEQRateToken.TryAdd(_nTokenNo, this);
                RMS.Global.Variables.cMCXEQRateSymbol.TryAdd(_sSymbol + _sSeries, this);
            }
            catch (Exception ex)
            {
                RMS.Logs.LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Sets only the token and price; this constructor registers nothing and raises no event.
        /// </summary>
        public MCXEQRate(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;
        }
        #endregion

        #region Event
        protected void OnLtpChange(MCXEQLTPChangeEventArgs e)
        {
            // Copying the delegate keeps the null check and the call on one subscriber list.
            var handler = LTPChangeHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region Properties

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

        public string Series
        {
            get
            {
                return _sSeries;
            }
            set
            {
                _sSeries = value;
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

        /// <summary>
        /// Stored and returned as is: no MINVAR switch, no clamp and no change event, unlike
        /// BSEEQRate.VarRate.
        /// </summary>
        public double VarRate
        {
            get
            {
                return _nVarRate;
            }
            set
            {
                _nVarRate = value;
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
                    // Compared against the previous price before storing: 500 then 505 gives U.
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


                    // Only a changed, non-zero price raises the event. A zero is stored silently,
                    // so the next non-zero price is reported as a rise.
                    if ((value != _nLtp) && (value != 0))
                    {
                        _nLtp = value;
                        MCXEQLTPChangeEventArgs e = new MCXEQLTPChangeEventArgs(_nTokenNo, _nLtp);
                        OnLtpChange(e);
                    }
                    else { _nLtp = value; }
                }
                catch (Exception ex)
                {
                    // Subscriber exceptions end here, with the new price already stored.
                    RMS.Logs.LogWriter.Log(ex);
                }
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
        #endregion
    }

    /// <summary>
    /// Carries the integer token and the price stored at raise time.
    /// </summary>
    public class MCXEQLTPChangeEventArgs : EventArgs
    {
        private int _nTokenNo;
        private double _nLtp;

        public MCXEQLTPChangeEventArgs(int nToken, double nLtp)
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
}
