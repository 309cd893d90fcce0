/*
 * WCF data contract for one net-position row over a date range, with no logic. Range totals and
 * Day totals sit side by side as separate fields, and each property's name is its serialized name.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRmsService
{
    /// <summary>
    /// Date-range net position row per client and contract (twin of FoNetPosition); equities carry ISIN code and name in InstrumentType and Symbol.
    /// </summary>
    [DataContract]
    public class dtFoNetPosition
    {
        [DataMember] public string Client { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Segment { get; set; }
        [DataMember] public string InstrumentType { get; set; }
        [DataMember] public string Symbol { get; set; }
        [DataMember] public string OptionType { get; set; }
        /// <summary>
        /// ExpiryDate and StrikePrice are value types, so rows that do not set them carry
        /// DateTime.MinValue and 0.
        /// </summary>
        [DataMember] public DateTime ExpiryDate { get; set; }
        [DataMember] public double StrikePrice { get; set; }
        [DataMember] public double BuyValue { get; set; }
        [DataMember] public double SellValue { get; set; }
        [DataMember] public double NetValue { get; set; }
        [DataMember] public double MTM { get; set; }
        [DataMember] public double DayMTM { get; set; }
        [DataMember] public double DayBuyValue { get; set; }
        [DataMember] public double DaySellValue { get; set; }
        [DataMember] public double DayNetValue { get; set; }
        [DataMember] public double Ltp { get; set; }
        [DataMember] public double Charges { get; set; }
        [DataMember] public double STT { get; set; }
        /// <summary>
        /// Quantities and units are ints while the values, MTM and charges are doubles.
        /// </summary>
        [DataMember] public int BuyQty { get; set; }
        [DataMember] public int BuyUnit { get; set; }
        [DataMember] public int SellQty { get; set; }
        [DataMember] public int SellUnit { get; set; }
        [DataMember] public int NetQty { get; set; }
        [DataMember] public int NetUnit { get; set; }
        [DataMember] public int DayBuyQty { get; set; }
        [DataMember] public int DaySellQty { get; set; }
        [DataMember] public int DayNetQty { get; set; }
        [DataMember] public int DayBuyUnit { get; set; }
        [DataMember] public int DaySellUnit { get; set; }
        [DataMember] public int DayNetUnit { get; set; }
        /// <summary>
        /// DeltaQty is the only decimal member, so arithmetic that mixes it with the double fields
        /// needs an explicit conversion.
        /// </summary>
        [DataMember] public decimal DeltaQty { get; set; }
    }
}
