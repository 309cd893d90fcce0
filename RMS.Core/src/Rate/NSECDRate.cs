/*
 * Keeps the latest quote and contract fields for one token, plus the nMulti factor, and announces
 * price moves through LTPChangeHandler. The Ltp setter is the active path: it compares the new
 * price with the stored one to set ChangeDirection, stores it, and when the price is non-zero and
 * different raises the event with NSECDLTPChangeEventArgs carrying token and price. Every other
 * property simply holds a value; nMulti and ValueTraded skip writes of an unchanged value.
 */
using System;

namespace RMS.Rate
{
    public class NSECDRate
    {
        #region Variable Declaration
        /// <summary>
        /// Token copied into every price change event; assign it before the first Ltp update so
        /// handlers can tell instruments apart.
        /// </summary>
        private int _nTokenNo;
        private int _nAssetToken;
        private string _sInstrumentType;
        private string _sSymbol;
        private DateTime _dExpiryDate;
        private Double _nStrikePrice;
        private string _sOptionType;
        private int _nMktLot;
        private double _nComultipler;
        private double _nVoulemeTraded;
        private string _sLastUpdated;
        private double _nLtp;
        private double _PreclosePrice;
        private double _nValueTraded;
        private string _sChangeDirection;
        private double _nMulti;
        #endregion
        public double nMulti
        {
            get { return _nMulti; }
            set
            {
                if (_nMulti == value)
                {
                    return;
                }
                _nMulti = value;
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
        #region Event Declaration
        /// <summary>
        /// Within this class only the Ltp setter raises this, after storing the price, so handlers
        /// reading Ltp see the new value.
        /// </summary>
        public event NSECDLTPChangeEventHandler LTPChangeHandler;
        #endregion
        #region Constructor
        public NSECDRate()
        {
        }

        /// <summary>
        /// Seeds token and price directly, so this first price records no direction and raises no
        /// event.
        /// </summary>
        public NSECDRate(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;
        }
        #endregion
        #region Event OnLtpChange
        
        protected void OnLtpChange(NSECDLTPChangeEventArgs e)
        {
            // Handlers run synchronously on the setter's thread; an exception from one skips later
            // handlers and is caught and logged by the Ltp setter.
            if (LTPChangeHandler != null)
            {
                
                LTPChangeHandler(this, e);
                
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
        public int MktLot
        {
            get { return _nMktLot; }
            set
            {
                _nMktLot = value;
            }
        }
        public double Comultipler
        {
            get { return _nComultipler; }
            set
            {
                _nComultipler = value;
            }
        }
        public int AssetTokenNumber
        {
            get { return _nAssetToken; }
            set
            {
                _nAssetToken = value;
            }
        }
        public string InstrumentType
        {
            get { return _sInstrumentType; }
            set
            {
                _sInstrumentType = value;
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
        public DateTime ExpiryDate
        {
            get { return _dExpiryDate; }
            set
            {
                _dExpiryDate = value;
            }
        }
        public double StrikePrice
        {
            get { return _nStrikePrice; }
            set
            {
                _nStrikePrice = value;
            }
        }
        public string OptionType
        {
            get { return _sOptionType; }
            set
            {
                _sOptionType = value;
            }
        }
        public double Ltp
        {
            get { return _nLtp; }
            set
            {
                try
                {

                    // Direction compares against the old price before it is overwritten, e.g.
                    // 83.10 then 83.25 gives "U", and 83.25 then 83.25 gives "N".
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

                    // Zero is stored but not announced: 83.25 then 0 records "D" with no event,
                    // and a later 83.20 records "U" and fires since it now differs from 0.
                    if ((value != _nLtp) && (value != 0D))
                    {
                        _nLtp = value;
                        NSECDLTPChangeEventArgs e = new NSECDLTPChangeEventArgs(_nTokenNo, _nLtp);
                        OnLtpChange(e);

                    }
                    else
                    {
                        // Equal or zero prices still overwrite the field, so Ltp can read 0 after
                        // a zero feed value.
                        _nLtp = value;
                    }
                }
                catch (Exception eLtp)
                {
                    // Exceptions, including ones thrown by handlers, are logged and not rethrown;
                    // the price is already stored at this point.
                    Logs.LogWriter.Log(eLtp);
                }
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
        public double VolumeTraded
        {
            get { return _nVoulemeTraded; }
            set
            {
                _nVoulemeTraded = value;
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
        #endregion

    }
    /// <summary>
    /// Read-only pair of token and newly stored price, created once per announced change.
    /// </summary>
    public class NSECDLTPChangeEventArgs : EventArgs
    {
        #region Variable
        private int _nTokenNo;
        private double _nLtp;
        #endregion
        public NSECDLTPChangeEventArgs(int nToken, double nLtp)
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
