/*
 * Builds a per-terminal trade summary for one exchange, reading from in-memory trade collections
 * held in RMS.Global.Variables. The caller's exchange code selects one collection. Each distinct
 * CTCLID12 in that collection becomes one TerminaWise row. Trades are split by whether OptionType
 * equals "FX", and each side gets its own Quantity times MarketRate total. Only callers whose
 * userinfo is "ADMIN" get data. Other callers, an unknown exchange code, or any exception all
 * produce a null return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RMS.Trades;
using RMS.Logs;
using RMS.Global;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Explicit implementation of IRmsService.GetCtclWiseFo, so it is reachable only through
        /// the interface. It returns a list with one entry per terminal id, in the order each id
        /// first appears in the chosen collection. It returns null rather than an empty list when
        /// no branch runs. A known exchange whose collection holds no trades returns an empty list.
        /// </summary>
        List<TerminaWise> IRmsService.GetCtclWiseFo(string sExchange, string userinfo, string UserName)
        {
            // Stays null unless one exchange branch runs to completion. Callers must handle null
            // for non-admin users, unrecognised exchanges and failures.
            List<TerminaWise> lstfrag = null;
            try
            {
                // Plain string equality, so "admin" or " ADMIN" do not match. Such callers fall
                // straight through to the null return.
                if (userinfo == "ADMIN")
                {
                    // Exchange codes are matched exactly and case-sensitively. Each code maps to
                    // its own trade collection. A code outside this chain leaves lstfrag null.
                    if (sExchange == "NSEFO")
                    {
                        // Three passes over the same collection. First, the distinct terminal ids
                        // are taken as the outer sequence. Then two group joins attach that
                        // terminal's "FX" trades as g and all its other trades as g1. Because the
                        // outer ids are distinct, each terminal yields exactly one row, even if it
                        // has many trades. A terminal with trades on only one side gets an empty
                        // group on the other side, which counts as 0 and sums to 0.
                        lstfrag = (from c in RMS.Global.Variables.cNSEFOTrade.Select(m => m.CTCLID12).Distinct()
                                   join f in RMS.Global.Variables.cNSEFOTrade.Where(ml => ml.OptionType == "FX") on c equals f.CTCLID12 into g
                                   join f1 in RMS.Global.Variables.cNSEFOTrade.Where(ml => ml.OptionType != "FX") on c equals f1.CTCLID12 into g1
                                   select new TerminaWise
                                   {
                                       // Example: terminal T1 has two "FX" trades and one non-FX
                                       // trade. The FX trades are quantity 2 at rate 100 and
                                       // quantity 1 at rate 50. The non-FX trade is quantity 10 at
                                       // rate 5. That gives NoOfTrade 3, NetFoValue 2*100 + 1*50 =
                                       // 250, and NetPremium 10*5 = 50. Exchange echoes the
                                       // requested code, not a value read from the trades.
                                       TerminalId = c,
                                       Exchange = sExchange,
                                       NoOfTrade = g.Count() + g1.Count(),
                                       NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                       NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                   }).ToList();
                    }
                    else if (sExchange == "BSEFO")
                    {
                        // Same query shape as the NSEFO branch, over the BSEFO collection. Only
                        // the source collection differs, so any change to the grouping or totals
                        // must be repeated in every branch.
                        lstfrag = (from c in RMS.Global.Variables.cBSEFOTrade.Select(m => m.CTCLID12).Distinct()
                                   join f in RMS.Global.Variables.cBSEFOTrade.Where(ml => ml.OptionType == "FX") on c equals f.CTCLID12 into g
                                   join f1 in RMS.Global.Variables.cBSEFOTrade.Where(ml => ml.OptionType != "FX") on c equals f1.CTCLID12 into g1
                                   select new TerminaWise
                                   {
                                       TerminalId = c,
                                       Exchange = sExchange,
                                       NoOfTrade = g.Count() + g1.Count(),
                                       NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                       NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                   }).ToList();
                    }
                    else if (sExchange == "MCXFO")
                    {
                        // The MCXFO code reads cMCXFOTrade, which is a different collection from
                        // the one behind the plain "MCX" code below.
                        lstfrag = (from c in RMS.Global.Variables.cMCXFOTrade.Select(m => m.CTCLID12).Distinct()
                                   join f in RMS.Global.Variables.cMCXFOTrade.Where(ml => ml.OptionType == "FX") on c equals f.CTCLID12 into g
                                   join f1 in RMS.Global.Variables.cMCXFOTrade.Where(ml => ml.OptionType != "FX") on c equals f1.CTCLID12 into g1
                                   select new TerminaWise
                                   {
                                       TerminalId = c,
                                       Exchange = sExchange,
                                       NoOfTrade = g.Count() + g1.Count(),
                                       NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                       NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                   }).ToList();
                    }
                    else if (sExchange == "MCX")
                    {
                        // "MCX" is its own code with its own collection, cMCXTrade. It is not
                        // handled as an alias of "MCXFO".
                        lstfrag = (from c in RMS.Global.Variables.cMCXTrade.Select(m => m.CTCLID12).Distinct()
                                   join f in RMS.Global.Variables.cMCXTrade.Where(ml => ml.OptionType == "FX") on c equals f.CTCLID12 into g
                                   join f1 in RMS.Global.Variables.cMCXTrade.Where(ml => ml.OptionType != "FX") on c equals f1.CTCLID12 into g1
                                   select new TerminaWise
                                   {
                                       TerminalId = c,
                                       Exchange = sExchange,
                                       NoOfTrade = g.Count() + g1.Count(),
                                       NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                       NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                   }).ToList();
                    }
                    else if (sExchange == "NCDEX")
                    {
                        // NCDEX trades use the same "FX" split. A row's NoOfTrade therefore always
                        // equals the size of its two groups added together.
                        lstfrag = (from c in RMS.Global.Variables.cNCDEXTrade.Select(m => m.CTCLID12).Distinct()
                                   join f in RMS.Global.Variables.cNCDEXTrade.Where(ml => ml.OptionType == "FX") on c equals f.CTCLID12 into g
                                   join f1 in RMS.Global.Variables.cNCDEXTrade.Where(ml => ml.OptionType != "FX") on c equals f1.CTCLID12 into g1
                                   select new TerminaWise
                                   {
                                       TerminalId = c,
                                       Exchange = sExchange,
                                       NoOfTrade = g.Count() + g1.Count(),
                                       NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                       NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                   }).ToList();
                    }
                    else if (sExchange == "MCXCD")
                    {
                        // MCXCD branch. The same terminal id can appear under several exchanges,
                        // but each call summarises only the single collection chosen here.
                        lstfrag = (from c in RMS.Global.Variables.cMCXCDTrade.Select(m => m.CTCLID12).Distinct()
                                   join f in RMS.Global.Variables.cMCXCDTrade.Where(ml => ml.OptionType == "FX") on c equals f.CTCLID12 into g
                                   join f1 in RMS.Global.Variables.cMCXCDTrade.Where(ml => ml.OptionType != "FX") on c equals f1.CTCLID12 into g1
                                   select new TerminaWise
                                   {
                                       TerminalId = c,
                                       Exchange = sExchange,
                                       NoOfTrade = g.Count() + g1.Count(),
                                       NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                       NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                   }).ToList();
                    }
                    else if (sExchange == "BSECD")
                    {
                        // BSECD branch, built the same way as every other branch. Each trade
                        // appears in either g or g1, never both, because the two filters are
                        // complementary.
                        lstfrag = (from c in RMS.Global.Variables.cBSECDTrade.Select(m => m.CTCLID12).Distinct()
                                   join f in RMS.Global.Variables.cBSECDTrade.Where(ml => ml.OptionType == "FX") on c equals f.CTCLID12 into g
                                   join f1 in RMS.Global.Variables.cBSECDTrade.Where(ml => ml.OptionType != "FX") on c equals f1.CTCLID12 into g1
                                   select new TerminaWise
                                   {
                                       TerminalId = c,
                                       Exchange = sExchange,
                                       NoOfTrade = g.Count() + g1.Count(),
                                       NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                       NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                   }).ToList();
                    }
                    else if (sExchange == "NSECD")
                    {
                        // NSECD branch. Totals are computed fresh from the collection on every
                        // call, and nothing is cached between requests.
                        lstfrag = (from c in RMS.Global.Variables.cNSECDTrade.Select(m => m.CTCLID12).Distinct()
                                   join f in RMS.Global.Variables.cNSECDTrade.Where(ml => ml.OptionType == "FX") on c equals f.CTCLID12 into g
                                   join f1 in RMS.Global.Variables.cNSECDTrade.Where(ml => ml.OptionType != "FX") on c equals f1.CTCLID12 into g1
                                   select new TerminaWise
                                   {
                                       TerminalId = c,
                                       Exchange = sExchange,
                                       NoOfTrade = g.Count() + g1.Count(),
                                       NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                       NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                   }).ToList();
                    }
                    else if (sExchange == "DGCX")
                    {
                        // DGCX branch. The multiplication uses whatever numeric types Quantity and
                        // MarketRate have, so the precision of the totals follows those types.
                        lstfrag = (from c in RMS.Global.Variables.cDGCXTrade.Select(m => m.CTCLID12).Distinct()
                                   join f in RMS.Global.Variables.cDGCXTrade.Where(ml => ml.OptionType == "FX") on c equals f.CTCLID12 into g
                                   join f1 in RMS.Global.Variables.cDGCXTrade.Where(ml => ml.OptionType != "FX") on c equals f1.CTCLID12 into g1
                                   select new TerminaWise
                                   {
                                       TerminalId = c,
                                       Exchange = sExchange,
                                       NoOfTrade = g.Count() + g1.Count(),
                                       NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                       NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                   }).ToList();
                    }
                    else if (sExchange == "BSECOM")
                    {
                        // BSECOM branch. It follows the same row-per-terminal rule and "FX" split
                        // as the branches above.
                        lstfrag = (from c in RMS.Global.Variables.cBSECOMTrade.Select(m => m.CTCLID12).Distinct()
                                   join f in RMS.Global.Variables.cBSECOMTrade.Where(ml => ml.OptionType == "FX") on c equals f.CTCLID12 into g
                                   join f1 in RMS.Global.Variables.cBSECOMTrade.Where(ml => ml.OptionType != "FX") on c equals f1.CTCLID12 into g1
                                   select new TerminaWise
                                   {
                                       TerminalId = c,
                                       Exchange = sExchange,
                                       NoOfTrade = g.Count() + g1.Count(),
                                       NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                       NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                   }).ToList();
                    }
                    else if (sExchange == "NSECOM")
                    {
                        // NSECOM is the last recognised code. Anything after it in the chain falls
                        // through with lstfrag still null.
                        lstfrag = (from c in RMS.Global.Variables.cNSECOMTrade.Select(m => m.CTCLID12).Distinct()
                                   join f in RMS.Global.Variables.cNSECOMTrade.Where(ml => ml.OptionType == "FX") on c equals f.CTCLID12 into g
                                   join f1 in RMS.Global.Variables.cNSECOMTrade.Where(ml => ml.OptionType != "FX") on c equals f1.CTCLID12 into g1
                                   select new TerminaWise
                                   {
                                       TerminalId = c,
                                       Exchange = sExchange,
                                       NoOfTrade = g.Count() + g1.Count(),
                                       NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                       NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                   }).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are written to the log and are not rethrown to the service caller.
                // lstfrag is assigned only after ToList finishes, so a failure inside a query
                // leaves it null.
                LogWriter.WriteLog(this, ex);
            }
            // Returns the list built by the matching branch, or null in every other case described
            // above.
            return lstfrag;
        }
    }
}
