/*
 * Keeps, per segment and client, the latest span and exposure margins together with the highest
 * and lowest values seen so far. The four-argument constructor does the work: it finds or creates
 * the shared entry in Variables.cMarginAnalisys, keyed by segment plus client, and updates that
 * entry. The object being constructed keeps only default values. Stored entries are built through
 * the parameterless constructor.
 */
using RMS.Global;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace RMS.Reports
{
    public class MaxMinMarginIntraday
    {
        public MaxMinMarginIntraday() { }

        public MaxMinMarginIntraday(string Segment, string client, decimal Span, decimal Exp)
        {
            try
            {
                // The shared map is created on first use.
                if (Variables.cMarginAnalisys == null)
                {
                    Variables.cMarginAnalisys = new ConcurrentDictionary<string, MaxMinMarginIntraday>();
                }

                MaxMinMarginIntraday mgn = null;

                // The key concatenates segment and client, e.g. "NSEFO" and "C001" give
                // "NSEFOC001".
                if (Variables.cMarginAnalisys.TryGetValue(Segment + client, out mgn))
                {
                    // Current SpanMargin always takes the latest value; a new high or low also
                    // updates the max or min.
                    mgn.SpanMargin = Span;
                    // Max and min start equal and only move apart, so at most one branch applies.
                    // For example, with max 100 and min 80, a span of 120 raises the max to 120
                    // and leaves the min at 80, while 90 changes neither.
                    if (Span > mgn.MaxSpanMargin)
                    {
                        mgn.MaxSpanMargin = Span;
                    }
                    else if (Span < mgn.MinSpanMargin)
                    {
                        mgn.MinSpanMargin = Span;
                    }
                    else
                    {
                        mgn.SpanMargin = Span;
                    }

                    // Exposure follows the same pattern: the current value is always replaced, and
                    // the max or min moves when it is passed.
                    mgn.ExposureMargin = Exp;
                    if (Exp > mgn.MaxExposureMargin)
                    {
                        mgn.MaxExposureMargin = Exp;
                    }
                    else if (Exp < mgn.MinExposureMargin)
                    {
                        mgn.MinExposureMargin = Exp;
                    }
                    else
                    {
                        mgn.ExposureMargin = Exp;
                    }
                }
                else
                {
                    // A first value sets current, max and min to the same number, so the range
                    // starts with zero width.
                    mgn = new MaxMinMarginIntraday();
                    mgn.MaxSpanMargin = Span;
                    mgn.MinSpanMargin = Span;
                    mgn.SpanMargin = Span;
                    mgn.MaxExposureMargin = Exp;
                    mgn.MinExposureMargin = Exp;
                    mgn.ExposureMargin = Exp;
                    mgn.Clientcd = client;
                    mgn.Segment = Segment;
                    // If another caller added this key first, TryAdd returns false and that entry
                    // is kept, so this first value is not recorded.
                    Variables.cMarginAnalisys.TryAdd(mgn.Segment + mgn.Clientcd, mgn);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the caller still gets an object.
                Logs.LogWriter.Log(ex);
            }
        }

        string _Clientcd;
        string _Segment;
        decimal _MaxSpanMargin = 0;
        decimal _MinSpanMargin = 0;
        decimal _MaxExposureMargin = 0;
        decimal _MinExposureMargin = 0;
        decimal _SpanMargin = 0;
        decimal _ExposureMargin = 0;

        public decimal SpanMargin { get => _SpanMargin; set { if (_SpanMargin == value) { return; } _SpanMargin = value; } }
        public decimal ExposureMargin { get => _ExposureMargin; set { if (_ExposureMargin == value) { return; } _ExposureMargin = value; } }
        public string Clientcd { get => _Clientcd; set { if (_Clientcd == value) { return; } _Clientcd = value; } }
        public string Segment { get => _Segment; set { if (_Segment == value) { return; } _Segment = value; } }
        public decimal MaxSpanMargin { get => _MaxSpanMargin; set { if (_MaxSpanMargin == value) { return; } _MaxSpanMargin = value; } }
        public decimal MinSpanMargin { get => _MinSpanMargin; set { if (_MinSpanMargin == value) { return; } _MinSpanMargin = value; } }
        public decimal MaxExposureMargin { get => _MaxExposureMargin; set { if (_MaxExposureMargin == value) { return; } _MaxExposureMargin = value; } }
        public decimal MinExposureMargin { get => _MinExposureMargin; set { if (_MinExposureMargin == value) { return; } _MinExposureMargin = value; } }
    }
}
