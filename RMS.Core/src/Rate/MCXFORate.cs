/*
 * Holds the latest quote and contract details for one futures or options token and tells
 * subscribers through LTPChangeHandler when a new, non-zero last traded price differs from the
 * stored one. The Ltp setter drives everything that is not a plain field. It first records whether
 * the price rose, fell or held in ChangeDirection, then stores the value, then raises the event
 * with the token and new price packed in MCXFOLTPChangeEventArgs. All other properties store what
 * they are given without checks.
 */
using System;

namespace RMS.Rate
{
    public class MCXFORate
    {
        #region Variable Declaration
        /// <summary>
        /// Token copied into every price change event, so set it through TokenNumber or the
        /// two-argument constructor before prices start arriving.
        /// </summary>
        private int _nTokenNo;
        private int _nAssetToken;
        private string _sInstrumentType;
        private string _sSymbol;
        private DateTime _dExpiryDate;
        private Double _nStrikePrice;
        private string _sOptionType;
        private int _nLotSize;
        private double _nVoulemeTraded;
        private string _sLastUpdated;
        private double _nLtp;
        private double _PreclosePrice;
        private double _nValueTraded;
        private string _sChangeDirection;
        #endregion
        private string _sSettType;
        public string SettType
        {
            // An empty stored value reads back as "C"; any other value is returned unchanged.
            get { if (_sSettType==string.Empty) { return "C"; } return _sSettType; }
            set
            {
                if (_sSettType == value)
                {
                    return;
                }
                _sSettType = value;
            }
        }
        public string ChangeDirection
        {
            // An empty stored value reads back as "N". Each call to the Ltp setter overwrites this
            // with "U", "D" or "N".
            get { if (_sChangeDirection == string.Empty) { return "N"; } return _sChangeDirection; }
            set  {  _sChangeDirection = value; }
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
        /// Within this class only the Ltp setter raises this, after the new price is stored, so a
        /// handler reading Ltp sees the new value.
        /// </summary>
        public event MCXFOLTPChangeEventHandler LTPChangeHandler;
        #endregion
        #region Constructor
        public MCXFORate()
        {
        }

        /// <summary>
        /// Seeds token and price directly, so this first price records no direction and raises no
        /// event.
        /// </summary>
        public MCXFORate(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;
        }
        #endregion
        #region Event OnLtpChange
        
        protected void OnLtpChange(MCXFOLTPChangeEventArgs e)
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
        public double PreclosePrice
        {
            get { return _PreclosePrice; }
            set
            {
                _PreclosePrice = value;
            }
        }

        public int TokenNumber
        {
            get { return _nTokenNo; }
            set
            {
                _nTokenNo = value;
            }
        }
        public int LotSize
        {
            get { return _nLotSize; }
            set
            {
                _nLotSize = value;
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

                    // Direction compares against the old price before it is overwritten, e.g. 100
                    // then 95 gives "D", and 95 then 95 gives "N".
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

                    // Zero is stored but never announced: 100 then 0 records "D" with no event,
                    // and a later 100 records "U" and fires because it now differs from 0.
                    if ((value != _nLtp) && (value != 0D))
                    {
                        _nLtp = value;
                        MCXFOLTPChangeEventArgs e = new MCXFOLTPChangeEventArgs(_nTokenNo, _nLtp);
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
                    // the new price is already stored by then.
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
        #endregion

    }
    /// <summary>
    /// Read-only snapshot of the token and the price that was just stored, built once per announced
    /// change.
    /// </summary>
    public class MCXFOLTPChangeEventArgs : EventArgs
    {
        #region Variable
        private int _nTokenNo;
        private double _nLtp;
        #endregion
        public MCXFOLTPChangeEventArgs(int nToken, double nLtp)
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
