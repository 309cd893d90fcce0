/*
 * Defines data contract classes that WCF serializes, mostly as list items returned by the
 * service's operations. They are plain property bags with no behaviour, and each property is
 * marked DataMember so it crosses the wire. No class checks or derives its values: an unset string
 * stays null and an unset number stays zero, so every figure is whatever the code filling the
 * object assigned.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRmsService
{
    /// <summary>
    /// No Name or Namespace is set, so the wire name comes from the class name and members
    /// serialize in alphabetical order by default rather than in declaration order. Renaming a
    /// property changes the element clients expect.
    /// </summary>
    [DataContract]
    public class ClientMaster
    {
        [DataMember]
        public string CODE { get; set; }

        [DataMember]
        public string NAME { get; set; }

        [DataMember]
        public string SHORTNAME { get; set; }

        [DataMember]
        public string ADD1 { get; set; }

        [DataMember]
        public string ADD2 { get; set; }

        [DataMember]
        public string ADD3 { get; set; }

        [DataMember]
        public string ADD4 { get; set; }

        [DataMember]
        public string PINCODE { get; set; }

        [DataMember]
        public string PHNOS { get; set; }

        [DataMember]
        public string MOBILENO { get; set; }

        [DataMember]
        public string EMAILNO { get; set; }

        [DataMember]
        public string BRANCHIND { get; set; }

        [DataMember]
        public string SUBBRANCHIND { get; set; }

        [DataMember]
        public string GROUPCLIENT { get; set; }

        /// <summary>
        /// Amounts are decimal, so they keep exact base-10 values through serialization. The pairs
        /// below repeat DEPOSIT and COLLATERAL once per suffix, from _Nseeq to _Mcxcd.
        /// </summary>
        [DataMember]
        public decimal DEPOSIT { get; set; }

        [DataMember]
        public decimal COLLATERAL { get; set; }

        [DataMember]
        public string RMSREQ { get; set; }

        [DataMember]
        public string CATG { get; set; }

        [DataMember]
        public string REGIONID { get; set; }

        [DataMember]
        public string RMTLCODE { get; set; }

        [DataMember]
        public string REMARKS { get; set; }

        [DataMember]
        public decimal Deposit_Nseeq { get; set; }

        [DataMember]
        public decimal Collateral_Nseeq { get; set; }

        [DataMember]
        public decimal Deposit_Bseeq { get; set; }

        [DataMember]
        public decimal Collateral_Bseeq { get; set; }

        [DataMember]
        public decimal Deposit_Mcxeq { get; set; }

        [DataMember]
        public decimal Collateral_Mcxeq { get; set; }

        [DataMember]
        public decimal Deposit_Bsefo { get; set; }

        [DataMember]
        public decimal Collateral_Bsefo { get; set; }

        [DataMember]
        public decimal Deposit_Nsefo { get; set; }

        [DataMember]
        public decimal Collateral_Nsefo { get; set; }

        [DataMember]
        public decimal Deposit_Mcxfo { get; set; }

        [DataMember]
        public decimal Collateral_Mcxfo { get; set; }

        [DataMember]
        public decimal Deposit_Mcx { get; set; }

        [DataMember]
        public decimal Collateral_Mcx { get; set; }

        [DataMember]
        public decimal Deposit_Ncdex { get; set; }

        [DataMember]
        public decimal Collateral_Ncdex { get; set; }

        [DataMember]
        public decimal Deposit_Nsecd { get; set; }

        [DataMember]
        public decimal Collateral_Nsecd { get; set; }

        [DataMember]
        public decimal Deposit_Mcxcd { get; set; }

        [DataMember]
        public decimal Collateral_Mcxcd { get; set; }

        /// <summary>
        /// DepositFlag is a free string, not a bool, so the contract sets no allowed values.
        /// </summary>
        [DataMember]
        public string DepositFlag { get; set; }
    }

    [DataContract]
    public class IndexData
    {
        [DataMember]
        public string IndexName { get; set; }

        [DataMember]
        public decimal IndexPerChange { get; set; }

        [DataMember]
        public decimal IndexValue { get; set; }
    }

    [DataContract]
    public class Depositchg
    {
        /// <summary>
        /// Change is a double while the ClientMaster deposits are decimal. C# has no implicit
        /// conversion from double to decimal, so moving a value between them needs an explicit
        /// cast.
        /// </summary>
        [DataMember]
        public double Change { get; set; }

        [DataMember]
        public DateTime ChangeTime { get; set; }

        [DataMember]
        public string Clientcode { get; set; }
    }

    [DataContract]
    public class MarginGraphFo
    {
        /// <summary>
        /// TradeTime is a string rather than a DateTime, so sorting points by time depends on the
        /// string's format, not on the serializer.
        /// </summary>
        [DataMember]
        public string TradeTime { get; set; }

        [DataMember]
        public decimal SpanMargin { get; set; }

        [DataMember]
        public decimal ExposureMargin { get; set; }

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

    [DataContract]
    public class LastTrade
    {
        [DataMember]
        public string Segment { get; set; }

        [DataMember]
        public string LastTradeTime { get; set; }

        /// <summary>
        /// ConnLast is the only bool here; the time and file fields beside it are strings.
        /// </summary>
        [DataMember]
        public bool ConnLast { get; set; }

        [DataMember]
        public string LastRpffile { get; set; }
    }

    [DataContract]
    public class SameTrade
    {
        [DataMember]
        public string Trade { get; set; }
    }

    [DataContract]
    public class Symmbol
    {
        [DataMember]
        public string sym { get; set; }
    }

    [DataContract]
    public class MarketToVolumePer
    {
        [DataMember]
        public string ClientCode { get; set; }

        [DataMember]
        public string Symbol { get; set; }

        [DataMember]
        public string Series { get; set; }

        [DataMember]
        public string InstrumentType { get; set; }

        [DataMember]
        public string OptionType { get; set; }

        [DataMember]
        public double StrikePrice { get; set; }

        /// <summary>
        /// ExpiryDate is a non-nullable DateTime, so a row without an expiry still carries a value,
        /// DateTime.MinValue if never assigned.
        /// </summary>
        [DataMember]
        public DateTime ExpiryDate { get; set; }

        [DataMember]
        public Int32 NoOfTrade { get; set; }

        [DataMember]
        public double TotalTradedQty { get; set; }

        [DataMember]
        public double TotalTradedValue { get; set; }

        [DataMember]
        public double ExchangeTradedQty { get; set; }

        [DataMember]
        public double ExchangeTradedValue { get; set; }

        /// <summary>
        /// VolueToMarketPer is stored, not computed. Nothing here derives it from the traded and
        /// exchange quantities, so whoever fills the object sets it.
        /// </summary>
        [DataMember]
        public double VolueToMarketPer { get; set; }
    }

    /// <summary>
    /// Mixes decimal margin figures with double Mtm, premium and cash values, so a total that
    /// combines the two groups needs an explicit cast in C#.
    /// </summary>
    [DataContract]
    public class ExchangeSummary
    {
        [DataMember]
        public string Segment { get; set; }

        [DataMember]
        public string Segment_Type { get; set; }

        [DataMember]
        public decimal Deposit { get; set; }

        [DataMember]
        public decimal Deposit_NonCash { get; set; }

        [DataMember]
        public decimal EFFECTIVE_COLLETERAL { get; set; }

        [DataMember]
        public decimal InitialMarginUsed { get; set; }

        /// <summary>
        /// Each Pre member sits beside its current counterpart, for example PreExposureMargin and
        /// ExposureMargin. The class holds both as independent values and does not derive one from
        /// the other.
        /// </summary>
        [DataMember]
        public decimal PreInitialMarginUsed { get; set; }

        [DataMember]
        public decimal InitialMarginUsedPer { get; set; }

        [DataMember]
        public decimal ExposureMarginUsedPer { get; set; }

        [DataMember]
        public decimal ExposureMargin { get; set; }

        [DataMember]
        public decimal AdditionalMrgin { get; set; }

        [DataMember]
        public decimal SpecialMargin { get; set; }

        [DataMember]
        public decimal TenderMargin { get; set; }

        [DataMember]
        public decimal DeliveryMargin { get; set; }

        [DataMember]
        public double Mtm { get; set; }

        [DataMember]
        public double PreimiumBuy { get; set; }

        [DataMember]
        public double PremiumSale { get; set; }

        [DataMember]
        public double CashNetValue { get; set; }

        [DataMember]
        public decimal PreExposureMargin { get; set; }

        [DataMember]
        public decimal PreAdditionalMrgin { get; set; }

        [DataMember]
        public decimal PreSpecialMargin { get; set; }

        [DataMember]
        public decimal PreTenderMargin { get; set; }

        [DataMember]
        public decimal PreDeliveryMargin { get; set; }

        [DataMember]
        public decimal OffsetPosinitial { get; set; }

        [DataMember]
        public decimal OffsetPosExposure { get; set; }

        [DataMember]
        public decimal RemPosinitial { get; set; }

        [DataMember]
        public decimal RemPosExposure { get; set; }

        [DataMember]
        public decimal VaronOffset { get; set; }
        /// <summary>
        /// Client and FoDeliveryMargin come last in source, but default ordering serializes them
        /// alphabetically among the other members, so moving them in the file does not change the
        /// message. FoDeliveryMargin is a double while DeliveryMargin is a decimal.
        /// </summary>
        [DataMember]
        public string Client { get; set; }
        [DataMember]
        public double FoDeliveryMargin { get; set; }
    }
}
