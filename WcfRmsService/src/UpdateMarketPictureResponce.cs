/*
 * Returns a success flag and a message text to the caller as a WCF data contract.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class UpdateMarketPictureResponce
    {
        [DataMember]
        public bool Success { get; set; }
        [DataMember]
        public string Message { get; set; }
    }
}
