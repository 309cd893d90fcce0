/*
 * Carries the selection criteria for one request (segment, symbol, instrument, expiry, option
 * type, strike, quantity and client) as a WCF data contract. Every property is a plain serialized
 * member with no logic.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class GetGridDataCombo
    {

        [DataMember]
        public string QueryType { get; set; }
        [DataMember]
        public string Segment { get; set; }
        [DataMember]
        public string Symbol { get; set; }
        [DataMember]
        public string InstrumentType { get; set; }
        [DataMember]
        public DateTime Expirydate { get; set; }
        [DataMember]
        public string OptionType { get; set; }
        [DataMember]
        public double StrikePrice { get; set; }
        [DataMember]
        public int Qty { get; set; }
        [DataMember]
        public string Client { get; set; }
    }
}
