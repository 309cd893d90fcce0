/*
 * Holds a per-client trade summary: region, branch, client code and name, with deposit,
 * collateral, exposure and net amounts. Every member is a plain [DataMember] auto-property.
 */
using System.Runtime.Serialization;
namespace WcfRmsService
{
    [DataContract]
    public class TradeView
    {
        [DataMember]
        public string Region{ get; set; }
        [DataMember]
        public string Branch{ get; set; }
        [DataMember]
        public string ClientCode{ get; set; }
        [DataMember]
        public string Name{ get; set; }
        [DataMember]
        public double Deposit{ get; set; }
        [DataMember]
        public double Collateral { get; set; }
        /// <summary>
        /// NoOfTrade is an int. Exposure here is double while MainView's Exposure is decimal, so
        /// copying between the two needs an explicit cast.
        /// </summary>
        [DataMember]
        public int NoOfTrade{ get; set; }
        [DataMember]
        public double Exposure{ get; set; }
        [DataMember]
        public double NetValue{ get; set; }
        [DataMember]
        public double NetPremium{ get; set; }
        [DataMember]
        public double NetFoValue { get; set; }

    }

}
