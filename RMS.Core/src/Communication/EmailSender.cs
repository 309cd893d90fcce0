/*
 * Builds and sends one HTML mail per MAPI message through SmtpClient. The server, port, sender and
 * login come from the shared Variables fields, which the constructor fills from appSettings.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Mail;
using RMS.Global;
using RMS.Logs;

namespace RMS.Communication
{
    /// <summary>
    /// Sends a MAPI message over SMTP to Variables.smtp:port, from FromMailid, logging in with
    /// userid/password when set. Unset values are read from the appSettings of the same names.
    /// </summary>
    public class EmailSender
    {
        public EmailSender()
        {
            // Only fields that are still null are read from config, so values already set
            // elsewhere win; port falls back to 25 when neither source has it.
            Variables.smtp = Variables.smtp ?? ConfigurationManager.AppSettings["smtp"];
            Variables.port = Variables.port ?? ConfigurationManager.AppSettings["port"] ?? "25";
            Variables.FromMailid = Variables.FromMailid ?? ConfigurationManager.AppSettings["FromMailid"];
            Variables.userid = Variables.userid ?? ConfigurationManager.AppSettings["userid"];
            Variables.password = Variables.password ?? ConfigurationManager.AppSettings["password"];
        }

        public void SendEmail(MAPI mapi)
        {
            try
            {
                // A non-numeric port or a bad sender address throws inside the try and is only
                // logged, as are send failures, so callers never see them.
                using (MailMessage msg = new MailMessage())
                using (SmtpClient client = new SmtpClient(Variables.smtp, int.Parse(Variables.port)))
                {
                    msg.From = new MailAddress(Variables.FromMailid);
                    foreach (string to in mapi.RecipientsTo)
                        msg.To.Add(to);
                    msg.Subject = mapi.strSubject;
                    msg.Body = mapi.strBody;
                    msg.IsBodyHtml = true;
                    // Credentials are attached only when a user id is set; otherwise the client
                    // sends without logging in.
                    if (!string.IsNullOrEmpty(Variables.userid))
                        client.Credentials = new NetworkCredential(Variables.userid, Variables.password);
                    client.Send(msg);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
        }
    }
}
