/*
 * Pairs a user name with a profile string as a WCF data contract.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class profile
    {
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string Profile { get; set; }
    }
}
