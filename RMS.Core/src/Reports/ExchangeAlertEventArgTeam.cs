/*
 * Event data for an exchange alert tied to one client. It carries a segment, a segment type, a
 * position type, a new-alert flag and a client code. The constructor sets all five backing fields.
 * Each setter skips the write when the new value equals the stored one, comparing strings by
 * content rather than by reference.
 */
using System;

namespace RMS.Reports
{
    public class ExchangeAlertEventArgTeam : EventArgs
    {
        string _sSegment;
        string _sPositionType;
        string _segment_Type;
        bool _bIsNew;
        string _client;

        /// <summary>
        /// The argument order is segment, segment type, position type, flag, then client code. The
        /// strings are stored without null checks, so any string property may return null.
        /// </summary>
        public ExchangeAlertEventArgTeam(string seg, string segment_type, string Positiontype, bool isnew, string Clientcd)
        {
            _sSegment = seg;
            _segment_Type = segment_type;
            _sPositionType = Positiontype;
            _bIsNew = isnew;
            _client = Clientcd;
        }

        public string client
        {
            get { return _client; }
            set
            {
                if (_client == value)
                    return;
                _client = value;
            }
        }
        public string segment_Type
        {
            get { return _segment_Type; }
            set
            {
                if (_segment_Type == value)
                    return;
                _segment_Type = value;
            }
        }

        public string sSegment
        {
            get { return _sSegment; }
            set
            {
                if (_sSegment == value)
                    return;
                _sSegment = value;
            }
        }
        public string sPositionType
        {
            get { return _sPositionType; }
            set
            {
                if (_sPositionType == value)
                    return;
                _sPositionType = value;
            }
        }
        public bool bIsNew
        {
            get { return _bIsNew; }
            set
            {
                if (_bIsNew == value)
                    return;
                _bIsNew = value;
            }
        }
    }
}
