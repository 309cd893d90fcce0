/*
 * Describes one instrument row for a market-watch request: segment, token, symbol, series,
 * instrument, expiry, option type, strike and last traded price, serialized as a WCF data
 * contract.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class MarketPictures
    {
        /// <summary>
        /// A plain serialized flag; nothing in this type acts on it.
        /// </summary>
        [DataMember]
        public bool AddToMarketWatch { get; set; }
        [DataMember]
        public string Segment { get; set; }
        [DataMember]
        public int Token { get; set; }
        [DataMember]
        public string Symbol { get; set; }
        [DataMember]
        public string Series { get; set; }
        [DataMember]
        public string InstrumentType { get; set; }
        [DataMember]
        public DateTime ExpiryDate { get; set; }
        [DataMember]
        public string OptionType { get; set; }
        [DataMember]
        public double StrikePrice { get; set; }
        [DataMember]
        public double Ltp { get; set; }
    }
}
