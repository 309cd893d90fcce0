/*
 * Holds the fields of one trade record as settable properties: trade and expiry dates, segment,
 * symbol and series, two client codes, quantity, rate, order and trade numbers, times kept as
 * strings, and option details. No method links the properties, so callers fill and read each one
 * on its own, in any order. Every setter returns early when the new value equals the stored one,
 * so assigning the same value again leaves the field unchanged. Segment, Symbol, OrderNo and
 * TradeNo are trimmed when read; every other string comes back exactly as it was stored.
 */
using System;

namespace RMS.Trades
{
    /// <summary>
    /// TradeModify.
    /// </summary>
    public class TradeModify
    {
        #region Member Variables
        /// <summary>
        /// Set only through Modify; nothing in this class reads it, so its meaning comes from the
        /// callers. It starts false.
        /// </summary>
        private bool _Modify;
        /// <summary>
        /// Until TradeDate is assigned this holds default(DateTime), which is DateTime.MinValue,
        /// not today's date.
        /// </summary>
        private DateTime _dTradeDate;
        private string _sSegment;
        private string _sSymbol;
        private string _sSeries;
        /// <summary>
        /// ClientCode and OrgClientCode are stored separately and never compared or copied into
        /// each other here, so changing one leaves the other as it was.
        /// </summary>
        private string _sClientCode;
        private string _sOrgClientCode;
        /// <summary>
        /// A whole-number quantity with no sign check, so zero and negative values are stored as
        /// given.
        /// </summary>
        private int _nQty;
        /// <summary>
        /// Stored as a double, so MktRate is binary floating point, and 0.1 + 0.2 does not equal
        /// 0.3 exactly.
        /// </summary>
        private double _nMktRate;
        private string _sOrderNo;
        private string _sTradeNo;
        private string _sTradeStatus;
        /// <summary>
        /// TradeTime and OrderTime are kept as raw text and never parsed or checked against
        /// TradeDate, so any format the caller supplies is kept.
        /// </summary>
        private string _sTradeTime;
        private string _sUserId;
        private string _sPro;
        private string _sOrderTime;
        private string _sCTCLID;
        private string _sTrnSource;
        private DateTime _dExpiryDate;
        private double _nStrikePrice;
        private string _sOptionType;
        private string _sInstrumentType;
        #endregion

        #region Member Properties

        /// <summary>
        /// Modify.
        /// </summary>
        public bool Modify
        {
            get { return _Modify; }
            set
            {
                // The equality test only skips an assignment that would change nothing. The setter
                // raises no event or notification, so the early return has no other visible
                // effect.
                if (_Modify == value)
                {
                    return;
                }

                _Modify = value;
            }
        }



        /// <summary>
        /// TradeDate.
        /// </summary>
        public DateTime TradeDate
        {
            get { return _dTradeDate; }
            set
            {
                // DateTime equality compares ticks only and ignores Kind, so a UTC value and a
                // local value with the same ticks count as equal and the stored Kind is kept.
                if (_dTradeDate == value)
                {
                    return;
                }

                _dTradeDate = value;
            }
        }

        /// <summary>
        /// Segment.
        /// </summary>
        public string Segment
        {
            // Trim runs on every read and the stored field keeps its padding, so " NSE " is stored
            // as set and read back as "NSE". Reading before any value is set throws
            // NullReferenceException, because the field starts null.
            get { return _sSegment.Trim(); }
            set
            {
                if (_sSegment == value)
                {
                    return;
                }

                _sSegment = value;
            }
        }

        /// <summary>
        /// Symbol.
        /// </summary>
        public string Symbol
        {
            // Like Segment, Symbol is trimmed only on read, so the setter's equality check
            // compares the untrimmed text: "ABC" and "ABC " count as different and the padded one
            // is stored.
            get { return _sSymbol.Trim(); }
            set
            {
                if (_sSymbol == value)
                {
                    return;
                }

                _sSymbol = value;
            }
        }

        /// <summary>
        /// Series.
        /// </summary>
        public string Series
        {
            // Series, like the remaining string properties, is not trimmed, so a null field reads
            // back as null and does not throw.
            get { return _sSeries; }
            set
            {
                if (_sSeries == value)
                {
                    return;
                }

                _sSeries = value;
            }
        }


        /// <summary>
        /// ClientCode.
        /// </summary>
        public string ClientCode
        {
            get { return _sClientCode; }
            set
            {
                if (_sClientCode == value)
                {
                    return;
                }

                _sClientCode = value;
            }
        }

        /// <summary>
        /// OrgClientCode.
        /// </summary>
        public string OrgClientCode
        {
            get { return _sOrgClientCode; }
            set
            {
                if (_sOrgClientCode == value)
                {
                    return;
                }

                _sOrgClientCode = value;
            }
        }

        /// <summary>
        /// Qty.
        /// </summary>
        public int Qty
        {
            get { return _nQty; }
            set
            {
                if (_nQty == value)
                {
                    return;
                }

                _nQty = value;
            }
        }


        /// <summary>
        /// MktRate.
        /// </summary>
        public double MktRate
        {
            get { return _nMktRate; }
            set
            {
                // Exact double comparison: 100.0 and 100.00000000001 are different, so the second
                // one is stored. Only a bit-identical value takes the early return.
                if (_nMktRate == value)
                {
                    return;
                }

                _nMktRate = value;
            }
        }

        /// <summary>
        /// OrderNo.
        /// </summary>
        public string OrderNo
        {
            // OrderNo and TradeNo are trimmed on read just as Symbol is, so key lookups on these
            // values see no surrounding spaces. Reading either one before it is set throws.
            get { return _sOrderNo.Trim(); }
            set
            {
                if (_sOrderNo == value)
                {
                    return;
                }

                _sOrderNo = value;
            }
        }

        /// <summary>
        /// TradeNo.
        /// </summary>
        public string TradeNo
        {
            get { return _sTradeNo.Trim(); }
            set
            {
                if (_sTradeNo == value)
                {
                    return;
                }

                _sTradeNo = value;
            }
        }

        /// <summary>
        /// TradeStatus.
        /// </summary>
        public string TradeStatus
        {
            get { return _sTradeStatus; }
            set
            {
                if (_sTradeStatus == value)
                {
                    return;
                }

                _sTradeStatus = value;
            }
        }

        /// <summary>
        /// TradeTime.
        /// </summary>
        public string TradeTime
        {
            get { return _sTradeTime; }
            set
            {
                if (_sTradeTime == value)
                {
                    return;
                }

                _sTradeTime = value;
            }
        }

        /// <summary>
        /// UserId.
        /// </summary>
        public string UserId
        {
            get { return _sUserId; }
            set
            {
                if (_sUserId == value)
                {
                    return;
                }

                _sUserId = value;
            }
        }


        /// <summary>
        /// Pro.
        /// </summary>
        public string Pro
        {
            get { return _sPro; }
            set
            {
                if (_sPro == value)
                {
                    return;
                }

                _sPro = value;
            }
        }


        /// <summary>
        /// OrderTime.
        /// </summary>
        public string OrderTime
        {
            get { return _sOrderTime; }
            set
            {
                if (_sOrderTime == value)
                {
                    return;
                }

                _sOrderTime = value;
            }
        }

        /// <summary>
        /// CTCLID.
        /// </summary>
        public string CTCLID
        {
            get { return _sCTCLID; }
            set
            {
                if (_sCTCLID == value)
                {
                    return;
                }

                _sCTCLID = value;
            }
        }


        /// <summary>
        /// TrnSource.
        /// </summary>
        public string TrnSource
        {
            get { return _sTrnSource; }
            set
            {
                if (_sTrnSource == value)
                {
                    return;
                }

                _sTrnSource = value;
            }
        }

        /// <summary>
        /// ExpiryDate.
        /// </summary>
        public DateTime ExpiryDate
        {
            // ExpiryDate and StrikePrice start at DateTime.MinValue and 0 when no value is
            // assigned, so callers cannot tell an unset field from a real zero.
            get { return _dExpiryDate; }
            set
            {
                if (_dExpiryDate == value)
                {
                    return;
                }

                _dExpiryDate = value;
            }
        }

        /// <summary>
        /// StrikePrice.
        /// </summary>
        public double StrikePrice
        {
            get { return _nStrikePrice; }
            set
            {
                if (_nStrikePrice == value)
                {
                    return;
                }

                _nStrikePrice = value;
            }
        }

        /// <summary>
        /// OptionType.
        /// </summary>
        public string OptionType
        {
            get { return _sOptionType; }
            set
            {
                if (_sOptionType == value)
                {
                    return;
                }

                _sOptionType = value;
            }
        }

        /// <summary>
        /// InstrumentType.
        /// </summary>
        public string InstrumentType
        {
            get { return _sInstrumentType; }
            set
            {
                if (_sInstrumentType == value)
                {
                    return;
                }

                _sInstrumentType = value;
            }
        }

        #endregion
    }
}
