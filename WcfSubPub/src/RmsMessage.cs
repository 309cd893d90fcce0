/*
 * Serializable message that a publisher passes to PublishAlertChange and that is delivered as is
 * to every subscriber's AlertChange; AlertService never reads MsgId, ClientCode or Status.
 */
namespace WcfSubPub
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class RmsMessage
    {

        [DataMember]
        public int MsgId { get; set; }

        [DataMember]
        public string ClientCode { get; set; }

        [DataMember]
        public string UserId { get; set; }

        [DataMember]
        public DateTime MsgTime { get; set; }

        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public string Remarks { get; set; }

    }
}
