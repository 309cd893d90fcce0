/*
 * Builds a per-client, per-symbol margin report for one exchange segment from shared tables held
 * on Variables, limited by the caller's role. GetMarginEx picks a filter on the current margin
 * table from userinfo. For each margin row that passes, it gathers the matching brought-forward
 * margin rows and position rows by client, segment and symbol, and totals them into one
 * MarginReport. Rows whose current plus brought-forward exposure and span margin is not above zero
 * are dropped. An unrecognised role returns null, and any exception is logged and also returns
 * null.
 */
namespace WcfRmsService { using RMS.Logs;using RMS.Reports;using RMS.Global;using System;using System.Collections.Generic;using System.Linq;using System.ServiceModel;using System.Text;using System.Threading.Tasks;
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Reachable only through IRmsService because it is an explicit interface implementation.
        /// sExchange must equal each row's Segment exactly, including case. In every case except
        /// CUSTOM, UserName is compared with a column of the margin row, ignoring case. In CUSTOM
        /// it is a key into CUserinfo.
        /// </summary>
        List<MarginReport> IRmsService.GetMarginEx(string sExchange, string userinfo, string UserName)
        {
            // Stays null unless a recognised case completes its query, so the return hands back
            // null for an unknown role or a failure.
            List<MarginReport> LT = null;
            try
            {
                // userinfo is matched exactly, so "admin" in lower case falls to default and
                // returns null.
                switch (userinfo)
                {
                    // CUSTOM scopes by a client list held for this user rather than by a column of
                    // the margin row. It is the only case that does not join cClientMaster.
                    case "CUSTOM":
                        // The join to clintinfo is an inner join on the trimmed list entry. Only
                        // margin rows whose ClientCode equals a listed code after trimming
                        // survive. The margin-side code is not trimmed, so " A1" in the margin
                        // table would not match "A1". A code listed twice yields each matching row
                        // twice. The CUserinfo lookup runs inside the try, so a failure there is
                        // logged and ends in null.
                        LT = (from ml in Variables.cMarginTable.Where(m => m.Value.Segment == sExchange)
                              join uc in Variables.CUserinfo[UserName].clintinfo on ml.Value.ClientCode equals uc.Trim()
                              join ml1 in Variables.cBFMarginTable.Where(b => b.Value.Segment == sExchange)
                              on
                              new { ml.Value.ClientCode, ml.Value.Segment, ml.Value.Symbol }
                              equals
                              new { ml1.Value.ClientCode, ml1.Value.Segment, ml1.Value.Symbol } into g1
                              join ml2 in Variables.cFONETPosition
                              on
                              new { ml.Value.ClientCode, ml.Value.Segment, ml.Value.Symbol }
                              equals
                              new { ClientCode = ml2.Value.Client, ml2.Value.Segment, ml2.Value.Symbol }
                              into g2
                              where (ml.Value.ExposureMargin + ml.Value.SpanMargin + g1.Sum(ml1 => ml1.Value.ExposureMargin + ml1.Value.SpanMargin)) > 0
                              select new MarginReport
                              {
                                  // Every case fills the same fields. Identity and per-row margins
                                  // are copied from the current margin row. The Prev fields are
                                  // summed from the brought-forward group g1, and MTM and
                                  // FoDeliveryMargin are summed from the position group g2. An
                                  // empty group sums to zero, so a row with no brought-forward or
                                  // position matches still appears with those fields at 0.
                                  Region = ml.Value.Region,
                                  Branch = ml.Value.Branch,
                                  ClientCode = ml.Value.ClientCode,
                                  Segment = ml.Value.Segment,
                                  Symbol = ml.Value.Symbol,
                                  Nov=ml.Value.NOV,
                                  MTM = g2.Sum(ml2 => ml2.Value.MTM),
                                  ExposureMargin = ml.Value.ExposureMargin,
                                  SpanMargin = ml.Value.SpanMargin,
                                  PrevExpMargin = g1.Sum(ml1 => ml1.Value.ExposureMargin),
                                  PrevSpnMargin = g1.Sum(ml1 => ml1.Value.SpanMargin),
                                  AddLongMargin = ml.Value.AddLongMargin,
                                  AddShortMargin = ml.Value.AddShortMargin,
                                  SplLongMargin = ml.Value.SplLongMargin,
                                  DeliveryMargin = ml.Value.DeliveryMargin,
                                  TenderMargin= ml.Value.TenderMargin,
                                  SplShortMargin = ml.Value.SplShortMargin,
                                  IntraMargin = ml.Value.IntraMargin,
                                  FoDeliveryMargin = g2.Sum(ml2 => ml2.Value.DeliveryMargin),
                              }).ToList();
                        // ToList runs the query here, inside the try. A lazily returned query
                        // would be enumerated later, outside the catch.
                        break;
                    // ADMIN adds no scope beyond the segment. Every margin row for sExchange whose
                    // client appears in cClientMaster is considered.
                    case "ADMIN":
                        // The cClientMaster join is inner: a margin row with no master entry is
                        // dropped, and a code present in several master entries repeats the row.
                        // The master row c is used only for this test. The two joins ending in
                        // "into" are group joins, so a margin row is kept whether or not g1 or g2
                        // has matches.
                        LT = (from c in Variables.cClientMaster
                              join ml in Variables.cMarginTable.Where(m => m.Value.Segment == sExchange)
                              on c.Value.ClientCode equals ml.Value.ClientCode
                              join ml1 in Variables.cBFMarginTable.Where(b => b.Value.Segment == sExchange)
                              on
                              new { ml.Value.ClientCode, ml.Value.Segment, ml.Value.Symbol }
                              equals
                              new { ml1.Value.ClientCode, ml1.Value.Segment, ml1.Value.Symbol } into g1
                              join ml2 in Variables.cFONETPosition
                              on
                              new { ml.Value.ClientCode, ml.Value.Segment, ml.Value.Symbol }
                              equals
                              new { ClientCode = ml2.Value.Client, ml2.Value.Segment, ml2.Value.Symbol }
                              into g2
                              where (ml.Value.ExposureMargin + ml.Value.SpanMargin + g1.Sum(ml1 => ml1.Value.ExposureMargin + ml1.Value.SpanMargin)) > 0
                              select new MarginReport
                              {
                                  // The key objects compare by property name and value, which is
                                  // why the position side renames Client to ClientCode. g2 needs
                                  // no segment filter of its own, because its key already requires
                                  // the margin row's Segment, which equals sExchange. In the
                                  // filter above, current exposure 0 and span 0 with
                                  // brought-forward exposure 100 and span 50 give 150, so the row
                                  // is kept. With no brought-forward rows the total is 0 and the
                                  // row is dropped.
                                  Region = ml.Value.Region,
                                  Branch = ml.Value.Branch,
                                  ClientCode = ml.Value.ClientCode,
                                  Segment = ml.Value.Segment,
                                  Symbol = ml.Value.Symbol,
                                  Nov= ml.Value.NOV,
                                  MTM = g2.Sum(ml2 => ml2.Value.MTM),
                                  ExposureMargin = ml.Value.ExposureMargin,
                                  SpanMargin = ml.Value.SpanMargin,
                                  PrevExpMargin = g1.Sum(ml1 => ml1.Value.ExposureMargin),
                                  PrevSpnMargin = g1.Sum(ml1 => ml1.Value.SpanMargin),
                                  AddLongMargin = ml.Value.AddLongMargin,
                                  AddShortMargin = ml.Value.AddShortMargin,
                                  SplLongMargin = ml.Value.SplLongMargin,
                                  SplShortMargin = ml.Value.SplShortMargin,
                                  TenderMargin = ml.Value.TenderMargin,
                                  DeliveryMargin = ml.Value.DeliveryMargin,
                                  IntraMargin = ml.Value.IntraMargin,
                                  FoDeliveryMargin = g2.Sum(ml2 => ml2.Value.DeliveryMargin),
                              }).ToList();
                        // Each case assigns LT and breaks. If its query throws, the assignment
                        // never completes and LT stays null.
                        break;
                    // BRANCH keeps rows whose Branch equals UserName ignoring case, so UserName
                    // "north" matches Branch "NORTH".
                    case "BRANCH":
                        // The Branch test comes first in the predicate, so it runs for rows of
                        // every segment. A row with a null Branch makes ToUpper throw, and the
                        // catch then turns the whole call into null.
                        LT = (from c in Variables.cClientMaster
                              join ml in Variables.cMarginTable.Where(m => m.Value.Branch.ToUpper() == UserName.ToUpper() && m.Value.Segment == sExchange)
                              on c.Value.ClientCode equals ml.Value.ClientCode
                              join ml1 in Variables.cBFMarginTable.Where(b => b.Value.Segment == sExchange)
                              on
                              new { ml.Value.ClientCode, ml.Value.Segment, ml.Value.Symbol }
                              equals
                              new { ml1.Value.ClientCode, ml1.Value.Segment, ml1.Value.Symbol } into g1
                              join ml2 in Variables.cFONETPosition
                              on
                              new { ml.Value.ClientCode, ml.Value.Segment, ml.Value.Symbol }
                              equals
                              new { ClientCode = ml2.Value.Client, ml2.Value.Segment, ml2.Value.Symbol }
                              into g2
                              where (ml.Value.ExposureMargin + ml.Value.SpanMargin + g1.Sum(ml1 => ml1.Value.ExposureMargin + ml1.Value.SpanMargin)) > 0
                              select new MarginReport
                              {
                                  // Region and Branch come from the margin row ml, not from the
                                  // master row c.
                                  Region = ml.Value.Region,
                                  Branch = ml.Value.Branch,
                                  ClientCode = ml.Value.ClientCode,
                                  Segment = ml.Value.Segment,
                                  Symbol = ml.Value.Symbol,
                                  Nov = ml.Value.NOV,
                                  MTM = g2.Sum(ml2 => ml2.Value.MTM),
                                  ExposureMargin = ml.Value.ExposureMargin,
                                  SpanMargin = ml.Value.SpanMargin,
                                  PrevExpMargin = g1.Sum(ml1 => ml1.Value.ExposureMargin),
                                  PrevSpnMargin = g1.Sum(ml1 => ml1.Value.SpanMargin),
                                  AddLongMargin = ml.Value.AddLongMargin,
                                  AddShortMargin = ml.Value.AddShortMargin,
                                  SplLongMargin = ml.Value.SplLongMargin,
                                  SplShortMargin = ml.Value.SplShortMargin,
                                  TenderMargin = ml.Value.TenderMargin,
                                  DeliveryMargin = ml.Value.DeliveryMargin,
                                  IntraMargin = ml.Value.IntraMargin,
                                  FoDeliveryMargin = g2.Sum(ml2 => ml2.Value.DeliveryMargin),
                              }).ToList();
                        break;
                    // CLIENT keeps only rows whose ClientCode equals UserName ignoring case.
                    case "CLIENT":
                        // The master join still compares ClientCode exactly. A margin row matched
                        // here ignoring case must also have a master entry with the identical
                        // code.
                        LT = (from c in Variables.cClientMaster
                              join ml in Variables.cMarginTable.Where(m => m.Value.ClientCode.ToUpper() == UserName.ToUpper() && m.Value.Segment == sExchange)
                              on c.Value.ClientCode equals ml.Value.ClientCode
                              join ml1 in Variables.cBFMarginTable.Where(b => b.Value.Segment == sExchange)
                              on
                              new { ml.Value.ClientCode, ml.Value.Segment, ml.Value.Symbol }
                              equals
                              new { ml1.Value.ClientCode, ml1.Value.Segment, ml1.Value.Symbol } into g1
                              join ml2 in Variables.cFONETPosition
                              on
                              new { ml.Value.ClientCode, ml.Value.Segment, ml.Value.Symbol }
                              equals
                              new { ClientCode = ml2.Value.Client, ml2.Value.Segment, ml2.Value.Symbol }
                              into g2
                              where (ml.Value.ExposureMargin + ml.Value.SpanMargin + g1.Sum(ml1 => ml1.Value.ExposureMargin + ml1.Value.SpanMargin)) > 0
                              select new MarginReport
                              {
                                  // The Prev fields are summed separately from g1. Two
                                  // brought-forward rows with exposure 30 and 20 give
                                  // PrevExpMargin 50.
                                  Region = ml.Value.Region,
                                  Branch = ml.Value.Branch,
                                  ClientCode = ml.Value.ClientCode,
                                  Segment = ml.Value.Segment,
                                  Symbol = ml.Value.Symbol,
                                  Nov = ml.Value.NOV,
                                  MTM = g2.Sum(ml2 => ml2.Value.MTM),
                                  ExposureMargin = ml.Value.ExposureMargin,
                                  SpanMargin = ml.Value.SpanMargin,
                                  PrevExpMargin = g1.Sum(ml1 => ml1.Value.ExposureMargin),
                                  PrevSpnMargin = g1.Sum(ml1 => ml1.Value.SpanMargin),
                                  AddLongMargin = ml.Value.AddLongMargin,
                                  AddShortMargin = ml.Value.AddShortMargin,
                                  SplLongMargin = ml.Value.SplLongMargin,
                                  SplShortMargin = ml.Value.SplShortMargin,
                                  TenderMargin = ml.Value.TenderMargin,
                                  DeliveryMargin = ml.Value.DeliveryMargin,
                                  IntraMargin = ml.Value.IntraMargin,
                                  FoDeliveryMargin = g2.Sum(ml2 => ml2.Value.DeliveryMargin),
                              }).ToList();
                        break;
                    // REGION keeps rows whose Region equals UserName ignoring case.
                    case "REGION":
                        // The brought-forward and position joins and the projection repeat in all
                        // seven cases, and only this margin filter differs among the scoped ones.
                        // A change to the report shape must be made in every case.
                        LT = (from c in Variables.cClientMaster
                              join ml in Variables.cMarginTable.Where(m => m.Value.Region.ToUpper() == UserName.ToUpper() && m.Value.Segment == sExchange)
                              on c.Value.ClientCode equals ml.Value.ClientCode
                              join ml1 in Variables.cBFMarginTable.Where(b => b.Value.Segment == sExchange)
                              on
                              new { ml.Value.ClientCode, ml.Value.Segment, ml.Value.Symbol }
                              equals
                              new { ml1.Value.ClientCode, ml1.Value.Segment, ml1.Value.Symbol } into g1
                              join ml2 in Variables.cFONETPosition
                              on
                              new { ml.Value.ClientCode, ml.Value.Segment, ml.Value.Symbol }
                              equals
                              new { ClientCode = ml2.Value.Client, ml2.Value.Segment, ml2.Value.Symbol }
                              into g2
                              where (ml.Value.ExposureMargin + ml.Value.SpanMargin + g1.Sum(ml1 => ml1.Value.ExposureMargin + ml1.Value.SpanMargin)) > 0
                              select new MarginReport
                              {
                                  // MTM totals g2, so position rows with MTM 500 and -200 give
                                  // 300.
                                  Region = ml.Value.Region,
                                  Branch = ml.Value.Branch,
                                  ClientCode = ml.Value.ClientCode,
                                  Segment = ml.Value.Segment,
                                  Symbol = ml.Value.Symbol,
                                  Nov = ml.Value.NOV,
                                  MTM = g2.Sum(ml2 => ml2.Value.MTM),
                                  ExposureMargin = ml.Value.ExposureMargin,
                                  SpanMargin = ml.Value.SpanMargin,
                                  PrevExpMargin = g1.Sum(ml1 => ml1.Value.ExposureMargin),
                                  PrevSpnMargin = g1.Sum(ml1 => ml1.Value.SpanMargin),
                                  AddLongMargin = ml.Value.AddLongMargin,
                                  AddShortMargin = ml.Value.AddShortMargin,
                                  SplLongMargin = ml.Value.SplLongMargin,
                                  SplShortMargin = ml.Value.SplShortMargin,
                                  TenderMargin = ml.Value.TenderMargin,
                                  DeliveryMargin = ml.Value.DeliveryMargin,
                                  IntraMargin = ml.Value.IntraMargin,
                                  FoDeliveryMargin = g2.Sum(ml2 => ml2.Value.DeliveryMargin),
                              }).ToList();
                        break;
                    // GROUP keeps rows whose GroupCode equals UserName ignoring case.
                    case "GROUP":
                        // Output order follows the outer sequence, cClientMaster, then the order
                        // of matching margin rows. A join keeps the outer order.
                        LT = (from c in Variables.cClientMaster
                              join ml in Variables.cMarginTable.Where(m => m.Value.GroupCode.ToUpper() == UserName.ToUpper() && m.Value.Segment == sExchange)
                              on c.Value.ClientCode equals ml.Value.ClientCode
                              join ml1 in Variables.cBFMarginTable.Where(b => b.Value.Segment == sExchange)
                              on
                              new { ml.Value.ClientCode, ml.Value.Segment, ml.Value.Symbol }
                              equals
                              new { ml1.Value.ClientCode, ml1.Value.Segment, ml1.Value.Symbol } into g1
                              join ml2 in Variables.cFONETPosition
                              on
                              new { ml.Value.ClientCode, ml.Value.Segment, ml.Value.Symbol }
                              equals
                              new { ClientCode = ml2.Value.Client, ml2.Value.Segment, ml2.Value.Symbol }
                              into g2
                              where (ml.Value.ExposureMargin + ml.Value.SpanMargin + g1.Sum(ml1 => ml1.Value.ExposureMargin + ml1.Value.SpanMargin)) > 0
                              select new MarginReport
                              {
                                  // DeliveryMargin is copied from the margin row. FoDeliveryMargin
                                  // is the total of DeliveryMargin over the position rows in g2,
                                  // and the two are separate fields.
                                  Region = ml.Value.Region,
                                  Branch = ml.Value.Branch,
                                  ClientCode = ml.Value.ClientCode,
                                  Segment = ml.Value.Segment,
                                  Symbol = ml.Value.Symbol,
                                  Nov = ml.Value.NOV,
                                  MTM = g2.Sum(ml2 => ml2.Value.MTM),
                                  ExposureMargin = ml.Value.ExposureMargin,
                                  SpanMargin = ml.Value.SpanMargin,
                                  PrevExpMargin = g1.Sum(ml1 => ml1.Value.ExposureMargin),
                                  PrevSpnMargin = g1.Sum(ml1 => ml1.Value.SpanMargin),
                                  AddLongMargin = ml.Value.AddLongMargin,
                                  AddShortMargin = ml.Value.AddShortMargin,
                                  SplLongMargin = ml.Value.SplLongMargin,
                                  SplShortMargin = ml.Value.SplShortMargin,
                                  TenderMargin = ml.Value.TenderMargin,
                                  DeliveryMargin = ml.Value.DeliveryMargin,
                                  IntraMargin = ml.Value.IntraMargin,
                                  FoDeliveryMargin = g2.Sum(ml2 => ml2.Value.DeliveryMargin),
                              }).ToList();
                        break;
                    // RM keeps rows whose RmCode equals UserName ignoring case.
                    case "RM":
                        // A null UserName makes ToUpper throw as soon as any margin row is tested.
                        // An empty margin table tests no rows, so it does not throw and returns an
                        // empty list.
                        LT = (from c in Variables.cClientMaster
                              join ml in Variables.cMarginTable.Where(m => m.Value.RmCode.ToUpper() == UserName.ToUpper() && m.Value.Segment == sExchange)
                              on c.Value.ClientCode equals ml.Value.ClientCode
                              join ml1 in Variables.cBFMarginTable.Where(b => b.Value.Segment == sExchange)
                              on
                              new { ml.Value.ClientCode, ml.Value.Segment, ml.Value.Symbol }
                              equals
                              new { ml1.Value.ClientCode, ml1.Value.Segment, ml1.Value.Symbol } into g1
                              join ml2 in Variables.cFONETPosition
                              on
                              new { ml.Value.ClientCode, ml.Value.Segment, ml.Value.Symbol }
                              equals
                              new { ClientCode = ml2.Value.Client, ml2.Value.Segment, ml2.Value.Symbol }
                              into g2
                              where (ml.Value.ExposureMargin + ml.Value.SpanMargin + g1.Sum(ml1 => ml1.Value.ExposureMargin + ml1.Value.SpanMargin)) > 0
                              select new MarginReport
                              {
                                  Region = ml.Value.Region,
                                  Branch = ml.Value.Branch,
                                  ClientCode = ml.Value.ClientCode,
                                  Segment = ml.Value.Segment,
                                  Symbol = ml.Value.Symbol,
                                  Nov = ml.Value.NOV,
                                  MTM = g2.Sum(ml2 => ml2.Value.MTM),
                                  ExposureMargin = ml.Value.ExposureMargin,
                                  SpanMargin = ml.Value.SpanMargin,
                                  PrevExpMargin = g1.Sum(ml1 => ml1.Value.ExposureMargin),
                                  PrevSpnMargin = g1.Sum(ml1 => ml1.Value.SpanMargin),
                                  AddLongMargin = ml.Value.AddLongMargin,
                                  AddShortMargin = ml.Value.AddShortMargin,
                                  SplLongMargin = ml.Value.SplLongMargin,
                                  SplShortMargin = ml.Value.SplShortMargin,
                                  TenderMargin = ml.Value.TenderMargin,
                                  DeliveryMargin = ml.Value.DeliveryMargin,
                                  IntraMargin = ml.Value.IntraMargin,
                                  FoDeliveryMargin = g2.Sum(ml2 => ml2.Value.DeliveryMargin),
                              }).ToList();
                        break;
                    // Any other userinfo lands here, including null, which a string switch sends
                    // to default. LT stays null.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. The caller gets null rather than an
                // error and cannot tell a failure from an unknown role.
                LogWriter.WriteLog(this, ex);
            }
            // Null means an unknown role or a failure. An empty list means the query ran but no
            // row passed the scope, the joins and the positive-margin filter.
            return LT;
        }
    }
}
