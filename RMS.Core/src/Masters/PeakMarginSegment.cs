/*
 * Keeps one running record per segment of the margin figures reported for each trade. For each
 * figure it keeps the highest and lowest value and the trade time at which each was reached. Each
 * constructor looks up the shared segment dictionary in Global.Variables by the segment string
 * alone. An existing record receives the new time and margins. Otherwise the new object fills
 * itself, takes the segment's effective deposit and registers itself under that segment.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace RMS.Masters
{
     
    public class PeakMarginSegment
    {
        private String _Segment;
        private String _TradeTime;
        /// <summary>
        /// Peaks start at 0, so a peak and its time are recorded only once a value above 0 arrives.
        /// </summary>
        private double _PeakMargin;
        private double _CurrentMargin;

        private double _PeakExpMargin;
        private double _CurExpMargin;

        private double _PeakSpanMargin;
        private double _CurrSpanMargin;

        /// <summary>
        /// These time fields copy TradeTime at the moment a peak changes and stay null until then.
        /// </summary>
        private String _TradeTimePeak;
        private String _TradeTimePeakExp;
        private String _TradeTimePeakSpan;


        /// <summary>
        /// Each least has a flag, so the first value received becomes the least even when it is 0
        /// or above the default 0.
        /// </summary>
        private double _LeastMargin;
        private bool _LeastMarginSet;
        private double _LeastExpMargin;
        private bool _LeastExpMarginSet;
        private double _LeastSpanMargin;
        private bool _LeastSpanMarginSet;
       

        private String _TradeTimeLeast;
        private String _TradeTimeLeastExp;
        private String _TradeTimeLeastSpan;


        private double _Deposit;
        private double _Collatral;
        private double _PeakOtherMargin;
        private double _CurrOtherMargin;
        private String _TradeTimePeakOtherMargin;

        /// <summary>
        /// Takes the total margin only. The debug Marginlist entry, added when Debuginfo is "Y",
        /// puts the segment in both its client and segment slots.
        /// </summary>
        public PeakMarginSegment(String Seg, String trTime, double margin)
        {
            if (Global.Variables.Debuginfo == "Y")
            {
                if (Global.Variables.cMarginlist == null) Global.Variables.cMarginlist = new List<Marginlist>();
                Global.Variables.cMarginlist.Add(new Marginlist(Seg, Seg, trTime, margin));
            }

            PeakMarginSegment p;
            // The shared dictionary is created on first use, before the try, so the lookup below
            // has one to read.
            if (Global.Variables.cPeakMarginSegment == null)
                Global.Variables.cPeakMarginSegment = new ConcurrentDictionary<string, PeakMarginSegment>();
            try
            {
                // For an existing segment, only the stored instance is updated. The object being
                // constructed keeps its default fields and is not stored.
                if (Global.Variables.cPeakMarginSegment.TryGetValue(Seg, out p))
                {
                    // TradeTime is set before the margin, so the peak and least times recorded
                    // come from this trade.
                    p.TradeTime = trTime;
                    p.CurrentMargin = margin;
                }
                else
                {
                    this.TradeTime = trTime;
                    this.CurrentMargin = margin;
                    this.Segment = Seg;
                    // Deposit comes from the segment's Effective_Deposit converted to double,
                    // collateral is 0, and both are set only at creation. A segment missing from
                    // cSegmentInfo gets a deposit of 0. If the conversion throws, the catch logs
                    // it and this record is never added.
                    if (Global.Variables.cSegmentInfo.ContainsKey(Seg))
                    {
                        Deposit = Convert.ToDouble(Global.Variables.cSegmentInfo[Seg].Effective_Deposit);
                        Collatral = 0;
                    }
                    else
                    {
                        Deposit = 0;
                        Collatral = 0;
                    }

                    // Keyed by Seg, the same key as the lookup above.
                    Global.Variables.cPeakMarginSegment.TryAdd(Seg, this);
                }
            }
            catch (System.Exception ex)
            {
                RMS.Logs.LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Here Exp comes before span, the reverse of the PeakMarginClient constructors. The debug
        /// record keeps only the total margin.
        /// </summary>
        public PeakMarginSegment(String Seg, String trTime, double margin, double Exp, double span)
        {
            if (Global.Variables.Debuginfo == "Y")
            {
                if (Global.Variables.cMarginlist == null) Global.Variables.cMarginlist = new List<Marginlist>();
                Global.Variables.cMarginlist.Add(new Marginlist(Seg, Seg, trTime, margin));
            }

            PeakMarginSegment p;

            if (Global.Variables.cPeakMarginSegment == null)
                Global.Variables.cPeakMarginSegment = new ConcurrentDictionary<string, PeakMarginSegment>();
            try
            {
                if (Global.Variables.cPeakMarginSegment.TryGetValue(Seg, out p))
                {
                    // TradeTime is set first, so every margin records the current trade's time.
                    p.TradeTime = trTime;
                    p.CurrentMargin = margin;
                    p.CurExpMargin = Exp;
                    p.CurrSpanMargin = span;
                }
                else
                {
                    // A new record takes its first total, exposure and span values as their least
                    // values, and also as peaks where they are above 0.
                    TradeTime = trTime;
                    CurrentMargin = margin;
                    CurExpMargin = Exp;
                    CurrSpanMargin = span;
                    Segment = Seg;
                    if (Global.Variables.cSegmentInfo.ContainsKey(Seg))
                    {
                        Deposit = Convert.ToDouble(Global.Variables.cSegmentInfo[Seg].Effective_Deposit);
                        Collatral = 0;
                    }
                    else
                    {
                        Deposit = 0;
                        Collatral = 0;
                    }

                    Global.Variables.cPeakMarginSegment.TryAdd(Seg, this);
                }
            }
            catch (System.Exception ex)
            {
                RMS.Logs.LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Adds an other margin, tracked for its peak only. The debug record includes span and
        /// exposure but not the other margin.
        /// </summary>
        public PeakMarginSegment(String Seg, String trTime, double margin, double Exp, double span, double OtherMargin)
        {
            if (Global.Variables.Debuginfo == "Y")
            {
                if (Global.Variables.cMarginlist == null) Global.Variables.cMarginlist = new List<Marginlist>();
                Global.Variables.cMarginlist.Add(new Marginlist(Seg, Seg, trTime, margin, span, Exp));
            }

            PeakMarginSegment p;

            if (Global.Variables.cPeakMarginSegment == null)
            {
                Global.Variables.cPeakMarginSegment = new ConcurrentDictionary<string, PeakMarginSegment>();
            }

            try
            {
                if (Global.Variables.cPeakMarginSegment.TryGetValue(Seg, out p))
                {
                    p.TradeTime = trTime;
                    p.CurrentMargin = margin;
                    p.CurExpMargin = Exp;
                    p.CurrSpanMargin = span;
                    // Set after TradeTime, so a new peak of the other margin is stamped with this
                    // trade's time.
                    p.CurrOtherMargin = OtherMargin;
                }
                else
                {
                    TradeTime = trTime;
                    CurrentMargin = margin;
                    CurExpMargin = Exp;
                    CurrSpanMargin = span;
                    Segment = Seg;
                    CurrOtherMargin = OtherMargin;
                    if (Global.Variables.cSegmentInfo.ContainsKey(Seg))
                    {
                        Deposit = Convert.ToDouble(Global.Variables.cSegmentInfo[Seg].Effective_Deposit);
                        Collatral = 0;
                    }
                    else
                    {
                        Deposit = 0;
                        Collatral = 0;
                    }

                    Global.Variables.cPeakMarginSegment.TryAdd(Seg, this);
                }
            }
            catch (System.Exception ex)
            {
                RMS.Logs.LogWriter.Log(ex);
            }
        }
        public String Segment
        {
            get
            {
                return _Segment;
            }
            set
            {
                if ((this._Segment == value))
                {
                    return;
                }

                this._Segment = value;
            }
        }
        /// <summary>
        /// Only stored; the margin setters copy it into the peak and least time fields, so it needs
        /// to hold the current trade's time when they run.
        /// </summary>
        public String TradeTime
        {
            get
            {
                return _TradeTime;
            }
            set
            {
                if ((this._TradeTime == value))
                {
                    return;
                }

                this._TradeTime = value;
            }
        }

        public double PeakMargin
        {
            get
            {
                return _PeakMargin;
            }
        }
        /// <summary>
        /// Once a least exists, an unchanged value returns early and leaves every time untouched.
        /// Otherwise the value is stored and compared against the peak and the least.
        /// </summary>
        public double CurrentMargin
        {
            get
            {
                return _CurrentMargin;
            }
            set
            {
                if ((this._CurrentMargin == value) && _LeastMarginSet)
                {
                    return;
                }
                this._CurrentMargin = value;
                // The comparison is strictly greater: values 2, 6, 4, 6 keep peak 6 at the second
                // trade's time, since the last 6 does not beat it.
                if (this._CurrentMargin > _PeakMargin)
                {
                    _PeakMargin = this._CurrentMargin;
                    _TradeTimePeak = _TradeTime;
                }
                // As in the client class, the first value, 0 included, sets the least, and only a
                // lower value replaces it.
                if (!_LeastMarginSet || this._CurrentMargin < _LeastMargin)
                {
                    _LeastMarginSet = true;
                    _LeastMargin = this._CurrentMargin;
                    _TradeTimeLeast = _TradeTime;
                }
            }
        }
        /// <summary>
        /// Returns a fixed fallback time string when no peak time has been recorded or it is blank.
        /// TradeTimePeakExp, TradeTimePeakSpan and the least times have no fallback and can return
        /// null.
        /// </summary>
        public String TradeTimePeak
        {
            get
            {
                if (_TradeTimePeak == null || _TradeTimePeak.Trim() == string.Empty || _TradeTimePeak.Trim() == "")
                    return "10:17:59";
                else
                    return _TradeTimePeak;
            }
        }


        public double PeakExpMargin
        {
            get
            {
                return _PeakExpMargin;
            }
        }
        /// <summary>
        /// Same rules as CurrentMargin on the exposure fields: equal repeats after the first are
        /// skipped, only values above 0 can become the peak, and the first value sets the least.
        /// </summary>
        public double CurExpMargin
        {
            get
            {
                return _CurExpMargin;
            }
            set
            {
                if ((this._CurExpMargin == value) && _LeastExpMarginSet)
                {
                    return;
                }

                this._CurExpMargin = value;

                if (this._CurExpMargin > _PeakExpMargin)
                {
                    _PeakExpMargin = this._CurExpMargin;
                    _TradeTimePeakExp = _TradeTime;
                }
                // Example: exposure 5, 0, 9 gives least 0 at the second trade's time and peak 9 at
                // the third's.
                if (!_LeastExpMarginSet || this._CurExpMargin < _LeastExpMargin)
                {
                    _LeastExpMarginSet = true;
                    _LeastExpMargin = this._CurExpMargin;
                    _TradeTimeLeastExp = _TradeTime;
                }
            }
        }

        public double PeakSpanMargin
        {
            get
            {
                return _PeakSpanMargin;
            }
        }
        /// <summary>
        /// Same peak and least rules again, on the span fields.
        /// </summary>
        public double CurrSpanMargin
        {
            get
            {
                return _CurrSpanMargin;
            }
            set
            {
                if ((this._CurrSpanMargin == value) && _LeastSpanMarginSet)
                {
                    return;
                }

                this._CurrSpanMargin = value;

                if (this._CurrSpanMargin > _PeakSpanMargin)
                {
                    _PeakSpanMargin = this._CurrSpanMargin;
                    _TradeTimePeakSpan = _TradeTime;
                }
                if (!_LeastSpanMarginSet || this._CurrSpanMargin < _LeastSpanMargin)
                {
                    _LeastSpanMarginSet = true;
                    _LeastSpanMargin = this._CurrSpanMargin;
                    _TradeTimeLeastSpan = _TradeTime;
                }
            }
        }
        /// <summary>
        /// Tracks only a peak. An opening 0 returns early, and values at or below 0 never set a
        /// peak or its time.
        /// </summary>
        public double CurrOtherMargin
        {
            get
            {
                return _CurrOtherMargin;
            }
            set
            {
                if ((this._CurrOtherMargin == value))
                {
                    return;
                }

                this._CurrOtherMargin = value;

                if (this._CurrOtherMargin > _PeakOtherMargin)
                {
                    _PeakOtherMargin = this._CurrOtherMargin;
                    _TradeTimePeakOtherMargin = _TradeTime;
                }
            }
        }
        public String TradeTimePeakExp
        {
            get
            {
                return _TradeTimePeakExp;
            }
        }

        public String TradeTimePeakSpan
        {
            get
            {
                return _TradeTimePeakSpan;
            }
        }


        /// <summary>
        /// Reads 0 until a first margin arrives.
        /// </summary>
        public double LeastMargin
        {
            get
            {
                return _LeastMargin;
            }
        }

        public double LeastExpMargin
        {
            get
            {
                return _LeastExpMargin;
            }
        }
        public double LeastSpanMargin
        {
            get
            {
                return _LeastSpanMargin;
            }
        }

        /// <summary>
        /// Null until the first margin is set, or if TradeTime was unset when it was.
        /// </summary>
        public String TradeTimeLeast
        {
            get
            {
                return _TradeTimeLeast;
            }
        }
        public String TradeTimeLeastExp
        {
            get
            {
                return _TradeTimeLeastExp;
            }
        }
        public String TradeTimeLeastSpan
        {
            get
            {
                return _TradeTimeLeastSpan;
            }
        }

        /// <summary>
        /// Set once at creation from the segment info; later trades for the segment do not refresh
        /// it.
        /// </summary>
        public double Deposit
        {
            get
            {
                return _Deposit;
            }
            set
            {
                if ((this._Deposit == value))
                {
                    return;
                }

                this._Deposit = value;
            }
        }
        /// <summary>
        /// Every constructor here sets it to 0.
        /// </summary>
        public double Collatral
        {
            get
            {
                return _Collatral;
            }
            set
            {
                if ((this._Collatral == value))
                {
                    return;
                }

                this._Collatral = value;
            }
        }

        public double PeakOtherMargin
        {
            get
            {
                return _PeakOtherMargin;
            }
        }
        /// <summary>
        /// Null until an other margin above 0 has been recorded.
        /// </summary>
        public String TradeTimePeakOtherMargin
        {
            get
            {
                return _TradeTimePeakOtherMargin;
            }
        }
    }
}
