/*
 * Holds a per-terminal summary: TerminalId and Exchange identify the row, NoOfTrade counts trades
 * as an int, and the rest are double amounts plus the Description and User strings. Every member
 * is a plain [DataMember] auto-property, so no figure here is derived from another.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class TerminaWise
    {
        [DataMember]
        public string TerminalId { get; set; }
        [DataMember]
        public string Exchange { get; set; }
        [DataMember]
        public int NoOfTrade { get; set; }
        [DataMember]
        public double NetValue { get; set; }
        [DataMember]
        public double NetPremium { get; set; }

        [DataMember]
        public double BuyPremium { get; set; }

        [DataMember]
        public double SellPremium { get; set; }

        [DataMember]
        public double BuyValue { get; set; }

        [DataMember]
        public double SellValue { get; set; }

        /// <summary>
        /// The o-suffixed amounts are fields separate from BuyPremium, SellPremium, BuyValue and
        /// SellValue. The class keeps no relation between the two sets.
        /// </summary>
        [DataMember]
        public double BuyPremiumo { get; set; }

        [DataMember]
        public double SellPremiumo { get; set; }

        [DataMember]
        public double BuyValueo { get; set; }

        [DataMember]
        public double SellValueo { get; set; }

        [DataMember]
        public double BuyPremiumUtilise { get; set; }

        [DataMember]
        public double SellPremiumUtilise { get; set; }

        [DataMember]
        public double BuyValueUtilise { get; set; }

        [DataMember]
        public double SellValueUtilise { get; set; }

        /// <summary>
        /// The UtilisePer fields are stored rather than computed from the Utilise fields, so any
        /// ratio they should hold must be set by the code that fills the object.
        /// </summary>
        [DataMember]
        public double BuyPremiumUtilisePer { get; set; }

        [DataMember]
        public double SellPremiumUtilisePer { get; set; }

        [DataMember]
        public double BuyValueUtilisePer { get; set; }

        [DataMember]
        public double SellValueUtilisePer { get; set; }

        [DataMember]
        public double NetFoValue { get; set; }

        [DataMember]
        public double FoTurnover { get; set; }

        [DataMember]
        public double CashTurnover { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public double OldLimit { get; set; }

        [DataMember]
        public string User { get; set; }
    }
}
