/*
 * Carries one client's margin figures for a segment and symbol, exposed as a WCF data contract.
 * These are the deposit; span and exposure margins, current and previous; additional, special,
 * tender, delivery and intraday margins; MTM; and Nov.
 */
using System;
using System.Runtime.Serialization;

namespace RMS.Reports
{
    /// <summary>
    /// DataContractSerializer matches this type only with peers that use the same contract
    /// namespace, so changing it breaks serialized exchange.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/WcfRmsService")]
    public class MarginReport
    {
        private string _Region;
        private string _Branch;
        private string _ClientCode;
        private string _sName;
        private string _Segment;
        private string _Symbol;
        /// <summary>
        /// The backing fields carry no DataMember, so only the properties are serialized. Every
        /// value goes out through its getter and is rounded wherever the getter rounds.
        /// </summary>
        private double _Deposit = 0;
        private decimal _ExposureMargin = 0;
        private decimal _SpanMargin = 0;
        private decimal _PrevExpMargin = 0;
        private decimal _prevSpnMargin = 0;
        private decimal _Nov = 0;
        private double _MTM = 0;
        [DataMember]
        public decimal Nov
        {
            get { return _Nov; }
            set
            {
                // Setters skip equal values; the class raises no change notification, so the check
                // only avoids a redundant store.
                if (_Nov == value) { return; }
                _Nov = value;
            }
        }
        /// <summary>
        /// MTM and Nov are returned unrounded.
        /// </summary>
        [DataMember]
        public double MTM
        {
            get { return _MTM; }
            set
            {
                if (_MTM == value) { return; }
                _MTM = value;
            }
        }

        [DataMember]
        public string Region
        {
            get { return _Region; }
            set
            {
                if (_Region == value) { return; }
                _Region = value;
            }
        }
        [DataMember]
        public string Branch
        {
            get { return _Branch; }
            set
            {
                if (_Branch == value) { return; }
                _Branch = value;
            }
        }
        [DataMember]
        public string ClientCode
        {
            get { return _ClientCode; }
            set
            {
                if (_ClientCode == value) { return; }
                _ClientCode = value;
            }
        }
        [DataMember]
        public string Name
        {
            get { return _sName; }
            set
            {
                if (_sName == value) { return; }
                _sName = value;
            }
        }
        [DataMember]
        public double Deposit
        {
            // Rounded to two places on every read, so a stored 10.456 reads as 10.46 while the
            // field keeps the full value.
            get { return Math.Round(_Deposit, 2); }
            set
            {
                if (_Deposit == value) { return; }
                _Deposit = value;
            }
        }
        [DataMember]
        public decimal ExposureMargin
        {
            get { return Math.Round(_ExposureMargin, 2); }
            set
            {
                if (_ExposureMargin == value) { return; }
                _ExposureMargin = value;
            }
        }
        [DataMember]
        public decimal SpanMargin
        {
            // A negative span reads as 0. Otherwise it rounds to whole units with Math.Round's
            // default round-half-to-even rule, so 1234.5 reads as 1234 and 1234.6 as 1235.
            get { return _SpanMargin < 0 ? 0 : Math.Round(_SpanMargin, 0); }
            set
            {
                if (_SpanMargin == value) { return; }
                _SpanMargin = value;
            }
        }
        [DataMember]
        public string Segment
        {
            get { return _Segment; }
            set
            {
                if (_Segment == value) { return; }
                _Segment = value;
            }
        }
        [DataMember]
        public string Symbol
        {
            get { return _Symbol; }
            set
            {
                if (_Symbol == value) { return; }
                _Symbol = value;
            }
        }
        [DataMember]
        public decimal PrevExpMargin
        {
            // The previous exposure and span margins, like ExposureMargin, are rounded to two
            // places on read but are not clamped.
            get { return Math.Round(_PrevExpMargin, 2); }
            set
            {
                if (_PrevExpMargin == value) { return; }
                _PrevExpMargin = value;
            }
        }
        [DataMember]
        public decimal PrevSpnMargin
        {
            get { return Math.Round(_prevSpnMargin, 2); }
            set
            {
                if (_prevSpnMargin == value) { return; }
                _prevSpnMargin = value;
            }
        }
        /// <summary>
        /// The additional, special, tender, delivery, intraday and F&amp;O delivery margins are
        /// plain auto-properties with no rounding and no equality check.
        /// </summary>
        [DataMember]
        public decimal AddLongMargin { get; set; }
        [DataMember]
        public decimal AddShortMargin { get; set; }
        [DataMember]
        public decimal SplLongMargin { get; set; }
        [DataMember]
        public decimal SplShortMargin { get; set; }
        [DataMember]
        public decimal TenderMargin { get; set; }
        [DataMember]
        public decimal DeliveryMargin { get; set; }

        [DataMember]
        public decimal IntraMargin { get; set; }
        [DataMember]
        public double FoDeliveryMargin { get; set; }

    }
}
