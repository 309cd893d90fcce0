/*
 * Defines per-instrument rate holders for the "BSECOM" and "BSECD" segment codes, plus the
 * event-argument types they raise and a small symbol-mapping record. Each holder tracks last
 * traded price, its direction of change, traded volume and value, and contract details such as
 * symbol, expiry, strike and lot. Broadcast.UpdateLTP writes Ltp, VolumeTraded and ValueTraded
 * into these objects. Each Ltp write recomputes ChangeDirection and, for a changed nonzero price,
 * raises LTPChangeHandler synchronously on the writing thread.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using RMS.DataAccess;
using RMS.Global;
using RMS.Logs;
using Oracle.ManagedDataAccess.Client;

namespace RMS.Rate
{
    public class BSECOMRate
    {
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
        private double _nMulti;

        /// <summary>
        /// Setters like this one skip equal values; no event is tied to them.
        /// </summary>
        public double nMulti
        {
            get { return _nMulti; }
            set
            {
                if (_nMulti == value)
                    return;
                _nMulti = value;
            }
        }
        /// <summary>
        /// Returns "N" only for an empty string; before the first Ltp write the field is null, and
        /// null is returned as is.
        /// </summary>
        public string ChangeDirection
        {
            get
            {
                if (_sChangeDirection == string.Empty)
                    return "N";
                return _sChangeDirection;
            }
            set { _sChangeDirection = value; }
        }
        public double ValueTraded
        {
            get { return _nValueTraded; }
            set
            {
                if (_nValueTraded == value)
                    return;
                _nValueTraded = value;
            }
        }

        /// <summary>
        /// Raised by the Ltp setter when the price changes to a nonzero value. Subscribers run on
        /// the thread doing the write, which for broadcast updates is the UpdateLTP drainer.
        /// </summary>
        public event BSECOMLTPChangeEventHandler LTPChangeHandler;

        public BSECOMRate()
        {}

        /// <summary>
        /// Sets the starting token and price without computing a direction or raising the event.
        /// </summary>
        public BSECOMRate(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;
        }

        /// <summary>
        /// Invokes subscribers with this object as sender, and does nothing when none are attached.
        /// </summary>
        protected void OnLtpChange(BSECOMLTPChangeEventArgs e)
        {
            if (LTPChangeHandler != null)
            {
                LTPChangeHandler(this, e);
            }
        }

        public int TokenNumber
        {
            get { return _nTokenNo; }
            set { _nTokenNo = value; }
        }
        public int MktLot
        {
            get { return _nMktLot; }
            set { _nMktLot = value; }
        }
        public double Comultipler
        {
            get { return _nComultipler; }
            set { _nComultipler = value; }
        }
        public int AssetTokenNumber
        {
            get { return _nAssetToken; }
            set { _nAssetToken = value; }
        }
        public string InstrumentType
        {
            get { return _sInstrumentType; }
            set { _sInstrumentType = value; }
        }
        public string Symbol
        {
            get { return _sSymbol; }
            set { _sSymbol = value; }
        }
        public DateTime ExpiryDate
        {
            get { return _dExpiryDate; }
            set { _dExpiryDate = value; }
        }
        public double StrikePrice
        {
            get { return _nStrikePrice; }
            set { _nStrikePrice = value; }
        }
        public string OptionType
        {
            get { return _sOptionType; }
            set { _sOptionType = value; }
        }
        public double PreclosePrice
        {
            get { return _PreclosePrice; }
            set { _PreclosePrice = value; }
        }
        /// <summary>
        /// Compares the new price with the stored one to set ChangeDirection: "D" if lower, "U" if
        /// higher, "N" if equal. It then stores the new price. Only a changed, nonzero price raises
        /// LTPChangeHandler with the token and new price; a zero is stored silently. For example,
        /// stored 10 then set 12 gives "U" and an event carrying 12; setting 0 next gives "D",
        /// stores 0 and raises no event. Exceptions, including any from subscribers, are logged
        /// rather than thrown.
        /// </summary>
        public double Ltp
        {
            get { return _nLtp; }
            set
            {
                try
                {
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
                    if (value != _nLtp && value != 0.00)
                    {
                        _nLtp = value;
                        BSECOMLTPChangeEventArgs args = new BSECOMLTPChangeEventArgs(_nTokenNo, _nLtp);
                        OnLtpChange(args);
                    }
                    else
                    {
                        _nLtp = value;
                    }
                }
                catch (Exception exn)
                {
                    Logs.LogWriter.Log(exn);
                }
            }
        }
        public double VolumeTraded
        {
            get { return _nVoulemeTraded; }
            set { _nVoulemeTraded = value; }
        }
        public string LastUpdated
        {
            get { return _sLastUpdated; }
            set { _sLastUpdated = value; }
        }
    }

    /// <summary>
    /// Carries the token and price at the moment of a change; both are fixed at construction.
    /// </summary>
    public class BSECOMLTPChangeEventArgs : EventArgs
    {
        private int _nTokenNo = 0;
        private double _nLtp = 0.00;

        public BSECOMLTPChangeEventArgs(int nToken, double nLtp)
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
    /// Follows the same field layout and Ltp and event rules as BSECOMRate, with its own event and
    /// args types. UpdateLTP reads its InstrumentType, Symbol, ExpiryDate, OptionType and
    /// StrikePrice to build the cross-segment key.
    /// </summary>
    public class BSECDRate
    {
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
        private double _nMulti;

        public double nMulti
        {
            get { return _nMulti; }
            set
            {
                if (_nMulti == value)
                    return;
                _nMulti = value;
            }
        }
        public string ChangeDirection
        {
            get
            {
                if (_sChangeDirection == string.Empty)
                    return "N";
                return _sChangeDirection;
            }
            set { _sChangeDirection = value; }
        }
        public double ValueTraded
        {
            get { return _nValueTraded; }
            set
            {
                if (_nValueTraded == value)
                    return;
                _nValueTraded = value;
            }
        }

        public event BSECDLTPChangeEventHandler LTPChangeHandler;

        public BSECDRate()
        {}

        public BSECDRate(int nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;
        }

        protected void OnLtpChange(BSECDLTPChangeEventArgs e)
        {
            if (LTPChangeHandler != null)
            {
                LTPChangeHandler(this, e);
            }
        }

        public int TokenNumber
        {
            get { return _nTokenNo; }
            set { _nTokenNo = value; }
        }
        public int MktLot
        {
            get { return _nMktLot; }
            set { _nMktLot = value; }
        }
        public double Comultipler
        {
            get { return _nComultipler; }
            set { _nComultipler = value; }
        }
        public int AssetTokenNumber
        {
            get { return _nAssetToken; }
            set { _nAssetToken = value; }
        }
        public string InstrumentType
        {
            get { return _sInstrumentType; }
            set { _sInstrumentType = value; }
        }
        public string Symbol
        {
            get { return _sSymbol; }
            set { _sSymbol = value; }
        }
        public DateTime ExpiryDate
        {
            get { return _dExpiryDate; }
            set { _dExpiryDate = value; }
        }
        public double StrikePrice
        {
            get { return _nStrikePrice; }
            set { _nStrikePrice = value; }
        }
        public string OptionType
        {
            get { return _sOptionType; }
            set { _sOptionType = value; }
        }
        public double PreclosePrice
        {
            get { return _PreclosePrice; }
            set { _PreclosePrice = value; }
        }
        /// <summary>
        /// Uses the same direction and event rule as BSECOMRate.Ltp: the event fires only for a
        /// changed nonzero price, and a zero is stored without one.
        /// </summary>
        public double Ltp
        {
            get { return _nLtp; }
            set
            {
                try
                {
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
                    if (value != _nLtp && value != 0.00)
                    {
                        _nLtp = value;
                        BSECDLTPChangeEventArgs e = new BSECDLTPChangeEventArgs(_nTokenNo, _nLtp);
                        OnLtpChange(e);
                    }
                    else
                    {
                        _nLtp = value;
                    }
                }
                catch (Exception exn)
                {
                    Logs.LogWriter.Log(exn);
                }
            }
        }
        public double VolumeTraded
        {
            get { return _nVoulemeTraded; }
            set { _nVoulemeTraded = value; }
        }
        public string LastUpdated
        {
            get { return _sLastUpdated; }
            set { _sLastUpdated = value; }
        }
    }

    /// <summary>
    /// Carries the token and new price for BSECDRate changes; both values are fixed at
    /// construction.
    /// </summary>
    public class BSECDLTPChangeEventArgs : EventArgs
    {
        private int _nTokenNo = 0;
        private double _nLtp = 0.00;

        public BSECDLTPChangeEventArgs(int nToken, double nLtp)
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
    /// Property-only record of three strings, with no logic.
    /// </summary>
    public class bsesymbolmap
    {
        public String Isin { get; set; }
        public string bsesymbol { get; set; }
        public string Nsesymbol { get; set; }
    }
}
