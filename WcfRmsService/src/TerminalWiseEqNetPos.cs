/*
 * Holds a net position row for one client and ISIN within a segment, with int buy, sell and net
 * quantities and double values, MTM and Ltp.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class TerminalWiseEqNetPos
    {
        [DataMember]
        public string Segment { get; set; }
        [DataMember]
        public string ISINCode { get; set; }
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string ISINName { get; set; }
        [DataMember]
        public string Series { get; set; }
        [DataMember]
        public int BuyQty { get; set; }
        [DataMember]
        public double BuyValue { get; set; }
        [DataMember]
        public int SellQty { get; set; }
        [DataMember]
        public double SellValue { get; set; }
        /// <summary>
        /// NetQty and NetValue are stored, not computed from the buy and sell members, so the class
        /// does not enforce that NetQty equals BuyQty minus SellQty.
        /// </summary>
        [DataMember]
        public int NetQty { get; set; }
        [DataMember]
        public double NetValue { get; set; }
        [DataMember]
        public double MTM { get; set; }
        [DataMember]
        public double Ltp { get; set; }
    }
}
