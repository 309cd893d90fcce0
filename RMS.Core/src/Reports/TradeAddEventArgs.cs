/*
 * Event data raised when a trade is added, carrying segment, position type, an optional trade
 * object and its time. The full constructor reads the time by casting the trade to TradeBase. The
 * short constructor leaves Trade and TradeTime null. IsNewMargin is the only settable member.
 */
using System;
using RMS.Logs;
using RMS.Trades;

namespace RMS.Reports
{
    public class TradeAddEventArgs : EventArgs
    {
        string _sSegment;
        string _sPositionType;
        bool _bIsNewMargin;
        string _TradeTime;
        object _Trade;
        public TradeAddEventArgs(string _sSeg, string sPosType, ref object trd)
        {
            try
            {
                _sSegment = _sSeg;
                _sPositionType = sPosType;
                _Trade = trd;
                // A null trade yields an empty time. A non-null object that is not a TradeBase
                // makes the cast throw; that exception is logged, leaving Trade set but TradeTime
                // null.
                if (trd != null)
                    _TradeTime = ((TradeBase)trd).TradeTime;
                else
                    _TradeTime = string.Empty;
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        public TradeAddEventArgs(string _sSeg, string sPosType)
        {
            _sSegment = _sSeg;
            _sPositionType = sPosType;
        }
        public string Segment
        {
            get { return _sSegment; }
        }
        public string PositionType
        {
            get { return _sPositionType; }
        }

        public bool IsNewMargin
        {
            get { return _bIsNewMargin; }
            set { _bIsNewMargin = value; }
        }

        public object Trade
        {
            get { return _Trade; }
        }
        public string TradeTime
        {
            get { return _TradeTime; }
        }
    }
}
