/*
 * Holds one holding line for a client: text identifiers, an int quantity and several double
 * amounts. Every member is a [DataMember] auto-property exchanged through DataContractSerializer,
 * and none has logic, so nothing here keeps Value, Var, Mtm or the other amounts in step with Qty
 * and Ltp.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class BenHolding
    {
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string Segment { get; set; }
        [DataMember]
        public string Series { get; set; }
        [DataMember]
        public string IsinCode { get; set; }
        [DataMember]
        public string IsinName { get; set; }
        /// <summary>
        /// Qty and the holding counts below are int while the money amounts are double, so a
        /// product such as Qty times Ltp comes out as double.
        /// </summary>
        [DataMember]
        public int Qty { get; set; }
        [DataMember]
        public double Ltp { get; set; }
        [DataMember]
        public double Value { get; set; }
        [DataMember]
        public double ValueWithVar { get; set; }
        [DataMember]
        public double Mtm { get; set; }
        [DataMember]
        public double Var { get; set; }
        [DataMember]
        public int Ben_Holding { get; set; }

        [DataMember]
        public int Poa_dpholding { get; set; }

        [DataMember]
        public int NonPoa_dpholding { get; set; }
        [DataMember]
        public int PayoutPending { get; set; }
         [DataMember]
        public double ValueWithMemberVar { get; set; }

         [DataMember]
         public double MemberVar { get; set; }

         [DataMember]
         public double UNPAID { get; set; }
    }
}
