/*
 * StatusMessage holds a text and the moment it was created, and is read-only after construction;
 * StatusChangeEventArgs carries one to StatusChangeEvent handlers.
 */
using System;

namespace RMS.Logs
{
    public class StatusMessage
    {
        string _sMessage;
        DateTime _dMessageDateTime;

        public StatusMessage(string str)
        {
            _sMessage = str;
            // The time is taken at construction, not when the event is raised.
            _dMessageDateTime = DateTime.Now;
        }

        public string Message { get { return _sMessage; } }
        public DateTime MessageDateTime { get { return _dMessageDateTime; } }
    }

    public class StatusChangeEventArgs : System.EventArgs
    {
        StatusMessage _cMsg;

        public StatusChangeEventArgs(StatusMessage msg)
        {
            _cMsg = msg;
        }

        public StatusMessage Message { get { return _cMsg; } }

    }
}
