/*
 * Recalculates one client's margin for a segment after a trade event. It runs exposure and span
 * margin, then delivery margin and intra-scan benefit where the segment calls for them. It then
 * aggregates the shared margin table chosen by the event's position type. Any exception is logged
 * and swallowed, so callers never see a failure.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using RMS.Global;
using RMS.Masters;

namespace RMS.Reports
{
    public partial class FOMargin
    {
        public void RefreshMargin(TradeAddEventArgs e)
        {
            try { 
            // Nothing is recalculated while beginning-of-day processing is running.
            if(RMS.Global.Variables.BODInprogress) return;
             _sSegment = e.Segment;
            // If the segment has no entry, TryGetValue leaves _cSegInfo at its default value.
            if (Global.Variables.cSegmentInfo != null) Global.Variables.cSegmentInfo.TryGetValue(Segment, out _cSegInfo);
            // The flag is reset before the margin calculations run.
            this.bIsOptionBuyOnly = true;
            CalcExposureMargin(e);
            CalcSpanMargin(e);
            // Delivery margin applies only to NSEFO net positions with settle type "P". The rate
            // table must also hold a key for the business date, formatted dd-MMM-yyyy.
            if (Segment == "NSEFO" && Variables.dlmarginrate.ContainsKey(Variables.BusinessDate.ToString("dd-MMM-yyyy")) && _netpos.Settype == "P")
            {
                CalcFoDeliveryMargin(e);
            }
            // This only ever sets the alert flag. Nothing here clears it, so the flag stays on
            // once any recalculation has set it.
            if (Global.Variables.cSegmentInfo.ContainsKey(Segment) && Variables.cSegmentInfo[Segment].AlertReq == "Y" && (_client.EmailID != " " || _client.Mobile != " ") && _client.SMSREQ == "Y" && !_client.alert) _client.alert = true;


            // The intra-scan benefit is applied only after span margin has been calculated.
            if (Segment == "MCX" || Segment == "BSECOM" || Segment == "NSECOM") IntraScanBenifit(e);
            if (Segment == "DGCX") IntraScanBenifitDgcx(e);
            // The recalculation flag is cleared once the segment-specific steps have finished.
            recalc = false;

            if (e.PositionType == "EXPEAK")
            {
                // Groups every client in the segment. Span is floored at zero after NOV is netted,
                // so span 100 with NOV 130 gives 0.
                var pdata = Variables.cPeakExchangeMarginTable.AsParallel().Where(x => x.Value.Segment == e.Segment).GroupBy(pm => pm.Value.ClientCode)
                    .Select(ps => new
                    {
                        Code = ps.Key,
                        SpanMargin = ps.Sum(m => m.Value.SpanMargin) - ps.Sum(m => m.Value.NOV) > 0 ? (ps.Sum(m => m.Value.SpanMargin) - ps.Sum(m => m.Value.NOV)) : 0,
                        Exposure = ps.Sum(m => m.Value.ExposureMargin),
                        OtherMargin = ps.Sum(m => m.Value.AddLongMargin + m.Value.AddShortMargin + m.Value.SplLongMargin + m.Value.SplShortMargin + m.Value.TenderMargin + m.Value.DeliveryMargin)
                    }).ToArray();
               
                // Segment totals across all clients. Exposure is passed before span here, which is
                // the reverse of the client variant below.
                PeakMarginSegment pms = new PeakMarginSegment(e.Segment, e.TradeTime,
                 (double)pdata.Sum(x => x.SpanMargin + x.Exposure), (double)pdata.Sum(x => x.Exposure), (double)pdata.Sum(x => x.SpanMargin), (double)pdata.Sum(x => x.OtherMargin));

            }
            if (e.PositionType == "PEAK")
            {
                // Filtered to this client, so the query yields at most one group.
                var pdata = Variables.cPeakMarginTable.AsParallel().Where(x => x.Value.Segment == e.Segment && x.Value.ClientCode == ClientCode).GroupBy(pm => pm.Value.ClientCode)
                    .Select(ps => new
                    {
                        Code = ps.Key,
                        SpanMargin = ps.Sum(m => m.Value.SpanMargin) - ps.Sum(m => m.Value.NOV) > 0 ? (ps.Sum(m => m.Value.SpanMargin) - ps.Sum(m => m.Value.NOV)) : 0,
                        Exposure = ps.Sum(m => m.Value.ExposureMargin),
                        OtherMargin = ps.Sum(m => m.Value.AddLongMargin + m.Value.AddShortMargin + m.Value.SplLongMargin + m.Value.SplShortMargin + m.Value.TenderMargin + m.Value.DeliveryMargin)
                    }).ToArray();

                PeakMarginClient pms = new PeakMarginClient(ClientCode, Segment, e.TradeTime,
                 (double)pdata.Sum(x => x.SpanMargin + x.Exposure), (double)pdata.Sum(x => x.SpanMargin), (double)pdata.Sum(x => x.Exposure), (double)pdata.Sum(x => x.OtherMargin));

            }

            if (e.PositionType == "NORMAL")
            {
                // NOV is netted row by row before summing. Rows (50, 20) and (10, 60) give 30 − 50
                // = −20, which is floored to 0.
                var data = Variables.cMarginTable.AsParallel().Where(x => x.Value.Segment == Segment && x.Value.ClientCode == ClientCode).GroupBy(pm => pm.Value.ClientCode)
                    .Select(ps => new
                                    {
                                        Code = ps.Key,
                                        SpanMargin = ps.Sum(m => m.Value.SpanMargin - m.Value.NOV) > decimal.Zero ? (ps.Sum(m => m.Value.SpanMargin - m.Value.NOV)) : decimal.Zero,
                                        Exposure = ps.Sum(m => m.Value.ExposureMargin)
                                    }).ToArray();

                // Records the client's combined span and exposure for the segment.
                Global.Functions.addmaxmargin(ClientCode, Segment, data.Sum(x => x.SpanMargin + x.Exposure));

                if (Global.Variables.cSegmentInfo[Segment].AlertReq == "Y" && (_client.EmailID != " " || _client.Mobile != " ") && _client.SMSREQ == "Y" && !_client.alert) _client.alert = true;
               
            }
        }
        catch (Exception ex) { Logs.LogWriter.WriteLog(this, ex); }
        }
    }
}
