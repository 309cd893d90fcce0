/*
 * Keeps one running record per segment and client of the margin figures reported for each trade.
 * For each figure it remembers the highest and lowest value and the trade time at which each was
 * reached. Every constructor looks up a shared dictionary in Global.Variables under the key
 * segment plus client, so segment "FO" and client "C1" give "FOC1". If a record exists, the
 * constructor pushes the new time and margins into it. Otherwise it fills itself, copies deposit
 * and collateral from the client master and adds itself.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace RMS.Masters
{
     
    public class PeakMarginClient
    {
        /// <summary>
        /// Takes only the total margin. When Debuginfo is "Y", each call also appends a Marginlist
        /// entry to the shared debug list, which is created on first use.
        /// </summary>
        public PeakMarginClient(String client, String Seg, String trTime, double margin)
        {
            if (Global.Variables.Debuginfo == "Y")
            {
                if (Global.Variables.cMarginlist == null) Global.Variables.cMarginlist = new List<Marginlist>();
                Global.Variables.cMarginlist.Add(new Marginlist(client, Seg, trTime, margin));
            }
            // The shared dictionary is created on first use, before the try, so the lookup below
            // has one to read.
            PeakMarginClient p;
            if (Global.Variables.cPeakMarginClient == null)
                Global.Variables.cPeakMarginClient = new ConcurrentDictionary<string, PeakMarginClient>();
            try
            {
                // When an entry exists, the new values go into that stored instance. The object
                // being constructed keeps its default fields and is not stored anywhere.
                if (Global.Variables.cPeakMarginClient.TryGetValue(Seg + client, out p))
                {
                    // TradeTime is set before CurrentMargin, so any peak or least time recorded
                    // here is this trade's time.
                    p.TradeTime = trTime;
                    p.CurrentMargin = margin;
                }
                else
                {
                    // A new record starts from this trade. Its first margin becomes the least, and
                    // also the peak if it is above zero, each stamped with trTime.
                    this.TradeTime = trTime;
                    this.CurrentMargin = margin;
                    this.Client = client;
                    this.Segment = Seg;

                    // Deposit and collateral are read once, when the record is created; later
                    // trades for the same key do not refresh them. A client missing from the
                    // master gets zero for both. The two SegmentDepositCol calls differ only in
                    // the code string passed.
                    if (Global.Variables.cClientMaster.ContainsKey(Client))
                    {
                        _Deposit = Global.Variables.cClientMaster[Client].SegmentDepositCol(Segment, "D");
                        _Collatral = Global.Variables.cClientMaster[Client].SegmentDepositCol(Segment, "C");
                    }
                    else
                    {
                        _Deposit = 0;
                        _Collatral = 0;
                    }
                    // The key joins the Seg argument with the Client property, which was just set
                    // to client, so it matches the key used by the lookup above.
                    Global.Variables.cPeakMarginClient.TryAdd(Seg + Client, this);
                }
            }
            catch (System.Exception ex)
            {
                RMS.Logs.LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Adds exposure and span margins to the total; the argument order is span before Exp. The
        /// debug record keeps only the total, because it uses the four-argument Marginlist
        /// constructor.
        /// </summary>
        public PeakMarginClient(String client, String Seg, String trTime, double margin, double span, double Exp)
        {
            if (Global.Variables.Debuginfo == "Y")
            {
                if (Global.Variables.cMarginlist == null) Global.Variables.cMarginlist = new List<Marginlist>();
                Global.Variables.cMarginlist.Add(new Marginlist(client, Seg, trTime, margin));
            }
            PeakMarginClient p;
            if (Global.Variables.cPeakMarginClient == null)
                Global.Variables.cPeakMarginClient = new ConcurrentDictionary<string, PeakMarginClient>();
            try
            {
                // Total, exposure and span are each tracked by their own setter, so each keeps its
                // own peak, least and times.
                if (Global.Variables.cPeakMarginClient.TryGetValue(Seg + client, out p))
                {
                    p.TradeTime = trTime;
                    p.CurrentMargin = margin;
                    p.CurExpMargin = Exp;
                    p.CurrSpanMargin = span;
                }
                else
                {
                    TradeTime = trTime;
                    CurrentMargin = margin;
                    CurExpMargin = Exp;
                    CurrSpanMargin = span;
                    Client = client;
                    Segment = Seg;
                    // Same creation path as the first constructor, but it writes through the
                    // Deposit and Collatral properties. For a new object the result is the same as
                    // writing the fields.
                    if (Global.Variables.cClientMaster.ContainsKey(Client))
                    {
                        Deposit = Global.Variables.cClientMaster[Client].SegmentDepositCol(Seg, "D");
                        Collatral = Global.Variables.cClientMaster[Client].SegmentDepositCol(Seg, "C");
                    }
                    else
                    {
                        Deposit = 0;
                        Collatral = 0;
                    }
                    Global.Variables.cPeakMarginClient.TryAdd(Seg + Client, this);
                }
            }
            catch (System.Exception ex)
            {
                RMS.Logs.LogWriter.Log(ex);
            }

        }
        /// <summary>
        /// Adds an other margin, which tracks only a peak, not a least. The debug record here keeps
        /// span and exposure as well, but not the other margin.
        /// </summary>
        public PeakMarginClient(String client, String Seg, String trTime, double margin, double span, double Exp, double other)
        {
            if (Global.Variables.Debuginfo == "Y")
            {
                if (Global.Variables.cMarginlist == null) Global.Variables.cMarginlist = new List<Marginlist>();
                Global.Variables.cMarginlist.Add(new Marginlist(client, Seg, trTime, margin, span, Exp));
            }


            PeakMarginClient p;

            if (Global.Variables.cPeakMarginClient == null)
                Global.Variables.cPeakMarginClient = new ConcurrentDictionary<string, PeakMarginClient>();
            try
            {
                if (Global.Variables.cPeakMarginClient.TryGetValue(Seg + client, out p))
                {
                    p.TradeTime = trTime;
                    p.CurrentMargin = margin;
                    p.CurExpMargin = Exp;
                    p.CurrSpanMargin = span;
                    // Set last, after TradeTime has been updated, so a new peak of the other
                    // margin is stamped with this trade's time.
                    p.CurrOtherMargin = other;

                }
                else
                {
                    TradeTime = trTime;
                    CurrentMargin = margin;
                    CurExpMargin = Exp;
                    CurrSpanMargin = span;
                    Client = client;
                    Segment = Seg;
                    CurrOtherMargin = other;
                    if (Global.Variables.cClientMaster.ContainsKey(Client))
                    {
                        Deposit = Global.Variables.cClientMaster[Client].SegmentDepositCol(Seg, "D");
                        Collatral = Global.Variables.cClientMaster[Client].SegmentDepositCol(Seg, "C");
                    }
                    else
                    {
                        Deposit = 0;
                        Collatral = 0;
                    }

                    Global.Variables.cPeakMarginClient.TryAdd(Seg + Client, this);
                }
            }
            catch (System.Exception ex)
            {
                RMS.Logs.LogWriter.Log(ex);
            }

        }

        private String _Client;
        private String _Segment;
        private String _TradeTime;
        /// <summary>
        /// This and the other time fields copy TradeTime at the moment a peak or least changes.
        /// They stay null until that happens.
        /// </summary>
        private String _TradeTimePeak;
        /// <summary>
        /// Peaks start at zero, so only a value above zero ever sets one. Margins that stay at or
        /// below zero leave the peak at 0 and its time null.
        /// </summary>
        private double _PeakMargin;
        private double _CurrentMargin;

        private double _PeakExpMargin;
        private double _CurExpMargin;

        private double _PeakSpanMargin;
        private double _CurrSpanMargin;

        /// <summary>
        /// Each least value is paired with a flag. That way the first value received, even 0, is
        /// taken as the least instead of being compared with the default 0.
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
        private String _TradeTimePeakExp;
        private String _TradeTimePeakSpan;
        private String _TradeTimePeakOtherMargin;
        public String Client
        {
            get
            {
                return _Client;
            }
            set
            {
                if ((this._Client == value))
                {
                    return;
                }

                this._Client = value;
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
        /// Only stored here; the margin setters read it to stamp peak and least times, so it has to
        /// hold the current trade's time when they run.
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
        /// <summary>
        /// Highest CurrentMargin seen so far; 0 until a positive value arrives.
        /// </summary>
        public double PeakMargin
        {
            get
            {
                    return _PeakMargin;
            }
        }
        public double CurrentMargin
        {
            get
            {
                    return _CurrentMargin;
            }
            // Once the first value is kept, an unchanged value returns early and does not refresh
            // any of the recorded times.
            set
            {
                if ((this._CurrentMargin == value) && _LeastMarginSet)
                {
                    return;
                }

                this._CurrentMargin = value;

                // The comparison is strictly greater, so reaching the peak again keeps the earlier
                // time. Values 4, 7, 5, 7 give peak 7 at the second trade's time.
                if (this._CurrentMargin > _PeakMargin)
                {
                    _PeakMargin = this._CurrentMargin;
                    _TradeTimePeak = _TradeTime;
                }
                // The first value, 0 included, sets the least; after it only a lower value
                // replaces it. Sequence 0, 5, 3 gives least 0, and sequence 5, 0, 3 also least 0.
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
        /// The other time properties have no such fallback and can return null.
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
        /// Uses the same rules as CurrentMargin on its own fields. After the first value, an
        /// unchanged value returns early; only values above zero can set the peak; and the first
        /// value, 0 included, sets the least.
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

                // Example: exposure values 3, 8, 2 give a peak of 8 at the second trade's time and
                // a least of 2 at the third's.
                if (this._CurExpMargin > _PeakExpMargin)
                {
                    _PeakExpMargin = this._CurExpMargin;
                    _TradeTimePeakExp = _TradeTime;
                }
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
        /// Follows the same peak and least rules as CurExpMargin, on the span fields.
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
        /// Tracks a peak only. Its early return has no first-value flag, so an opening 0 is
        /// skipped, and any value at or below 0 leaves the peak time null.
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
        /// <summary>
        /// Null until an exposure value above zero has been recorded.
        /// </summary>
        public String TradeTimePeakExp
        {
            get
            {
                return _TradeTimePeakExp;
            }
        }

        /// <summary>
        /// Null until a span value above zero has been recorded.
        /// </summary>
        public String TradeTimePeakSpan
        {
            get
            {
                return _TradeTimePeakSpan;
            }
        }
        


        /// <summary>
        /// Reads 0 until the first margin arrives.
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
        /// Null until the first margin is set, and also null if TradeTime was unset at that moment.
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
        /// Deposit and Collatral are set when the record is created and are not refreshed by later
        /// trades for the same key. The equality guards in their setters only skip a redundant
        /// write.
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
        public String TradeTimePeakOtherMargin
        {
            get
            {
                return _TradeTimePeakOtherMargin;
            }
        }

    }
}
