/*
 * Data contract for one client's contact details and message texts, sent over WCF under the
 * property names.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    /// <summary>
    /// Client with mobile number and e-mail, picked for SMS or mail.
    /// </summary>
    [DataContract]
    public class clientlist
    {
        [DataMember] public string Client { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string MobileNo { get; set; }
        [DataMember] public string Email { get; set; }
        /// <summary>
        /// Message, MailMessage and SmsMessage are separate fields, so the mail and SMS texts can
        /// differ. The two flags default to false.
        /// </summary>
        [DataMember] public string Message { get; set; }
        [DataMember] public string Subject { get; set; }
        [DataMember] public string MailMessage { get; set; }
        [DataMember] public string SmsMessage { get; set; }
        [DataMember] public bool Sendsms { get; set; }
        [DataMember] public bool SendMail { get; set; }
    }
}
