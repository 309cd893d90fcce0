using System;

namespace RMS.Communication
{
    /// <summary>
    /// Delivery status of one SMS, raised by SMSSender after the gateway answered.
    /// </summary>
    public class SMSStatusEventArgs : EventArgs
    {
        public SMSStatusEventArgs(SMS sms, string status)
        {
            this.Sms = sms;
            this.Status = status;
        }
        public SMS Sms { get; set; }
        public string Status { get; set; }
    }
}
