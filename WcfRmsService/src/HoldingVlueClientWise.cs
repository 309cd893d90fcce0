/*
 * Holds a per-client summary of holding amounts, exchanged as [DataMember] auto-properties that
 * have no logic of their own.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class HoldingVlueClientWise
    {
        [DataMember]
        public string Client { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public double PreValue { get; set; }
        [DataMember]
        public double CurValue { get; set; }
        [DataMember]
        public double CurAfterHairCut { get; set; }
        [DataMember]
        public double PreAfterHairCut { get; set; }
        [DataMember]
        public double Ben_Holding { get; set; }

        [DataMember]
        public double Poa_dpholding { get; set; }

        [DataMember]
        public double NonPoa_dpholding { get; set; }

        /// <summary>
        /// NoofScrip and NoofShares are double here, while the matching counts in BenHolding are
        /// int, so copying from BenHolding converts implicitly from int to double.
        /// </summary>
        [DataMember]
        public double NoofScrip { get; set; }

        [DataMember]
        public double NoofShares { get; set; }

        [DataMember]
        public double Colatral { get; set; }

        [DataMember]
        public double Deposit { get; set; }
        [DataMember]
        public double PayoutPending { get; set; }
    }
}
