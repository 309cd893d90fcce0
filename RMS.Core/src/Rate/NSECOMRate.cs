/*
 * Holds one contract's details, lot figures and last traded price, and notifies subscribers when
 * that price moves. Assigning Ltp compares against the previous price to set ChangeDirection,
 * stores the new price and, for a changed non-zero price, raises LTPChangeHandler with the integer
 * token. Any exception there, including one from a subscriber, is logged and swallowed, with the
 * new price already stored. This class does not register the object in any shared map.
 */
using System;

namespace RMS.Rate
{
    public class NSECOMRate
    {
        #region Variable User By RMS
        private int _nTokenNo;
        private int _nAssetToken;
        private string _sInstrumentType;
        private string _sSymbol;
        private DateTime _dExpiryDate;
        private double _nStrikePrice;
        private string _sOptionType;
        private int _nMktLot;
        private double _nComultipler;
        private double _nVoulemeTraded;
        private string _sLastUpdated;
        private double _nLtp;
        private double _PreclosePrice;
        private double _nValueTraded;
        private string _sChangeDirection;
        /// <summary>
        /// Stored only. This class does not combine nMulti with MktLot or Comultipler.
        /// </summary>
        private double _nMulti;
        public double nMulti
        {
            get
            {
                return _nMulti;
            }
            set
            {
                if (_nMulti == value) return;
                _nMulti = value;
            }
        }
        public string ChangeDirection
        {
            get
            {
                // Only an empty string maps to N. A never-set field is null and is returned as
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
        /// Raised synchronously inside the Ltp setter, on the assigning thread.
        /// </summary>
        public event NSECOMLTPChangeEventHandler LTPChangeHandler;
        #endregion

        #region Constraucter
        public NSECOMRate()
        {
        }
        /// <summary>
        /// Sets only the token and price. No event fires for this starting value, and
        /// ChangeDirection stays null until the first Ltp assignment.
        /// </summary>
        public NSECOMRate(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;
        }
        #endregion

        #region Event
        protected void OnLtpChange(NSECOMLTPChangeEventArgs e)
        {
            // The local copy guards against a concurrent unsubscribe between the null check and
            // the call.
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

        public int MktLot
        {
            get
            {
                return _nMktLot;
            }
            set
            {
                _nMktLot = value;
            }
        }

        public double Comultipler
        {
            get
            {
                return _nComultipler;
            }
            set
            {
                _nComultipler = value;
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
                    // Direction is decided before the store: 60 then 60 gives N, 60 then 58 gives
                    // D.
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

                    // Only a changed, non-zero price raises the event. A zero is kept without
                    // notice, so the next non-zero price is reported as U with an event.
                    if ((value != _nLtp) && (value != 0))
                    {
                        _nLtp = value;
                        NSECOMLTPChangeEventArgs e = new NSECOMLTPChangeEventArgs(_nTokenNo, _nLtp);
                        OnLtpChange(e);
                    }
                    else { _nLtp = value; }
                }
                catch (Exception ex)
                {
                    // Logging here swallows subscriber failures, and the price change made above
                    // is kept.
                    RMS.Logs.LogWriter.Log(ex);
                }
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

        #endregion
    }

    /// <summary>
    /// Carries the integer token and the price as stored when the event was raised.
    /// </summary>
    public class NSECOMLTPChangeEventArgs : EventArgs
    {
        private int _nTokenNo;
        private double _nLtp;

        public NSECOMLTPChangeEventArgs(int nToken, double nLtp)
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
