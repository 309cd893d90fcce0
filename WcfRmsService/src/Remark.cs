/*
 * Holds one remark for a client, with the date kept as plain text rather than as a DateTime.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class Remark
    {
        [DataMember]
        public string Client { get; set; }
        [DataMember]
        public string RemarkDate { get; set; }
        [DataMember]
        public string Remarks { get; set; }
    }
}
