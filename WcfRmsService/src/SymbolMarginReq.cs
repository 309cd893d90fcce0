/*
 * Carries the margin parameters for one symbol and expiry: span, exposure, lot size, price, lot
 * value, multiplier, and additional, special, tender and delivery margins, as WCF data members
 * without calculation logic.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class SymbolMarginReq
    {
        [DataMember]
        public string Symbol { get; set; }
        [DataMember]
        public DateTime Expirydate { get; set; }
        [DataMember]
        public Double SpanMargin { get; set; }
        [DataMember]
        public Double ExpMargin { get; set; }
        [DataMember]
        public Double LotSize { get; set; }
        [DataMember]
        public Double Price { get; set; }
        [DataMember]
        public Double LotValue { get; set; }
        [DataMember]
        public double comultiplier { get; set; }
        /// <summary>
        /// These four margins and TenderMargin and DeliveryMargin are decimal, while the values
        /// above are double.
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
    }
}
