/*
 * Builds a per-client, per-symbol margin summary for one exchange segment from the shared
 * in-memory margin table, summing each margin component over the entries that match.
 */
using RMS.Global;
using RMS.Logs;
using RMS.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Sql;
using System.Linq;
using System.ServiceModel;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        #region I_WCFService Members
        /// <summary>
        /// If the query throws, the exception is logged and null is returned rather than an empty
        /// list. A segment with no entries yields an empty list.
        /// </summary>
        List<MarginReport> IRmsService.GetExchangemarginDetail(string sExchange)
        {
            List<MarginReport> oResult = null;

            try
            {
                // The segment match is exact and case-sensitive. SpanMargin minus NOV is summed
                // over the whole group before being floored at zero. For example, entries with
                // span 100/NOV 30 and span 20/NOV 150 sum to -60, which is reported as 0.
                oResult = Variables.cMarginTableExchange.Where(ml => ml.Value.Segment == sExchange).GroupBy(ml => new
                {
                    ml.Value.ClientCode,
                    ml.Value.Symbol
                }).Select(g1 => new MarginReport
                {
                    ClientCode =g1.Key.ClientCode,
                    Segment = sExchange,
                    Symbol = g1.Key.Symbol,
                    ExposureMargin = g1.Sum(ml => ml.Value.ExposureMargin),
                    SpanMargin = (g1.Sum(ml => ml.Value.SpanMargin - ml.Value.NOV)) > 0 ? g1.Sum(ml => ml.Value.SpanMargin - ml.Value.NOV) : 0,
                    AddLongMargin = g1.Sum(ml => ml.Value.AddLongMargin),
                    AddShortMargin = g1.Sum(ml => ml.Value.AddShortMargin),
                    SplLongMargin = g1.Sum(ml => ml.Value.SplLongMargin),
                    SplShortMargin = g1.Sum(ml => ml.Value.SplShortMargin)
                }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return oResult;

        }
        #endregion I_WCFService Members
    }
}
