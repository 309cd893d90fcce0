/*
 * Event data for an exchange alert. It carries a segment, a segment type, a position type and a
 * flag for whether the alert is new. The constructor fills all four backing fields directly. Each
 * property setter returns early when the incoming value equals the stored one, and strings are
 * compared by content.
 */
using System;

namespace RMS.Reports
{
    public class ExchangeAlertEventArg : EventArgs
    {
        string _sSegment;
        string _sPositionType;
        string _segment_Type;
        bool _bIsNew;

        /// <summary>
        /// The parameters run segment, segment type, position type, then flag. This is not the
        /// order the fields are declared in, so callers passing arguments by position must follow
        /// this order.
        /// </summary>
        public ExchangeAlertEventArg(string seg, string segment_type, string Positiontype, bool isnew)
        {
            _sSegment = seg;
            _segment_Type = segment_type;
            _sPositionType = Positiontype;
            _bIsNew = isnew;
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
