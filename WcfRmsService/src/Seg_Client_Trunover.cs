/*
 * Serializable data contract carrying one turnover row across the WCF boundary. It holds only
 * auto-properties, each a DataMember with no Name, so each value's wire name is its property name
 * and renaming a property breaks callers bound to it.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    /// <summary>
    /// Turnover row per segment, symbol or client, as GetTurnover groups it.
    /// </summary>
    [DataContract]
    public class Seg_Client_Trunover
    {
        /// <summary>
        /// The naming columns are strings and stay null when a row does not set them.
        /// </summary>
        [DataMember] public string Segment { get; set; }
        [DataMember] public string Segment_Type { get; set; }
        [DataMember] public string Symbol { get; set; }
        [DataMember] public string Symbol_Name { get; set; }
        [DataMember] public string Client { get; set; }
        [DataMember] public string Name { get; set; }
        /// <summary>
        /// The amounts from here down are doubles and default to 0 when unset.
        /// </summary>
        [DataMember] public double Mtm { get; set; }
        [DataMember] public double BuyPremium { get; set; }
        [DataMember] public double SellPremium { get; set; }
        [DataMember] public double Turnover { get; set; }
        [DataMember] public double Charges { get; set; }
        [DataMember] public double DayOpMtm { get; set; }
        [DataMember] public double DayMtm { get; set; }
        [DataMember] public double OpMtm { get; set; }
        [DataMember] public double Stt { get; set; }
        [DataMember] public double PremiumNetValue { get; set; }
        [DataMember] public double CashExposure { get; set; }
        [DataMember] public double OpExposure { get; set; }
        [DataMember] public double FoExposure { get; set; }
        [DataMember] public double PreOpValue { get; set; }
        [DataMember] public double NetOptionValue { get; set; }
        [DataMember] public double NetValue { get; set; }
    }
}
