using System.Collections.Generic;

namespace RMS.Communication
{
    /// <summary>
    /// One mail message as the callers fill it: recipients, subject and an HTML body.
    /// EmailSender sends it.
    /// </summary>
    public class MAPI
    {
        public List<string> RecipientsTo = new List<string>();
        public string strSubject { get; set; }
        public string strBody { get; set; }
        public string ClientCode { get; set; }

        public void AddRecipientTo(string email)
        {
            RecipientsTo.Add(email);
        }
    }
}
