/*
 * Flat WCF data contract for one F&O trade row, with no logic. Every property is a DataMember
 * without an explicit Name, so the serialized name is the property name and renaming one changes
 * what clients receive.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRmsService
{
    /// <summary>
    /// F&amp;O trade row of the custom trade search; the fields its search copies from the exchange trade lists (twin of TradeFO).
    /// </summary>
    [DataContract]
    public class TradeFO1
    {
        [DataMember] public string Segment { get; set; }
        [DataMember] public string Symbol { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string OrgClientCode { get; set; }
        [DataMember] public string InstrumentType { get; set; }
        [DataMember] public string BookType { get; set; }
        [DataMember] public string MarketType { get; set; }
        [DataMember] public string TrnType { get; set; }
        [DataMember] public string OrderNo { get; set; }
        [DataMember] public string TradeNo { get; set; }
        [DataMember] public string TradeStatus { get; set; }
        [DataMember] public string TradeTime { get; set; }
        [DataMember] public string Branch { get; set; }
        [DataMember] public string UserID { get; set; }
        [DataMember] public string Pro { get; set; }
        [DataMember] public string OrderTime { get; set; }
        [DataMember] public string CTCLID { get; set; }
        [DataMember] public string TraderID { get; set; }
        [DataMember] public string ModifyTime { get; set; }
        [DataMember] public string OptionType { get; set; }
        [DataMember] public string TrnSource { get; set; }
        /// <summary>
        /// TradeDate and ExpiryDate are non-nullable DateTime, so a row that does not set them
        /// sends DateTime.MinValue.
        /// </summary>
        [DataMember] public DateTime TradeDate { get; set; }
        [DataMember] public DateTime ExpiryDate { get; set; }
        /// <summary>
        /// Quantity is an int and the rates and strike are doubles. Any of them left unset is sent
        /// as 0.
        /// </summary>
        [DataMember] public int Quantity { get; set; }
        [DataMember] public double MarketRate { get; set; }
        [DataMember] public double NetRate { get; set; }
        [DataMember] public double Ltp { get; set; }
        [DataMember] public double StrikePrice { get; set; }
    }
}
