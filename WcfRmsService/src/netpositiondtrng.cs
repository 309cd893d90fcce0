/*
 * Declares one row of position figures that WCF passes by value: [DataContract] with [DataMember]
 * on each property makes the DataContractSerializer write every one of these properties, under its
 * own name.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRmsService
{
    /// <summary>
    /// Date-range net position row per client and contract.
    /// </summary>
    [DataContract]
    public class netpositiondtrng
    {
        /// <summary>
        /// No Name is given on any [DataMember], so each property name is also its wire name, and
        /// renaming a property breaks callers built against the old contract.
        /// </summary>
        [DataMember] public string Segment { get; set; }
        [DataMember] public string Branch { get; set; }
        [DataMember] public string Groupcd { get; set; }
        [DataMember] public string Clientcd { get; set; }
        [DataMember] public string ClientName { get; set; }
        [DataMember] public string Symbol { get; set; }
        [DataMember] public string Instrument_type { get; set; }
        [DataMember] public string OptionType { get; set; }
        /// <summary>
        /// Not nullable, so a row sent without an expiry still carries a date, DateTime.MinValue
        /// unless set.
        /// </summary>
        [DataMember] public DateTime Expirydate { get; set; }
        [DataMember] public double Strike { get; set; }
        [DataMember] public double BuyValue { get; set; }
        [DataMember] public double SellValue { get; set; }
        [DataMember] public double AvgBuyPrice { get; set; }
        [DataMember] public double AvgSellPrice { get; set; }
        [DataMember] public double NetValue { get; set; }
        [DataMember] public double AvgRate { get; set; }
        [DataMember] public double Ltp { get; set; }
        [DataMember] public double MTM { get; set; }
        [DataMember] public double FutureRate { get; set; }
        [DataMember] public int BuyQty { get; set; }
        [DataMember] public int Sellqty { get; set; }
        [DataMember] public int NetQty { get; set; }
    }
}
