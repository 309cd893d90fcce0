/*
 * Event data for a mark-to-market change. The segment and client code are fixed at construction,
 * while the alert message can be replaced later.
 */
using System;
using RMS.Logs;

namespace RMS.Reports
{
    public class MTMChangeEventArgs : EventArgs
    {
        string _Segment;
        string _sClientcd;
        string _sAlertMessage;
        public MTMChangeEventArgs(string sSegement, string sClientcd, string Alert)
        {
            try
            {
                _Segment = sSegement;
                _sClientcd = sClientcd;
                _sAlertMessage = Alert;
            }
            catch (Exception ex)
            {
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// This is the only mutable member, since Segment and sClientcd have no setters. Its setter
        /// returns early when the message text is unchanged.
        /// </summary>
        public string AlertMessage
        {
            get { return _sAlertMessage; }
            set
            {
                if (_sAlertMessage == value)
                    return;

                _sAlertMessage = value;
            }
        }

        public string Segment
        {
            get { return _Segment; }
        }
        public string sClientcd
        {
            get { return _sClientcd; }
        }
    }
}
