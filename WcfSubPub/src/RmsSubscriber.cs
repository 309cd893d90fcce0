/*
 * Serializable client identity sent to Subscribe and Unsubscribe; the service copies Loginid, Ip
 * and LoginTime but assigns its own id.
 */
namespace WcfSubPub
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    [DataContract]
    public class RmsSubscriber
    {
        [DataMember]
        public int Membershipid { get; set; }
        [DataMember]
        public string Loginid { get; set; }
        [DataMember]
        public string Ip { get; set; }
        [DataMember]
        public DateTime LoginTime { get; set; }

    }
}
