/*
 * Holds one contract's descriptive fields, lot figures and last traded price, and notifies
 * subscribers of price moves. Setting Ltp computes ChangeDirection against the previous price,
 * stores the new one and, when it is changed and non-zero, raises LTPChangeHandler with the
 * integer token and price. Unlike the other rate classes here, the Ltp setter has no exception
 * handling, so a failing subscriber's exception reaches the code that assigned Ltp. This class
 * registers its objects nowhere.
 */
using System;

namespace RMS.Rate
{
    public class MCXCDRate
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
        private double _nValueTraded;
        private string _sLastUpdated;
        private double _nLtp;
        private double _PreclosePrice;
        private string _sChangeDirection;
        /// <summary>
        /// Stored only. Nothing in this class combines nMulti with MktLot or Comultipler.
        /// </summary>
        private double _nMulti;
        private string _TokenNochar;
        private string _AssetTokenchar;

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
                if (_sChangeDirection == string.Empty) return "N";
                else return _sChangeDirection;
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
        public event MCXCDLTPChangeEventHandler LTPChangeHandler;
        #endregion
        #region Constraucter
        public MCXCDRate()
        {
        }
        /// <summary>
        /// Sets only the token and price, and raises no event for this starting price. The first
        /// Ltp assignment is compared against nLtp, and ChangeDirection stays null until then.
        /// </summary>
        public MCXCDRate(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;
        }
        #endregion

        #region Event
        protected void OnLtpChange(MCXCDLTPChangeEventArgs e)
        {
            // The local copy stops a concurrent unsubscribe between the null check and the call
            // from causing a null invocation.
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
        public double Ltp
        {
            get
            {
                return _nLtp;
            }
            set
            {
                // Direction comes from the previous price before it is replaced: 74.5 then 74.25
                // gives D.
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


                // Zero is stored without notice, so the next non-zero price looks like a rise and
                // does raise the event. Exceptions from subscribers propagate out of this setter.
                if ((value != _nLtp) && (value != 0))
                {
                    _nLtp = value;
                    MCXCDLTPChangeEventArgs e = new MCXCDLTPChangeEventArgs(_nTokenNo, _nLtp);
                    OnLtpChange(e);
                }
                else { _nLtp = value; }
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

        /// <summary>
        /// Text forms of the tokens, kept alongside the integer ones. They are not derived from
        /// TokenNumber or AssetTokenNumber and must be set separately.
        /// </summary>
        public string TokenNochar
        {
            get
            {
                return _TokenNochar;
            }
            set
            {
                if (_TokenNochar == value) return;
                _TokenNochar = value;
            }
        }

        public string AssetTokenchar
        {
            get
            {
                return _AssetTokenchar;
            }
            set
            {
                if (_AssetTokenchar == value) return;
                _AssetTokenchar = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// Carries the integer token and the price as stored when the event was raised.
    /// </summary>
    public class MCXCDLTPChangeEventArgs : EventArgs
    {
        private int _nTokenNo;
        private double _nLtp;

        public MCXCDLTPChangeEventArgs(int nToken, double nLtp)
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
