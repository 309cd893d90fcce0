/*
 * Recalculates one client's margins for a trade event and then records aggregated totals.
 * processevent does nothing while BOD is in progress. Otherwise it runs the exposure, span and,
 * when the conditions hold, delivery margin calculations in parallel, then applies a scan benefit
 * for commodity or DGCX segments. Depending on PositionType, it sums span net of NOV (floored at
 * zero), exposure and other margins from the peak, exchange-peak or normal margin table, and
 * passes the totals on. Exceptions are logged, not rethrown.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using RMS.Masters;
using RMS.Global;
using RMS.Logs;

namespace RMS.Reports
{
    public partial class FOMargin
    {
        public void processevent(TradeAddEventArgs e)
        {
            try
            {
                if (Variables.BODInprogress) return;
                // If the segment is missing, TryGetValue sets _cSegInfo to its default.
                if (Variables.cSegmentInfo != null)
                    Variables.cSegmentInfo.TryGetValue(e.Segment, out _cSegInfo);


                #region Margin Calculation
                // Reset before each run so the value from the previous event does not carry over
                // into these calculations.
                bIsOptionBuyOnly = true;

                // Parallel.Invoke returns only after all three actions finish, so the steps below
                // see their results.
                Parallel.Invoke(() => CalcExposureMargin(e), () => CalcSpanMargin(e),
                    () =>
                    {
                        // The business date is formatted as dd-MMM-yyyy to match the keys of
                        // dlmarginrate.
                        if (Segment == "NSEFO" && Variables.dlmarginrate.ContainsKey(Variables.BusinessDate.ToString("dd-MMM-yyyy")) && _netpos.Settype == "P")
                        {
                            CalcFoDeliveryMargin(e);
                        }
                    });

                // The field Segment is tested for MCX, while the event's segment is tested for
                // BSECOM and NSECOM.
                if (Segment == "MCX" || (e.Segment == "BSECOM" || e.Segment == "NSECOM"))
                    IntraScanBenifit(e);
                if (Segment == "DGCX")
                    IntraScanBenifitDgcx(e);
                #endregion

                recalc = false;

                if (e.PositionType == "EXPEAK")
                {
                    // Groups every client in the segment. The floor applies to each client's
                    // summed span: span 100 with NOV 30 gives 70, but with NOV 120 it gives 0, not
                    // -20.
                    var totcalcmargin = Variables.cPeakExchangeMarginTable
                           .Where(x => x.Value.Segment == e.Segment)
                           .GroupBy(pm => pm.Value.ClientCode).Select(ps => new
                           {
                               ps.Key,
                               SpanMargin = ps.Sum(m => m.Value.SpanMargin - m.Value.NOV) > 0 ? ps.Sum(m => m.Value.SpanMargin - m.Value.NOV) : 0,
                               Exposure = ps.Sum(m => m.Value.ExposureMargin),
                               OtherMargin = ps.Sum(m => (m.Value.AddLongMargin + m.Value.AddShortMargin + m.Value.SplLongMargin + m.Value.SplShortMargin + m.Value.TenderMargin + m.Value.DeliveryMargin))
                           })
                           .ToArray();

                    // The arguments are passed in the order total, exposure, span, other.
                    new PeakMarginSegment(e.Segment, e.TradeTime, (double)totcalcmargin.Sum(x => x.SpanMargin + x.Exposure), (double)totcalcmargin.Sum(x => x.Exposure), (double)totcalcmargin.Sum(x => x.SpanMargin), (double)totcalcmargin.Sum(x => x.OtherMargin));
                }

                if (e.PositionType == "PEAK")
                {
                    // Filtered to this client, so there is at most one group.
                    var totcalcmargin = Variables.cPeakMarginTable
                        .Where(x => x.Value.Segment == e.Segment && x.Value.ClientCode == ClientCode)
                        .GroupBy(pm => pm.Value.ClientCode).Select(ps => new
                        {
                            ps.Key,
                            SpanMargin = ps.Sum(m => m.Value.SpanMargin - m.Value.NOV) > 0 ? ps.Sum(m => m.Value.SpanMargin - m.Value.NOV) : 0,
                            Exposure = ps.Sum(m => m.Value.ExposureMargin),
                            OtherMargin = ps.Sum(m => (m.Value.AddLongMargin + m.Value.AddShortMargin + m.Value.SplLongMargin + m.Value.SplShortMargin + m.Value.TenderMargin + m.Value.DeliveryMargin))
                        })
                        .ToArray();

                    // The arguments are passed in the order total, span, exposure, other.
                    new PeakMarginClient(ClientCode, Segment, e.TradeTime, (double)totcalcmargin.Sum(x => x.SpanMargin + x.Exposure), (double)totcalcmargin.Sum(x => x.SpanMargin), (double)totcalcmargin.Sum(x => x.Exposure), (double)totcalcmargin.Sum(x => x.OtherMargin));
                }


                if (e.PositionType == "NORMAL")
                {
                    var totcalcmargin = Variables.cMarginTable
                   .Where(x => x.Value.Segment == e.Segment && x.Value.ClientCode == ClientCode)
                   .GroupBy(pm => pm.Value.ClientCode).Select(ps => new
                   {
                       ps.Key,
                       SpanMargin = ps.Sum(m => m.Value.SpanMargin - m.Value.NOV) > 0 ? ps.Sum(m => m.Value.SpanMargin - m.Value.NOV) : 0,
                       Exposure = ps.Sum(m => m.Value.ExposureMargin)
                   }).ToArray();

                    // Records this client's span plus exposure as the amount for this client and
                    // segment.
                    Functions.addmaxmargin(ClientCode, e.Segment, totcalcmargin.Sum(x => x.SpanMargin + x.Exposure));

                    // Exchange-level totals across all clients, recorded under the segment name in
                    // both key positions.
                    var totcalcmarginexchange = Variables.cMarginTableExchange
                  .Where(x => x.Value.Segment == e.Segment)
                  .GroupBy(pm => pm.Value.ClientCode).Select(ps => new
                  {
                      ps.Key,
                      SpanMargin = ps.Sum(m => m.Value.SpanMargin - m.Value.NOV) > 0 ? ps.Sum(m => m.Value.SpanMargin - m.Value.NOV) : 0,
                      Exposure = ps.Sum(m => m.Value.ExposureMargin)
                  }).ToArray();
                    Functions.addmaxmargin(e.Segment, e.Segment, totcalcmarginexchange.Sum(x => x.SpanMargin + x.Exposure));

                    // The indexer throws if the segment is absent; the catch below logs that.
                    if (Variables.cSegmentInfo[e.Segment].AlertReq == "Y")
                    {
                        if (_client.EmailID != " " || _client.Mobile != " ")
                        {
                            if (_client.SMSREQ == "Y" && !_client.alert)
                            {
                                // Set once: the flag is only raised while it is still false.
                                _client.alert = true;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Failures are logged, and the event is dropped.
                LogWriter.WriteLog(this, exc);
            }
        }
    }
}
