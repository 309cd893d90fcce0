/*
 * Keeps the latest quote, day statistics, open interest and contract fields for one derivatives
 * token and announces price moves through LTPChangeHandler. The Ltp setter sets ChangeDirection by
 * comparing with the old price, stores the new one, and when the price is non-zero, different and
 * the manual flag is off, raises the event. The event args are a snapshot of volume, open interest
 * and the day's high, close, low and open as they stand at that moment, so those must be written
 * before Ltp for handlers to see them. Setting manual to true stops announcements while still
 * letting prices be stored.
 */
using System;

namespace RMS.Rate
{
    public class NSEFORate
    {
        #region Variable Declaration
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
        /// <summary>
        /// These day-statistic fields are public, so callers may write them directly instead of
        /// through the matching properties; the Ltp setter reads these fields when it builds event
        /// args.
        /// </summary>
        public decimal _nOpenintrest;
        public decimal _nDayHigh;
        public decimal _nDayLow;
        public decimal _nDayOpen;
        public decimal _nDayClose;
        public decimal _FuterRate;
        private int _Daystoexpire;
        #endregion
        private string _sSettType;
        public string SettType
        {
            get { 
                // Null or empty stored values both read back as "C"; any other value is returned
                // unchanged.
                string retvalue = "C";
                try
                {
                    if (_sSettType == null || _sSettType == string.Empty) { retvalue = "C"; } else { retvalue = _sSettType; }
                }
                catch (Exception ex)
                {
                    Logs.LogWriter.Log(ex);
                }
                return retvalue;
            }
            set
            {
                if (_sSettType == value)
                {
                    return;
                }
                _sSettType = value;
            }
        }
        public int Daystoexpire
        {
            get { return _Daystoexpire; }
            set
            {
                if (_Daystoexpire == value)
                {
                    return;
                }
                _Daystoexpire = value;
            }
        }

        public decimal Openintrest
        {
            get { return _nOpenintrest; }
            set
            {
                if (_nOpenintrest == value)
                {
                    return;
                }
                _nOpenintrest = value;
            }
        }
        public decimal DayHigh
        {
            get { return _nDayHigh; }
            set
            {
                if (_nDayHigh == value)
                {
                    return;
                }
                _nDayHigh = value;
            }
        }

        public decimal DayLow
        {
            get { return _nDayLow; }
            set
            {
                if (_nDayLow == value)
                {
                    return;
                }
                _nDayLow = value;
            }
        }

        public decimal DayOpen
        {
            get { return _nDayOpen; }
            set
            {
                if (_nDayOpen == value)
                {
                    return;
                }
                _nDayOpen = value;
            }
        }

        public decimal DayClose
        {
            get { return _nDayClose; }
            set
            {
                if (_nDayClose == value)
                {
                    return;
                }
                _nDayClose = value;
            }
        }
        public string ChangeDirection
        {
            // An empty stored value reads back as "N". Each call to the Ltp setter overwrites this
            // with "U", "D" or "N".
            get { if (_sChangeDirection == string.Empty) { return "N"; } return _sChangeDirection; }
            set { _sChangeDirection = value; }
        }
        public int LotSize
        {
            get { return _nLotSize; }
            set
            {
                if (_nLotSize == value)
                {
                    return;
                }
                _nLotSize = value;
            }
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
        /// Within this class only the Ltp setter raises this, after storing the price and only
        /// while manual is false.
        /// </summary>
        public event NSEFOLTPChangeEventHandler LTPChangeHandler;
        #endregion
        #region Constructor
        public NSEFORate()
        {
            // Starts with announcements enabled; the two-argument constructor leaves the flag at
            // its default false as well.
            _manual = false;
        }

        /// <summary>
        /// Seeds token and price directly, so this first price records no direction and raises no
        /// event.
        /// </summary>
        public NSEFORate(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;
        }
        #endregion
        #region Event OnLtpChange
        
        protected void OnLtpChange(NSEFOLTPChangeEventArgs e)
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
        private string _BseSymbol;
        public string BseSymbol
        {
            get { return _BseSymbol; }
            set
            {
                _BseSymbol = value;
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

                    // Direction is updated even when manual is on, comparing against the old
                    // price, e.g. 18000 then 18050 gives "U".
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

                    // Three conditions must all hold for an event: a changed price, a non-zero
                    // price and manual off; with manual on, 18000 then 18050 is stored with "U"
                    // but announced to nobody.
                    if ((value != _nLtp) && (value != 0D)&&(!manual))
                    {
                        _nLtp = value;
                        // Snapshots volume, open interest, high, close, low and open in that
                        // constructor order, taken from the current field values rather than
                        // anything passed in with the price.
                        NSEFOLTPChangeEventArgs e = new NSEFOLTPChangeEventArgs(_nTokenNo, _nLtp, _nVoulemeTraded, _nOpenintrest, _nDayHigh, _nDayClose, _nDayLow, _nDayOpen);
                        OnLtpChange(e);

                    }
                    else
                    {
                        // Equal, zero or manual prices still overwrite the field, so Ltp reflects
                        // the latest write in all cases.
                        _nLtp = value;
                    }
                }
                catch (Exception eLtp)
                {
                    // Exceptions, including ones thrown by handlers, are logged and not rethrown;
                    // the price is already stored.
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
        public decimal FuterRate
        {
            get { return _FuterRate; }
            set
            {
                if (_FuterRate == value)
                {
                    return;
                }
                _FuterRate = value;
            }
        }

        /// <summary>
        /// While true, the Ltp setter stores prices without raising LTPChangeHandler.
        /// </summary>
        private bool _manual;
        public bool manual { get {
                return _manual;
            } set
            {
                _manual = value;
            }
        }
        #endregion

    }
    /// <summary>
    /// Carries the token and new price read-only, plus a settable copy of the day's statistics
    /// taken when the price was stored.
    /// </summary>
    public class NSEFOLTPChangeEventArgs : EventArgs
    {
        #region Variable
        private int _nTokenNo;
        private double _nLtp;
        private double _TotalTradedVolume;
        private decimal _Openintrest;
        private decimal _DayHigh;
        private decimal _DayLow;
        private decimal _DayOpen;
        private decimal _DayClose;
        #endregion
        /// <summary>
        /// Parameter order is high, close, low, open, which the Ltp setter follows; swapping two
        /// would mislabel the values silently.
        /// </summary>
        public NSEFOLTPChangeEventArgs(int nToken, double nLtp,double volume,decimal OI,decimal DH,decimal DC,decimal DL, decimal DO)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;
            _TotalTradedVolume = volume;
            _Openintrest = OI;
            _DayClose = DC;
            _DayHigh = DH;
            _DayOpen = DO;
            _DayLow = DL; 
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
        /// <summary>
        /// Changing these settable statistics alters only this args object, not the rate object
        /// that raised the event.
        /// </summary>
        public double TotalTradedVolume
        {
            get { return _TotalTradedVolume; }
            set
            {
                if (_TotalTradedVolume == value)
                {
                    return;
                }
                _TotalTradedVolume = value;
            }
        }
        public decimal Openintrest
        {
            get { return _Openintrest; }
            set
            {
                if (_Openintrest == value)
                {
                    return;
                }
                _Openintrest = value;
            }
        }
        public decimal DayHigh
        {
            get { return _DayHigh; }
            set
            {
                if (_DayHigh == value)
                {
                    return;
                }
                _DayHigh = value;
            }
        }

        public decimal DayLow
        {
            get { return _DayLow; }
            set
            {
                if (_DayLow == value)
                {
                    return;
                }
                _DayLow = value;
            }
        }

        public decimal DayOpen
        {
            get { return _DayOpen; }
            set
            {
                if (_DayOpen == value)
                {
                    return;
                }
                _DayOpen = value;
            }
        }

        public decimal DayClose
        {
            get { return _DayClose; }
            set
            {
                if (_DayClose == value)
                {
                    return;
                }
                _DayClose = value;
            }
        }
        #endregion
    }
}
