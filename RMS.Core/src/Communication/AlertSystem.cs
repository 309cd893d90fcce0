/*
 * Plain data holders for alerts: one describes a configured alert with its trigger and reset
 * expressions, enable flag, type and mail and SMS message formats, and the other records one alert
 * raised for a client at a given time.
 */
using System;

namespace RMS.Communication
{
    public class AlertColl
    {
        public string AlertGroup { get; set; }
        public int Alertid { get; set; }
        public string AlertExpression { get; set; }
        public string ResetExpression { get; set; }
        public bool Enabled { get; set; }
        public string Alerttype { get; set; }
        public string Message { get; set; }
        public string MessageFormatMail { get; set; }
        public string MessageFormatSms { get; set; }
        public string MailType { get; set; }
    }

    public class AlertGenerate
    {
        public int alertid { get; set; }
        public string Clientcd { get; set; }
        public DateTime AlertTime { get; set; }
        public string Expression { get; set; }
        public string Alerttype { get; set; }
    }
}
