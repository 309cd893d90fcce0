/*
 * Holds exposure, span, Nov and MTM figures for one client and symbol as decimal members of a WCF
 * data contract.
 */
using System.Runtime.Serialization;
namespace WcfRmsService
{
    [DataContract]
    public class MarginCalc
    {
        [DataMember]
        public string Client { get; set; }
        [DataMember]
        public string Symbol { get; set; }
        [DataMember]
        public decimal ExposureMargin { get; set; }
        [DataMember]
        public decimal SpanMargin { get; set; }
        [DataMember]
        public decimal Nov { get; set; }
        [DataMember]
        public decimal MTM { get; set; }
    }
}
