/*
 * Builds margin reports as JSON text from the in-memory tables in Variables, choosing a report
 * from the caller's user type and the request array. data[0] picks a per-record detail report
 * ("MARGIN") or a per-segment summary ("MARGINSUM"), and data[1] picks every client or one client
 * code. Each report joins the client master to equity positions, margin records or other net
 * positions, maps the rows to Data or DataSumm, and for summaries merges the sources by region,
 * branch, client and segment before serializing. An unmatched route or any exception leaves the
 * error text as the reply, with the exception passed to LogWriter.
 */
using System;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using RMS.Global;
using RMS.Logs;
using RMS.Masters;
using RMS.Reports;

namespace RMS.http
{
    public partial class GetProcess
    {
        /// <summary>
        /// Returns the serialized report, or the error text when usertype, data[0] or the CLIENT
        /// ownership check matches no branch. data must hold at least two items; a shorter or null
        /// array throws at the index, is logged, and yields the error text. Items past index 1 are
        /// never read.
        /// </summary>
        public static string Getdata1(string usertype, string user,string[]data)
        {
            // Default reply. Each route assigns getdata only after SerializeObject has finished
            // enumerating the whole query, so an exception partway through still returns this
            // text.
            string getdata = "ERROR-200 BAD REQUEST";
            try
            {
                // Matching is exact and case-sensitive, so "admin" or a null usertype falls
                // through every case and gets the error text.
                switch (usertype)
                {
                    case "ADMIN":
                        // A data[0] other than "MARGIN" or "MARGINSUM" breaks out with the error
                        // text unchanged.
                        switch (data[0])
                        {
                            case "MARGIN":
                                // Only the exact upper-case "ALL" selects every client. Any other
                                // value is upper-cased and treated as a client code, so "all" only
                                // matches a client whose stored code is literally ALL.
                                if (data[1] == "ALL")
                                {
                                    // Cash rows: one Data per equity net position with a positive
                                    // VarMargin, joined to the client master on client code,
                                    // carrying that VarMargin as CashMargin. Region and branch
                                    // come from the client master. A position appears once for
                                    // each client-master entry that shares its code.
                                    var getOBL = (from c in Variables.cClientMaster
                                                  join m2 in Variables.cEQNETPosition on c.Value.ClientCode equals m2.Value.Client
                                                  where m2.Value.VarMargin > 0
                                                  select new { c, m2 }).Select(b => new Data
                                                  { Region = b.c.Value.Region, Branch = b.c.Value.BranchCode, Segment = b.m2.Value.Segment, Symbol = b.m2.Value.ISINName, ClientCode = b.c.Value.ClientCode, CashMargin = b.m2.Value.VarMargin }).ToList();

                                    // Margin-table rows with a positive ExposureMargin plus
                                    // SpanMargin take region and branch from the margin record
                                    // itself; the client-master join only limits them to known
                                    // clients. The array comes before the cash rows, so the JSON
                                    // lists margin rows first. The outer filter keeps rows where
                                    // span, exposure or cash margin is positive: span 50 with
                                    // exposure -20 passes. Serialization enumerates the query, and
                                    // an empty result gives "[]".
                                    getdata = JsonConvert.SerializeObject((from x in (from c in Variables.cClientMaster
                                            join ml in Variables.cMarginTable on c.Value.ClientCode equals ml.Value.ClientCode
                                            where ml.Value.ExposureMargin + ml.Value.SpanMargin > 0
                                            select new { c, ml }).Select(b => new Data
                                            { Region = b.ml.Value.Region, Branch = b.ml.Value.Branch, ClientCode = b.ml.Value.ClientCode, Segment = b.ml.Value.Segment, Symbol = b.ml.Value.Symbol, Nov= b.ml.Value.NOV, ExposureMargin = b.ml.Value.ExposureMargin, SpanMargin = b.ml.Value.SpanMargin, FoDeliveryMargin = b.ml.Value.FoDeliveryMargin }).ToArray().Concat(getOBL) where x.SpanMargin > 0 || x.ExposureMargin > 0 || x.CashMargin>0 select x));
                                }
                                else
                                {
                                    // Single-client cash rows, grouped per region, branch, segment
                                    // and ISIN name with VarMargin summed: two positions in one
                                    // ISIN with 300 and 200 give one row with CashMargin 500.
                                    // Positions are not limited to a positive VarMargin here, so a
                                    // group that sums to zero or below is kept. Stored codes must
                                    // be upper case to match the upper-cased data[1].
                                    var getOBL = (from c in Variables.cClientMaster
                                                  join m2 in Variables.cEQNETPosition on c.Value.ClientCode equals m2.Value.Client
                                                  where c.Value.ClientCode == data[1].ToUpper()
                                                  group new { c, m2 } by new { c.Value.Region, c.Value.BranchCode, c.Value.ClientCode, m2.Value.Segment, m2.Value.ISINName } into g1
                                                  select new Data
                                                  {
                                                      Region = g1.Key.Region,
                                                      Branch = g1.Key.BranchCode,
                                                      ClientCode = g1.Key.ClientCode,
                                                      Segment = g1.Key.Segment,
                                                      Symbol = g1.Key.ISINName,
                                                      CashMargin = g1.Sum(m2 => m2.m2.Value.VarMargin)
                                                  }).ToList();

                                    // The client's margin records stay one row each, without
                                    // grouping, and are followed by the grouped cash rows. No
                                    // positive-value filter runs on the combined list.
                                    getdata = JsonConvert.SerializeObject((from c in Variables.cClientMaster
                                            join ml in Variables.cMarginTable on c.Value.ClientCode equals ml.Value.ClientCode
                                            where c.Value.ClientCode == data[1].ToUpper()
                                            where ml.Value.ExposureMargin + ml.Value.SpanMargin > 0
                                            select new { c, ml }).Select(b => new Data { Region = b.ml.Value.Region, Branch = b.ml.Value.Branch, ClientCode = b.ml.Value.ClientCode, Segment = b.ml.Value.Segment, Symbol = b.ml.Value.Symbol, Nov = b.ml.Value.NOV, ExposureMargin = b.ml.Value.ExposureMargin, SpanMargin = b.ml.Value.SpanMargin, FoDeliveryMargin = b.ml.Value.FoDeliveryMargin }).ToArray().Concat(getOBL));
                                }
                                break;
                            // Summary report: one DataSumm per region, branch, client and segment,
                            // merged from three grouped sources.
                            case "MARGINSUM":
                                // The ALL branch ends with a filter that drops keys with no
                                // positive exposure, span or cash margin. A segment with only
                                // premium activity, such as BuyPremium 5000 and all margins 0, is
                                // left out. The single-client branch below has no such filter.
                                if (data[1] == "ALL")
                                {
                                    // Cash source: only positions with VarMargin above zero are
                                    // summed, per client and segment. Symbol is not part of the
                                    // key, so several ISINs in one segment collapse into a single
                                    // CashMargin.
                                    var getOBL = (from c in Variables.cClientMaster
                                                  join m2 in Variables.cEQNETPosition.Where(x => x.Value.VarMargin > 0) on c.Value.ClientCode equals m2.Value.Client
                                                  group new { c, m2 } by new { c.Value.Region, c.Value.BranchCode, c.Value.ClientCode, m2.Value.Segment } into g1
                                                  select new DataSumm
                                                  {
                                                      Region = g1.Key.Region,
                                                      Branch = g1.Key.BranchCode,
                                                      ClientCode = g1.Key.ClientCode,
                                                      Segment = g1.Key.Segment,                                                     
                                                      CashMargin = g1.Sum(m2 => m2.m2.Value.VarMargin)
                                                  }).ToList();


                                    // Margin source, grouped on the same key. Region and branch
                                    // come from the client master, not the margin record, so the
                                    // keys line up with the other two sources when they are
                                    // regrouped.
                                    var getOBL2 = (from c in Variables.cClientMaster
                                                  join ml in Variables.cMarginTable on c.Value.ClientCode equals ml.Value.ClientCode
                                                   group new { c, ml } by new { c.Value.Region, c.Value.BranchCode, c.Value.ClientCode, ml.Value.Segment } into g1
                                                  select new DataSumm
                                                  {
                                                      // SpanMargin is the group's total of SpanMargin
                                                      // minus NOV, floored at zero. Records (span 100, NOV
                                                      // 30) and (span 20, NOV 120) total 70 - 100 = -30,
                                                      // which gives 0. Exposure and delivery margin are
                                                      // plain sums with no floor. Each source gives at
                                                      // most one row per key, so the later regroup adds
                                                      // nothing to this value and the floor holds.
                                                      Region = g1.Key.Region,
                                                      Branch = g1.Key.BranchCode,
                                                      ClientCode = g1.Key.ClientCode,
                                                      Segment = g1.Key.Segment,
                                                      SpanMargin = g1.Sum(m2 => m2.ml.Value.SpanMargin - m2.ml.Value.NOV) > 0? g1.Sum(m2 => m2.ml.Value.SpanMargin - m2.ml.Value.NOV):0,
                                                      Exposure = g1.Sum(m2 => m2.ml.Value.ExposureMargin),
                                                      FoDeliveryMargin = g1.Sum(m2 => m2.ml.Value.FoDeliveryMargin)
                                                  }).ToArray();

                                    // Third source: cFONETPosition rows whose OptionType is not
                                    // "FX", summing day buy, sell and net values into the premium
                                    // fields. These rows alone set the premium fields and Deposit;
                                    // cash rows set only CashMargin, and margin rows set only
                                    // span, exposure and delivery margin. Regrouping the
                                    // concatenation on (Region, Branch, ClientCode, Segment) folds
                                    // up to three rows per key into one. Segment strings must
                                    // match exactly across the tables to merge.
                                    getdata = JsonConvert.SerializeObject((from x in (from c in Variables.cClientMaster
                                                join m2 in Variables.cFONETPosition.Where(fo=>fo.Value.OptionType!="FX") on c.Value.ClientCode equals m2.Value.Client
                                                group new { c, m2 } by new { c.Value.Region, c.Value.BranchCode, c.Value.ClientCode, m2.Value.Segment }
                                                    into g1
                                                select new DataSumm
                                                {
                                                    // Every row in a group has one client code, so Max
                                                    // returns that client's Deposit, or the largest one
                                                    // when the client master repeats a code under the
                                                    // same region and branch. The regroup below also
                                                    // takes the Max, not the Sum, so the deposit is not
                                                    // added across sources.
                                                    Region = g1.Key.Region,
                                                    Branch = g1.Key.BranchCode,
                                                    ClientCode = g1.Key.ClientCode,
                                                    Segment = g1.Key.Segment,
                                                    BuyPremium = g1.Sum(m2 => m2.m2.Value.DayBuyValue),
                                                    SellPremium = g1.Sum(m2 => m2.m2.Value.DaySellValue),
                                                    PremiumNetValue = g1.Sum(m2 => m2.m2.Value.DayNetValue),
                                                    Deposit = g1.Max(c => c.c.Value.Deposit)
                                                }).ToList()
                                            .Concat(getOBL)
                                            .Concat(getOBL2)
                                                   .GroupBy(q => new { q.Region, q.Branch, q.ClientCode, q.Segment }).Select(g1 => new DataSumm
                                                   {

                                                       Region = g1.Key.Region,
                                                       Branch = g1.Key.Branch,
                                                       ClientCode = g1.Key.ClientCode,
                                                       Segment =  g1.Key.Segment,
                                                       BuyPremium = g1.Sum(m2 => m2.BuyPremium),
                                                       SellPremium = g1.Sum(m2 => m2.SellPremium),
                                                       PremiumNetValue = g1.Sum(m2 => m2.PremiumNetValue),
                                                       SpanMargin = g1.Sum(m2 => m2.SpanMargin),
                                                       Exposure = g1.Sum(m2 => m2.Exposure),
                                                       FoDeliveryMargin = g1.Sum(m2 => m2.FoDeliveryMargin),
                                                       CashMargin = g1.Sum(m2 => m2.CashMargin),
                                                       Deposit = g1.Max(m2 => m2.Deposit)
                                                   }).ToArray() where x.Exposure>0|| x.SpanMargin > 0 || x.CashMargin > 0 select x));

                                }
                                else
                                {

                                    // Single-client summary. It uses the same three sources and
                                    // the same merge as the ALL branch, with each source limited
                                    // to the upper-cased data[1].
                                    var getOBL = (from c in Variables.cClientMaster
                                                  join m2 in Variables.cEQNETPosition.Where(x => x.Value.VarMargin > 0) on c.Value.ClientCode equals m2.Value.Client
                                                  where c.Value.ClientCode == data[1].ToUpper()
                                                  group new { c, m2 } by new { c.Value.Region, c.Value.BranchCode, c.Value.ClientCode, m2.Value.Segment } into g1
                                                  select new DataSumm
                                                  {
                                                      Region = g1.Key.Region,
                                                      Branch = g1.Key.BranchCode,
                                                      ClientCode = g1.Key.ClientCode,
                                                      Segment = g1.Key.Segment,
                                                      CashMargin = g1.Sum(m2 => m2.m2.Value.VarMargin)
                                                  }).ToList();
                                    // The margin records are grouped per segment, and the span
                                    // floor at zero applies per group, just as in the ALL branch.
                                    var getOBL2 = (from c in Variables.cClientMaster
                                                  join ml in Variables.cMarginTable on c.Value.ClientCode equals ml.Value.ClientCode
                                                  where c.Value.ClientCode == data[1].ToUpper()
                                                  group new { c, ml } by new { c.Value.Region, c.Value.BranchCode, c.Value.ClientCode, ml.Value.Segment }
                                                  into g1
                                                  select new DataSumm
                                                  {
                                                      Region = g1.Key.Region,
                                                      Branch = g1.Key.BranchCode,
                                                      ClientCode = g1.Key.ClientCode,
                                                      Segment = g1.Key.Segment,
                                                      SpanMargin = g1.Sum(m2 => m2.ml.Value.SpanMargin - m2.ml.Value.NOV) > 0?g1.Sum(m2 => m2.ml.Value.SpanMargin - m2.ml.Value.NOV):0,
                                                      Exposure = g1.Sum(m2 => m2.ml.Value.ExposureMargin),
                                                      FoDeliveryMargin = g1.Sum(m2 => m2.ml.Value.FoDeliveryMargin)
                                                  }).ToArray();

                                    // There is no final positive filter here. A segment with only
                                    // premium values, or with margins that sum to zero, is still
                                    // returned for the requested client.
                                    getdata = JsonConvert.SerializeObject((from c in Variables.cClientMaster
                                                 join m2 in Variables.cFONETPosition.Where(fo => fo.Value.OptionType != "FX") on c.Value.ClientCode equals m2.Value.Client
                                             where c.Value.ClientCode == data[1].ToUpper()
                                                group new { c, m2 } by new { c.Value.Region, c.Value.BranchCode, c.Value.ClientCode, m2.Value.Segment }
                                                 into g1
                                                select new DataSumm
                                                {
                                                    Region = g1.Key.Region,
                                                    Branch = g1.Key.BranchCode,
                                                    ClientCode = g1.Key.ClientCode,
                                                    Segment = g1.Key.Segment,
                                                    BuyPremium = g1.Sum(m2 => m2.m2.Value.DayBuyValue),
                                                    SellPremium = g1.Sum(m2 => m2.m2.Value.DaySellValue),
                                                    PremiumNetValue = g1.Sum(m2 => m2.m2.Value.DayNetValue),
                                                    Deposit = g1.Max(c => c.c.Value.Deposit)
                                                }).ToList()
                                            .Concat(getOBL)
                                            .Concat(getOBL2)
                                                   .GroupBy(q => new { q.Region, q.Branch, q.ClientCode, q.Segment }).Select(g1 => new DataSumm
                                                   {

                                                       Region = g1.Key.Region,
                                                       Branch = g1.Key.Branch,
                                                       ClientCode = g1.Key.ClientCode,
                                                       Segment = g1.Key.Segment,
                                                       BuyPremium = g1.Sum(m2 => m2.BuyPremium),
                                                       SellPremium = g1.Sum(m2 => m2.SellPremium),
                                                       PremiumNetValue = g1.Sum(m2 => m2.PremiumNetValue),
                                                       SpanMargin = g1.Sum(m2 => m2.SpanMargin),
                                                       Exposure = g1.Sum(m2 => m2.Exposure),
                                                       FoDeliveryMargin = g1.Sum(m2 => m2.FoDeliveryMargin),
                                                       CashMargin = g1.Sum(m2 => m2.CashMargin),
                                                       Deposit = g1.Max(m2 => m2.Deposit)
                                                   }).ToArray());
                                }
                                break;
                        }
                        break;
                    // A client may only request its own code. The report shapes match the admin
                    // ALL reports, limited to that code.
                    case "CLIENT":
                        // As for admins, any other data[0] leaves the error text.
                        switch (data[0])
                        {
                            case "MARGIN":
                                // The ownership check ignores case, but the queries compare stored
                                // codes with user exactly as passed. If user differs in case from
                                // the stored code, the check passes and the reply is "[]". A
                                // request for any other code skips the query and returns the error
                                // text.
                                if (data[1].ToUpper() == user.ToUpper())
                                {

                                    // Same cash rows as the admin ALL detail report: one row per
                                    // position with a positive VarMargin, with no grouping by
                                    // symbol.
                                    var getOBL = (from c in Variables.cClientMaster
                                                  join m2 in Variables.cEQNETPosition on c.Value.ClientCode equals m2.Value.Client
                                                  where c.Value.ClientCode == user
                                                  where m2.Value.VarMargin > 0
                                                  select new { c, m2 }).Select(b => new Data { Region = b.c.Value.Region, Branch = b.c.Value.BranchCode, Segment = b.m2.Value.Segment, Symbol = b.m2.Value.ISINName, ClientCode = b.c.Value.ClientCode, CashMargin = b.m2.Value.VarMargin }).ToList();

                                    // Margin rows come first, then cash rows. The outer filter
                                    // keeps a row when span, exposure or cash margin is positive.
                                    getdata = JsonConvert.SerializeObject((from x in (from c in Variables.cClientMaster
                                        join ml in Variables.cMarginTable on c.Value.ClientCode equals ml.Value.ClientCode
                                        where c.Value.ClientCode == user
                                        where ml.Value.ExposureMargin + ml.Value.SpanMargin>0
                                        select new { c, ml }).Select(b => new Data { Region = b.ml.Value.Region, Branch = b.ml.Value.Branch, ClientCode = b.ml.Value.ClientCode, Segment = b.ml.Value.Segment, Symbol = b.ml.Value.Symbol, Nov = b.ml.Value.NOV, ExposureMargin = b.ml.Value.ExposureMargin, SpanMargin = b.ml.Value.SpanMargin,  FoDeliveryMargin = b.ml.Value.FoDeliveryMargin }).ToArray().Concat(getOBL)where x.SpanMargin > 0 || x.ExposureMargin > 0 || x.CashMargin > 0 select x));
                                }
                                break;
                            case "MARGINSUM":
                                // Same ownership rule as the detail report. A mismatch leaves the
                                // error text.
                                if (data[1].ToUpper() == user.ToUpper())
                                {
                                  
                                    // Cash source for the caller, limited to positive VarMargin
                                    // and summed per segment across all ISINs.
                                    var getOBL = (from c in Variables.cClientMaster
                                        join m2 in Variables.cEQNETPosition.Where(x => x.Value.VarMargin > 0) on c.Value.ClientCode equals m2.Value.Client
                                        where c.Value.ClientCode == user
                                        group new { c, m2 } by new { c.Value.Region, c.Value.BranchCode, c.Value.ClientCode, m2.Value.Segment } into g1
                                        select new DataSumm
                                        {
                                            Region = g1.Key.Region,
                                            Branch = g1.Key.BranchCode,
                                            ClientCode = g1.Key.ClientCode,
                                            Segment = g1.Key.Segment,
                                            CashMargin = g1.Sum(m2 => m2.m2.Value.VarMargin)
                                            
                                        }).ToList();

                                    // Margin source for the caller, keyed on client-master region
                                    // and branch so it merges with the other sources.
                                    var getOBL2 = (from c in Variables.cClientMaster
                                        join ml in Variables.cMarginTable on c.Value.ClientCode equals ml.Value.ClientCode
                                        where c.Value.ClientCode == user
                                        group new { c, ml } by new { c.Value.Region, c.Value.BranchCode, c.Value.ClientCode, ml.Value.Segment } into g1
                                        select new DataSumm
                                        {
                                            // Same floor as the admin summaries. A segment where
                                            // NOV exceeds the total span reports SpanMargin 0.
                                            Region = g1.Key.Region,
                                            Branch = g1.Key.BranchCode,
                                            ClientCode = g1.Key.ClientCode,
                                            Segment = g1.Key.Segment,
                                            SpanMargin = g1.Sum(m2 => m2.ml.Value.SpanMargin - m2.ml.Value.NOV)>0? g1.Sum(m2 => m2.ml.Value.SpanMargin - m2.ml.Value.NOV):0,
                                            Exposure = g1.Sum(m2 => m2.ml.Value.ExposureMargin),
                                            FoDeliveryMargin = g1.Sum(m2 => m2.ml.Value.FoDeliveryMargin)
                                        }).ToArray();
                                    // This matches the admin ALL summary, including the final
                                    // filter that drops segments with only premium activity. The
                                    // admin single-client summary has no such filter, so the two
                                    // can return different rows for the same client.
                                    getdata = JsonConvert.SerializeObject((from x in (from c in Variables.cClientMaster
                                                     join m2 in Variables.cFONETPosition.Where(fo=>fo.Value.OptionType!="FX") on c.Value.ClientCode equals m2.Value.Client
                                                     where c.Value.ClientCode == user
                                                     group new { c, m2 } by new { c.Value.Region, c.Value.BranchCode, c.Value.ClientCode, m2.Value.Segment }
                                                         into g1
                                                     select new DataSumm
                                                     {
                                                         // The caller's Deposit is taken from the client
                                                         // master. The merge keeps it with Max rather than
                                                         // adding it up.
                                                         Region = g1.Key.Region,
                                                         Branch = g1.Key.BranchCode,
                                                         ClientCode = g1.Key.ClientCode,
                                                         Segment = g1.Key.Segment,
                                                         BuyPremium = g1.Sum(m2 => m2.m2.Value.DayBuyValue),
                                                         SellPremium = g1.Sum(m2 => m2.m2.Value.DaySellValue),
                                                         PremiumNetValue = g1.Sum(m2 => m2.m2.Value.DayNetValue),
                                                         Deposit = g1.Max(c => c.c.Value.Deposit)
                                                     }).ToList()
                                                .Concat(getOBL)
                                                .Concat(getOBL2)
                                                       .GroupBy(q => new { q.Region, q.Branch, q.ClientCode, q.Segment })
                                                       .Select(g1 => new DataSumm
                                                       {

                                                           Region = g1.Key.Region,
                                                           Branch = g1.Key.Branch,
                                                           ClientCode = g1.Key.ClientCode,
                                                           Segment = g1.Key.Segment,
                                                           BuyPremium = g1.Sum(m2 => m2.BuyPremium),
                                                           SellPremium = g1.Sum(m2 => m2.SellPremium),
                                                           PremiumNetValue = g1.Sum(m2 => m2.PremiumNetValue),
                                                           SpanMargin = g1.Sum(m2 => m2.SpanMargin),
                                                           Exposure = g1.Sum(m2 => m2.Exposure),
                                                           FoDeliveryMargin = g1.Sum(m2 => m2.FoDeliveryMargin),
                                                           CashMargin = g1.Sum(m2 => m2.CashMargin),
                                                           Deposit = g1.Max(m2 => m2.Deposit)
                                                       }).ToArray() where x.Exposure > 0  || x.SpanMargin > 0 || x.CashMargin > 0 select x));
                                }
                                break;
                        }

                        break;
                }
                
            }
            catch (Exception ex)
            {
                // The exception goes to LogWriter. getdata still holds the error text, because it
                // is assigned only after serialization succeeds.
                LogWriter.Log(ex);
            }
            // The caller always gets a string: either a JSON array, possibly "[]", or the error
            // text.
            return getdata;
        }
    }

    

}
