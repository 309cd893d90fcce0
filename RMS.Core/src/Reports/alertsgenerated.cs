/*
 * Holds one configured alert's filter and reset expressions and its message. Sended marks whether
 * PositionLimit has already emailed it since its last reset.
 */
namespace RMS.Reports
{
    public class alertsgenerated
    {
        public int id { get; set; }
        public string Expression { get; set; }
        public string Message { get; set; }
        public string ResetExpression { get; set; }
        public string SmsMessage { get; set; }
        public string EmailMessage { get; set; }
        public string EmailType { get; set; }
        public bool Sended { get; set; }
    }
}
