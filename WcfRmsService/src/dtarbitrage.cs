/*
 * WCF data contract for one client's date-range arbitrage row, with no logic. It carries limits,
 * deposits, traded totals, MTM and margins under their property names.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    /// <summary>
    /// Date-range arbitrage row per client (twin of arbitrage) with its span and exposure margin.
    /// </summary>
    [DataContract]
    public class dtarbitrage
    {
        /// <summary>
        /// The identifying strings stay null when unset.
        /// </summary>
        [DataMember] public string Branch { get; set; }
        [DataMember] public string Client { get; set; }
        [DataMember] public string ClientName { get; set; }
        [DataMember] public double Financial { get; set; }
        [DataMember] public double Financial_NonCash { get; set; }
        [DataMember] public double AllowedLoss { get; set; }
        [DataMember] public double AllowedOpenQty { get; set; }
        /// <summary>
        /// DEP1 to DEP5 are five separate members rather than a collection, so adding another means
        /// a new DataMember.
        /// </summary>
        [DataMember] public double DEP1 { get; set; }
        [DataMember] public double DEP2 { get; set; }
        [DataMember] public double DEP3 { get; set; }
        [DataMember] public double DEP4 { get; set; }
        [DataMember] public double DEP5 { get; set; }
        [DataMember] public double BuyQty { get; set; }
        [DataMember] public double BuyValue { get; set; }
        [DataMember] public double SellQty { get; set; }
        [DataMember] public double SellValue { get; set; }
        [DataMember] public double NetQty { get; set; }
        [DataMember] public double NetValue { get; set; }
        [DataMember] public double MTOM { get; set; }
        [DataMember] public double Expenses { get; set; }
        [DataMember] public double STT { get; set; }
        [DataMember] public double MtomafterExpenses { get; set; }
        [DataMember] public double Net { get; set; }
        /// <summary>
        /// NetQtyAfterDelta, SpanMargin and ExpMargin are decimal while the other amounts are
        /// double, so combining them needs an explicit conversion.
        /// </summary>
        [DataMember] public decimal NetQtyAfterDelta { get; set; }
        [DataMember] public decimal SpanMargin { get; set; }
        [DataMember] public decimal ExpMargin { get; set; }
    }
}
