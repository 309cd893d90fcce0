/*
 * Keeps the latest quote and contract fields for one token, plus a token character, and announces
 * price moves through LTPChangeHandler. Writing Ltp is what drives the class: the setter sets
 * ChangeDirection by comparing with the old price, stores the new one, and for a non-zero change
 * raises the event with NCDEXLTPChangeEventArgs carrying the token and price. The remaining
 * properties only store values; ValueTraded and TokenChar skip the write when the value is
 * unchanged.
 */
using System;

namespace RMS.Rate
{
    public class NCDEXRate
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
        private string _sTokenChar;
        #endregion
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
        public event NCDEXLTPChangeEventHandler LTPChangeHandler;
        #endregion
        #region Constructor
        public NCDEXRate()
        {
        }

        /// <summary>
        /// Seeds token and price directly, so this first price records no direction and raises no
        /// event.
        /// </summary>
        public NCDEXRate(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;
        }
        #endregion
        #region Event OnLtpChange
        
        protected void OnLtpChange(NCDEXLTPChangeEventArgs e)
        {
            // Handlers run synchronously on the setter's thread; an exception from one skips any
            // later handlers and is caught and logged by the Ltp setter.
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

                    // Direction compares against the old price before it is overwritten, e.g. 4200
                    // then 4150 gives "D", and 4150 then 4150 gives "N".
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

                    // Zero is stored but not announced: 4150 then 0 records "D" with no event, and
                    // a later 4150 records "U" and fires since it now differs from 0.
                    if ((value != _nLtp) && (value != 0D))
                    {
                        _nLtp = value;
                        NCDEXLTPChangeEventArgs e = new NCDEXLTPChangeEventArgs(_nTokenNo, _nLtp);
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
        public double PreclosePrice
        {
            get { return _PreclosePrice; }
            set
            {
                _PreclosePrice = value;
            }

        }
        public string TokenChar
        {
            get { return _sTokenChar; }
            set
            {
                if (_sTokenChar == value)
                {
                    return;
                }
                _sTokenChar = value;
            }
        }
        #endregion

    }
    /// <summary>
    /// Read-only pair of token and newly stored price, created once per announced change.
    /// </summary>
    public class NCDEXLTPChangeEventArgs : EventArgs
    {
        #region Variable
        private int _nTokenNo;
        private double _nLtp;
        #endregion
        public NCDEXLTPChangeEventArgs(int nToken, double nLtp)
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
