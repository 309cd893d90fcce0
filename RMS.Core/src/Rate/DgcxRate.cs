/*
 * Keeps one instrument's contract details and running quote figures, and notifies subscribers when
 * its last traded price moves. Feed code sets Ltp. The setter records the direction, stores the
 * price and, for a changed non-zero price, raises LTPChangeHandler with args keyed by OrderBookid
 * rather than Token. Day high, low, open, close and open interest are decimals stored
 * independently of Ltp.
 */
using System;

namespace RMS.Rate
{
    #region DGCX

    public class DgcxRate
    {
        #region Variable User By RMS
        private double _nLtp;
        /// <summary>
        /// These decimal backing fields are public, so writes to them bypass the equality check in
        /// the matching properties. Both paths reach the same storage.
        /// </summary>
        public decimal _nDayHigh;
        public decimal _nDayLow;
        public decimal _nDayOpen;
        public decimal _nDayClose;
        public decimal _nOpenintrest;
        public string Token { get; set; }
        public string UnderlayingToken { get; set; }
        public string Symbol { get; set; }
        public string InstrumentType { get; set; }
        public string OptionType { get; set; }
        public DateTime ExpiryDate { get; set; }
        public double StrikePrice { get; set; }
        public DateTime TenderStartDate { get; set; }
        public double Comultipler { get; set; }
        public string OrderBookid { get; set; }
        public int MktLot { get; set; }
        public double PriceTick { get; set; }
        public string FormonthToken { get; set; }
        public string NearmonthToken { get; set; }
        public double SpecialMarginBuy { get; set; }
        public double SpecialMarginSell { get; set; }
        public string TradingCurrency { get; set; }
        public string SettleCurrency { get; set; }
        public string Spansymbol { get; set; }
        public double PreclosePrice { get; set; }
        /// <summary>
        /// Plain auto-property with no N default: it stays null until the first Ltp assignment sets
        /// it.
        /// </summary>
        public string ChangeDirection { get; set; }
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
                    // The comparison uses the previous stored price: 10.5 then 10.75 gives U.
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

                    // The args take OrderBookid, so handlers must key on that string, and a null
                    // OrderBookid is passed through as is. A zero price is stored without raising
                    // the event.
                    if ((value != _nLtp) && (value != 0))
                    {
                        _nLtp = value; DGCXLTPChangeEventArgs e = new DGCXLTPChangeEventArgs(OrderBookid, _nLtp); OnLTPChange(e);
                    }
                    else { _nLtp = value; }
                }
                catch (Exception ex)
                { RMS.Logs.LogWriter.Log(ex); }
            }
        }
        public double ValueTraded { get; set; }
        public double VolumeTraded { get; set; }

        public decimal Openintrest
        {
            get
            {
                return _nOpenintrest;
            }
            set
            {
                // Setting an equal value returns early; otherwise the field is overwritten.
                if (_nOpenintrest == value) return;
                _nOpenintrest = value;
            }
        }

        public decimal DayHigh
        {
            get
            {
                return _nDayHigh;
            }
            set
            {
                if (_nDayHigh == value) return;
                _nDayHigh = value;
            }
        }
        public decimal DayLow
        {
            get
            {
                return _nDayLow;
            }
            set
            {
                if (_nDayLow == value) return;
                _nDayLow = value;
            }
        }

        public decimal DayOpen
        {
            get
            {
                return _nDayOpen;
            }
            set
            {
                if (_nDayOpen == value) return;
                _nDayOpen = value;
            }
        }
        public decimal DayClose
        {
            get
            {
                return _nDayClose;
            }
            set
            {
                if (_nDayClose == value) return;
                _nDayClose = value;
            }
        }
        public string ContType { get; set; }
        #endregion

        #region Events
        public event DGCXLTPChangeEventHandler LTPChangeHandler;
        /// <summary>
        /// Public and virtual. Copying the delegate first keeps the null check and the call on the
        /// same subscriber list.
        /// </summary>
        public virtual void OnLTPChange(DGCXLTPChangeEventArgs e)
        {
            var handler = LTPChangeHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
    }

    /// <summary>
    /// Carries the string order book id and the stored price at the time the event was raised.
    /// </summary>
    public class DGCXLTPChangeEventArgs : EventArgs
    {
        private string _nTokenNo;
        private double _nLtp;

        public DGCXLTPChangeEventArgs(string nToken, double nLtp)
        {
            _nTokenNo = nToken;
            _nLtp = nLtp;

        }

        public string TokenNumber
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
