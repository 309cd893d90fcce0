/*
 * Builds a live margin and mark-to-market report by aggregating four shared in-memory tables on
 * Variables: FO net positions, FO margin rows, equity net positions and position limits. The
 * Repparam string picks the shape of the report. "SYMBOL" gives one row per segment and symbol
 * across all clients. "segment~symbol~SYMBOL" filters to one segment and symbol and splits the
 * rows per client, and "segment~symbol~OPTIONTYPE" also splits them per option type and strike. In
 * each mode the FO-side rows are regrouped and summed into one row per key, while the equity rows
 * are appended afterwards as separate rows. Any exception is logged, and whatever had been built
 * by then is returned.
 */
using RMS.Global;
using RMS.Logs;
using RMS.Reports;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel;

namespace WcfRmsService
{
    public partial class RmsService1 : IRmsService1
    {   
            //For live report (RMS)
            List<RmsMarginReport> IRmsService1.GetSymbolWiseMarginMTM(string Repparam)
         {
            // All five lists start empty so the return statement can always union them. cmr takes
            // the FO position aggregate, temp the FO margin aggregate, expMargin the equity
            // aggregate, cashMarginReport the position-limit rows and eqmCombined the merged FO
            // result. A mode that fills none of them, or an exception thrown early, yields an
            // empty list.
            List<RmsMarginReport> cmr = new List<RmsMarginReport>();
            List<RmsMarginReport> temp = new List<RmsMarginReport>();
            List<RmsMarginReport> expMargin = new List<RmsMarginReport>();
            List<RmsMarginReport> eqmCombined = new List<RmsMarginReport>();
            List<RmsMarginReport> cashMarginReport = new List<RmsMarginReport>();




            // Creating an empty dictionary when a table is null lets the queries below run over no
            // rows instead of throwing on a null source. These are static fields on Variables, so
            // the empty instance stays assigned to the shared field after this call.
            if (Variables.cFONETPosition == null)
            {
                Variables.cFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
            }
            if (Variables.cMarginTable == null)
            {
                Variables.cMarginTable = new ConcurrentDictionary<string, FOMargin>();
            }
            if (Variables.cEQNETPosition == null)
            {
                Variables.cEQNETPosition = new ConcurrentDictionary<string, EQNETPosition>();
            }
            // Position limits are read only by the all-clients "SYMBOL" mode, but the field is
            // initialised here on every call.
            if (Variables.cPositionlimit == null)     // for position limit 
            {
            Variables.cPositionlimit = new ConcurrentDictionary<string, PositionLimit>();         
            }

            try
            {
                // This is an exact, case-sensitive match. Any other text, such as "symbol", falls
                // through to the split branch.
                if (Repparam == "SYMBOL")
                {

                    // Produces one row per (Symbol, Segment) across all clients, iterating the
                    // source as key/value pairs, hence ml.Value. MTM is split by option type: rows
                    // whose OptionType is exactly "FX" add to Fomtm, and every other value,
                    // including null, adds to OptMtm, so the two together equal the group's total
                    // MTM. NETQTY sums absolute net quantities, so a long 50 and a short 50 give
                    // 100, not 0.
                    List<RmsMarginReport> cmrPositionTemp = (from ml in Variables.cFONETPosition // FO Data 
                                                             group ml by new { ml.Value.Symbol, ml.Value.Segment } into g
                                                             select new RmsMarginReport
                                                             {
                                                                                    
                                                                 Segment = g.Key.Segment,
                                                                 Symbol = g.Key.Symbol,
                                                                 Fomtm = g.Sum(ml => ml.Value.OptionType == "FX" ? ml.Value.MTM : 0),
                                                                 OptMtm = g.Sum(ml => ml.Value.OptionType != "FX" ? ml.Value.MTM : 0),
                                                                 NETQTY = g.Sum(ml => Math.Abs(ml.Value.NetQty)),
                                                                 tmOi = (int)g.Max(ml => ml.Value.LotSize)
                                                   
                                                             }).ToList();
                    cmr = cmrPositionTemp.ToList();
                    // Produces one margin row per (Symbol, Segment). Span floors each row's
                    // SpanMargin minus NOV at zero before summing, so one row cannot offset
                    // another. For example, rows (SpanMargin 500, NOV 700) and (900, 200) give 0 +
                    // 700 = 700, not 500.
                    List<RmsMarginReport> temp1 = (from mg in Variables.cMarginTable.Values   // FO Data 
                                                   group mg by new { mg.Symbol, mg.Segment } into g
                                                   select new RmsMarginReport
                                                   {
                                                       Segment = g.Key.Segment,
                                                       Symbol = g.Key.Symbol,
                                                       ExpMargin = g.Sum(mg => mg.ExposureMargin),
                                                       Span = g.Sum(mg => (mg.SpanMargin - mg.NOV) > 0 ? (mg.SpanMargin - mg.NOV) : 0),
                                                       TotalMargin = g.Sum(mg => ((mg.SpanMargin - mg.NOV) > 0 ? (mg.SpanMargin - mg.NOV) : 0) + mg.ExposureMargin + mg.AddLongMargin + mg.AddShortMargin + mg.SplLongMargin + mg.SplShortMargin)


                                                   }).ToList();
                    temp = temp1.ToList();
                    // Equity rows are keyed by ISINName and Segment, with ISINName copied into
                    // Symbol. They carry only CashMtm, VarMargin and the absolute NETQTY, and they
                    // stay out of the FO merge below, joining the result only at the return.
                    List<RmsMarginReport> tempeq = (from eq in Variables.cEQNETPosition.Values   // eQ Data
                                                    group eq by new { eq.ISINName, eq.Segment } into g
                                                    select new RmsMarginReport
                                                    {                                                                                                    
                                                        CashMtm = g.Sum(eq => eq.MTM),
                                                        VarMargin = g.Sum(eq => eq.VarMargin),
                                                        Symbol = g.Key.ISINName,
                                                        Segment = g.Key.Segment,
                                                        NETQTY = g.Sum(ml => Math.Abs(ml.NetQty)),

                                                    }).ToList();
                    expMargin = tempeq.ToList();

                    // Each position limit is projected to one row without grouping. Exchange is
                    // copied into Segment, so a limit row lands in the same final group as FO rows
                    // only when its Exchange string equals their Segment string exactly. tmOi is 0
                    // so that the Max in the final grouping keeps the FO lot size.
                    List<RmsMarginReport> tempPositionLimit = (from pl in Variables.cPositionlimit.Values  // Position Limit side 
                                                  select new RmsMarginReport
                                                   {                                                    
                                                    Segment = pl.Exchange,
                                                    Symbol = pl.Symbol,
                                                    tmOi = 0,
                                                    Tmopl = pl.Tmopl,
                                                    Mwpl = pl.Mwpl,
                                                    Tmpl = pl.Tmpl
                                                   }).ToList();
                                                    cashMarginReport = tempPositionLimit.ToList();
                    // Concatenates FO positions, FO margins and position limits for regrouping.
                    // Any duplicate removal done by Union follows RmsMarginReport's equality.
                    List<RmsMarginReport> tt = cmr.Union(temp).Union(cashMarginReport).ToList(); 


                    // Collapses the three sources into one row per (Segment, Symbol). Each source
                    // filled only its own columns, so summing places position MTM, margins and
                    // limits side by side. For example, an FO position row with Fomtm 1000 and a
                    // margin row with TotalMargin 820 for the same key become one row holding both
                    // values.
                    List<RmsMarginReport> t = (from mr in tt
                                               group mr by new { mr.Segment, mr.Symbol } into g1
                                               select new RmsMarginReport
                                               {
                                                   Segment = g1.Key.Segment,
                                                   Symbol = g1.Key.Symbol,
                                                   Fomtm = g1.Sum(mr => mr.Fomtm),
                                                   OptMtm = g1.Sum(mr => mr.OptMtm),
                                                   ExpMargin = g1.Sum(mr => mr.ExpMargin),
                                                   Span = g1.Sum(mr => mr.Span),
                                                   CashMtm = g1.Sum(mr => mr.CashMtm),
                                                   VarMargin = g1.Sum(mr => mr.VarMargin),
                                                   TotalMargin = g1.Sum(mr => mr.TotalMargin),

                                                   NETQTY = g1.Sum(mr => mr.NETQTY),
                                                   Mwpl = g1.Sum(mr => mr.Mwpl),
                                                   tmOi = g1.Max(mr => mr.tmOi),
                                                   Tmpl = g1.Sum(mr => mr.Tmpl),
                                                   Tmopl = g1.Sum(mr => mr.Tmopl)


                                               }).ToList();
                    eqmCombined = t.ToList();
                }
                else
                {
                    // The filtered modes expect "segment~symbol~mode". A string with fewer than
                    // three parts makes split[2] throw IndexOutOfRangeException, which the catch
                    // logs before an empty list is returned. A third part that is neither "SYMBOL"
                    // nor "OPTIONTYPE" matches no branch and also returns an empty list.
                    string[] split = Repparam.Split('~');
                    if (split[2] == "SYMBOL")
                    {

                        // Uses the same FO aggregation as the all-clients mode, but restricted to
                        // segment split[0] and symbol split[1] and split further by Client. This
                        // gives one row per client holding that symbol.
                        List<RmsMarginReport> cmrTemp = (from ml in Variables.cFONETPosition
                                                         where ml.Value.Segment == split[0] && ml.Value.Symbol == split[1]
                                                         group ml by new { ml.Value.Symbol, ml.Value.Segment, ml.Value.Client } into g
                                                         select new RmsMarginReport
                                                         {
                                                             Client = g.Key.Client,
                                                             Segment = g.Key.Segment,
                                                             Symbol = g.Key.Symbol,

                                                             Fomtm = g.Sum(ml => ml.Value.OptionType == "FX" ? ml.Value.MTM : 0),
                                                             OptMtm = g.Sum(ml => ml.Value.OptionType != "FX" ? ml.Value.MTM : 0),
                                                             NETQTY = g.Sum(ml => Math.Abs(ml.Value.NetQty)),

                                                             tmOi = (int)g.Max(ml => ml.Value.LotSize)
                                                         }).ToList();

                        cmr = cmrTemp.ToList();
                        // Margin rows are grouped on ClientCode, and that value is stored in
                        // Client. The final grouping therefore pairs a client's position row with
                        // its margin row only when the two codes are equal strings.
                        List<RmsMarginReport> temp1 = (from mg in Variables.cMarginTable.Values
                                                       where mg.Segment == split[0] && mg.Symbol == split[1]
                                                       group mg by new { mg.Symbol, mg.Segment, mg.ClientCode } into g
                                                       select new RmsMarginReport
                                                       {
                                                           Client = g.Key.ClientCode,
                                                           Segment = g.Key.Segment,
                                                           Symbol = g.Key.Symbol,
                                                           ExpMargin = g.Sum(mg => mg.ExposureMargin),
                                                           Span = g.Sum(mg => (mg.SpanMargin - mg.NOV) > 0 ? (mg.SpanMargin - mg.NOV) : 0),
                                                           TotalMargin = g.Sum(mg => ((mg.SpanMargin - mg.NOV) > 0 ? (mg.SpanMargin - mg.NOV) : 0) + mg.ExposureMargin + mg.AddLongMargin + mg.AddShortMargin + mg.SplLongMargin + mg.SplShortMargin)


                                                       }).ToList();
                        temp = temp1.ToList();


                        // Equity rows are filtered on ISINName equalling the requested symbol and
                        // grouped per client. Here too they join the result only at the return.
                        List<RmsMarginReport> tempeq = (from eq in Variables.cEQNETPosition.Values
                                                        where eq.Segment == split[0] && eq.ISINName == split[1]
                                                        group eq by new { eq.ISINName, eq.Segment, eq.Client } into g
                                                        select new RmsMarginReport
                                                        {
                                                            Client = g.Key.Client,
                                                            CashMtm = g.Sum(eq => eq.MTM),
                                                            VarMargin = g.Sum(eq => eq.VarMargin),
                                                            Symbol = g.Key.ISINName,
                                                            Segment = g.Key.Segment,
                                                            NETQTY = g.Sum(ml => Math.Abs(ml.NetQty)),

                                                        }).ToList();
                        expMargin = tempeq.ToList();
                        // Position limits are not included in the per-client modes, so Mwpl, Tmpl
                        // and Tmopl stay unset in these rows.
                        List<RmsMarginReport> tt = cmr.Union(temp).ToList();

                        // Produces one row per (Segment, Symbol, Client). Each client's FO
                        // position and margin figures are summed together, as in the all-clients
                        // merge.
                        List<RmsMarginReport> t = (from mr in tt
                                                   group mr by new { mr.Segment, mr.Symbol, mr.Client } into g1
                                                   select new RmsMarginReport
                                                   {
                                                       Client = g1.Key.Client,
                                                       Segment = g1.Key.Segment,
                                                       Symbol = g1.Key.Symbol,
                                                       Fomtm = g1.Sum(mr => mr.Fomtm),
                                                       OptMtm = g1.Sum(mr => mr.OptMtm),
                                                       ExpMargin = g1.Sum(mr => mr.ExpMargin),
                                                       Span = g1.Sum(mr => mr.Span),
                                                       CashMtm = g1.Sum(mr => mr.CashMtm),
                                                       VarMargin = g1.Sum(mr => mr.VarMargin),
                                                       TotalMargin = g1.Sum(mr => mr.TotalMargin),
                                                       NETQTY = g1.Sum(mr => mr.NETQTY),
                                                       tmOi = g1.Max(mr => mr.tmOi)
                                                   }).ToList();

                        eqmCombined = t.ToList();

                    }
                    else if (split[2] == "OPTIONTYPE")
                    {

                        // This is a finer FO aggregation: the key adds OptionType and StrikePrice,
                        // so each client gets one row per option series of the symbol.
                        List<RmsMarginReport> cmrTemp = (from ml in Variables.cFONETPosition
                                                         where ml.Value.Segment == split[0] && ml.Value.Symbol == split[1]
                                                         group ml by new { ml.Value.Symbol, ml.Value.Segment, ml.Value.Client, ml.Value.OptionType, ml.Value.StrikePrice }

                                                         into g
                                                         select new RmsMarginReport
                                                         {

                                                             Client = g.Key.Client,
                                                             Segment = g.Key.Segment,
                                                             Symbol = g.Key.Symbol + '-' + g.Key.OptionType + '-' + g.Key.StrikePrice,


                                                             Fomtm = g.Sum(ml => ml.Value.OptionType == "FX" ? ml.Value.MTM : 0),
                                                             OptMtm = g.Sum(ml => ml.Value.OptionType != "FX" ? ml.Value.MTM : 0),
                                                             NETQTY = g.Sum(ml => Math.Abs(ml.Value.NetQty)),

                                                             tmOi = (int)g.Max(ml => ml.Value.LotSize)
                                                         }).ToList();


                        // These equity rows keep the plain ISINName as Symbol, so they never share
                        // a key with the composite series symbols built above.
                        List<RmsMarginReport> tempeq = (from eq in Variables.cEQNETPosition.Values
                                                        where eq.Segment == split[0] && eq.ISINName == split[1]
                                                        group eq by new { eq.ISINName, eq.Segment, eq.Client } into g
                                                        select new RmsMarginReport
                                                        {
                                                            Client = g.Key.Client,
                                                            CashMtm = g.Sum(eq => eq.MTM),
                                                            VarMargin = g.Sum(eq => eq.VarMargin),
                                                            Symbol = g.Key.ISINName,
                                                            Segment = g.Key.Segment,
                                                            NETQTY = g.Sum(ml => Math.Abs(ml.NetQty)),

                                                        }).ToList();
                        expMargin = tempeq.ToList();
                        // temp is not refilled in this mode and still holds the empty list from
                        // the start of the method. Only the option-level position rows therefore
                        // reach the grouping, and its margin columns hold only what those rows
                        // carry.
                        List<RmsMarginReport> tt = cmrTemp.Union(temp).ToList();

                        // Regrouping on (Segment, Symbol, Client) leaves one row per option series
                        // and client, since the composite Symbol already separates the series.
                        List<RmsMarginReport> t = (from mr in tt
                                                   group mr by new { mr.Segment, mr.Symbol, mr.Client } into g1
                                                   select new RmsMarginReport
                                                   {
                                                       Client = g1.Key.Client,
                                                       Segment = g1.Key.Segment,
                                                       Symbol = g1.Key.Symbol,
                                                       Fomtm = g1.Sum(mr => mr.Fomtm),
                                                       OptMtm = g1.Sum(mr => mr.OptMtm),
                                                       ExpMargin = g1.Sum(mr => mr.ExpMargin),
                                                       Span = g1.Sum(mr => mr.Span),
                                                       CashMtm = g1.Sum(mr => mr.CashMtm),
                                                       VarMargin = g1.Sum(mr => mr.VarMargin),
                                                       TotalMargin = g1.Sum(mr => mr.TotalMargin),
                                                       NETQTY = g1.Sum(mr => mr.NETQTY),
                                                       tmOi = g1.Max(mr => mr.tmOi)
                                                   }).ToList();

                        eqmCombined = t.ToList();

                    }

                }

            }
            catch (Exception ex)
            {
                // Any failure, including a malformed Repparam, is logged with this instance and
                // not rethrown. The caller then receives whatever lists had been filled before the
                // failure, which may be only the equity rows or nothing.
                LogWriter.WriteLog(this, ex);
            }

            // The result is the merged FO rows followed by the equity rows. Because the equity
            // rows were never grouped with the FO rows, a segment and symbol present in both
            // appears as two rows rather than one combined row.
            return eqmCombined.Union(expMargin).ToList();
        }
    }

}
