/*
 * Pairs a mobile number with message text as a two-member WCF data contract.
 */
using System.Runtime.Serialization;
namespace WcfRmsService
{
    [DataContract]
    public class SMS
    {
        [DataMember]
        public string Mobileno { get; set; }
        [DataMember]
        public string SmsText { get; set; }
    }
}
