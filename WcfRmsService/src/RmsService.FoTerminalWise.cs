/*
 * Builds a per-terminal summary of futures and options trades for one exchange, served through the
 * IRmsService contract. The single method picks a trade collection held in Variables by the
 * exchange code. It treats each distinct UserID in that collection as a terminal and splits the
 * terminal's trades into those with OptionType "FX" and all others. Counts and quantity-weighted
 * sums of the two groups become one TerminaWise row per terminal. The result is null for non-admin
 * callers, for unknown exchange codes, or after any exception, which is logged rather than
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RMS;
using RMS.Global;
using RMS.Logs;
using RMS.Trades;
using System.Data;
using WcfRmsService;
using System.ServiceModel;
using Newtonsoft.Json;
namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Returns one TerminaWise per distinct UserID in the chosen exchange's trade collection;
        /// UserName is not read here. Every branch has the same shape, so a change to a formula
        /// must be repeated in each branch to keep exchanges consistent. Exchanges fall into two
        /// pricing groups. NSEFO, BSEFO and MCXFO multiply Quantity by MarketRate only. MCX, NCDEX,
        /// MCXCD, BSECD, NSECD, DGCX, BSECOM and NSECOM also multiply by CoMultiplier and LotSize.
        /// </summary>
        List<TerminaWise> IRmsService.GetTerminalWiseFo(string sExchange, string userinfo, string UserName)
        {
            // Stays null unless a branch's query finishes. Callers get null, not an empty list,
            // for a non-admin userinfo, for an exchange code that matches no branch, or when the
            // query fails.
            List<TerminaWise> terminalWisefo = null;
            // Wraps every query so that a fault while reading a collection or summing is logged
            // instead of reaching the service caller.
            try
            {
                // Only the exact, case-sensitive string "ADMIN" gets data; any other userinfo,
                // including null, skips every query.
                if (userinfo == "ADMIN")
                {
                    // Exchange codes are compared exactly and case-sensitively. Each code selects
                    // its own collection in Variables, and no branch reads more than one
                    // collection.
                    if (sExchange == "NSEFO")
                    {
                        // The outer source lists each UserID once, so every terminal with at least
                        // one trade gets exactly one row. The first group join collects that
                        // terminal's "FX" trades into g, and the second collects the rest into g1;
                        // a null OptionType lands in g1 because it is not equal to "FX". A
                        // terminal with trades on only one side still appears, with zero counts
                        // and sums for the empty group. The collection is enumerated three times,
                        // once per source.
                        terminalWisefo = (from m in Variables.cNSEFOTrade.Select(m => m.UserID).Distinct()
                                          join c in Variables.cNSEFOTrade.Where(ml => ml.OptionType == "FX").Select(c => c)
                                          on m equals c.UserID into g
                                          join c in Variables.cNSEFOTrade.Where(ml => ml.OptionType != "FX").Select(c => c)
                                          on m equals c.UserID into g1
                                          select new TerminaWise
                                          {
                                              // Worked example: a terminal has FX trades of
                                              // Quantity 10 at MarketRate 100 and Quantity -4 at
                                              // 105, plus one other trade of Quantity 2 at 5. It
                                              // gets NoOfTrade 3, NetFoValue 1000 - 420 = 580,
                                              // BuyValue 1000, SellValue -420, NetPremium 10 and
                                              // BuyPremium 10. Sell sums keep the sign of
                                              // Quantity, so NetFoValue equals BuyValue plus
                                              // SellValue. A trade with Quantity 0 counts toward
                                              // NoOfTrade but adds to neither buy nor sell.
                                              // SellPremium uses MarketRate plus StrikePrice, so
                                              // it differs from NetPremium minus BuyPremium
                                              // whenever StrikePrice is nonzero.
                                              TerminalId = m,
                                              Exchange = sExchange,
                                              NoOfTrade = g.Count() + g1.Count(),
                                              NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                              NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate),
                                              BuyValue = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0),
                                              SellValue = g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate : 0),
                                              BuyPremium = g1.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0),
                                              SellPremium = g1.Sum(ml => ml.Quantity < 0 ? ml.Quantity * (ml.MarketRate + ml.StrikePrice) : 0),


                                          }).ToList();
                    }

                    else if (sExchange == "BSEFO")
                    {
                        // BSEFO uses the same query and the same unscaled formulas as NSEFO, but
                        // over Variables.cBSEFOTrade.
                        terminalWisefo = (from m in Variables.cBSEFOTrade.Select(m => m.UserID).Distinct()
                                          join c in Variables.cBSEFOTrade.Where(ml => ml.OptionType == "FX").Select(c => c) on m equals c.UserID into g
                                          join c in Variables.cBSEFOTrade.Where(ml => ml.OptionType != "FX").Select(c => c) on m equals c.UserID into g1
                                          select new TerminaWise
                                          {
                                              // Fields match the NSEFO branch one for one; amounts
                                              // are Quantity times MarketRate, with no lot or
                                              // multiplier scaling.
                                              TerminalId = m,
                                              Exchange = sExchange,
                                              NoOfTrade = g.Count() + g1.Count(),
                                              NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                              NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate),
                                              BuyValue = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0),
                                              SellValue = g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate : 0),
                                              BuyPremium = g1.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0),
                                              SellPremium = g1.Sum(ml => ml.Quantity < 0 ? ml.Quantity * (ml.MarketRate + ml.StrikePrice) : 0),


                                          }).ToList();
                    }

                    else if (sExchange == "MCXFO")
                    {
                        // MCXFO is the last of the three exchanges whose amounts are not scaled by
                        // LotSize or CoMultiplier.
                        terminalWisefo = (from m in Variables.cMCXFOTrade.Select(m => m.UserID).Distinct()
                                          join c in Variables.cMCXFOTrade.Where(ml => ml.OptionType == "FX").Select(c => c) on m equals c.UserID into g
                                          join c in Variables.cMCXFOTrade.Where(ml => ml.OptionType != "FX").Select(c => c) on m equals c.UserID into g1
                                          select new TerminaWise
                                          {
                                              // Same field formulas as the NSEFO branch, applied
                                              // to Variables.cMCXFOTrade.
                                              TerminalId = m,
                                              Exchange = sExchange,
                                              NoOfTrade = g.Count() + g1.Count(),
                                              NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                              NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate),
                                              BuyValue = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0),
                                              SellValue = g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate : 0),
                                              BuyPremium = g1.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0),
                                              SellPremium = g1.Sum(ml => ml.Quantity < 0 ? ml.Quantity * (ml.MarketRate + ml.StrikePrice) : 0),


                                          }).ToList();
                    }
                    else if (sExchange == "MCX")
                    {
                        // From here on, every branch scales each trade amount by CoMultiplier and
                        // LotSize; the FX/non-FX split and the per-UserID grouping stay the same.
                        terminalWisefo = (from m in Variables.cMCXTrade.Select(m => m.UserID).Distinct()
                                          join c in Variables.cMCXTrade.Where(ml => ml.OptionType == "FX").Select(c => c) on m equals c.UserID into g
                                          join c in Variables.cMCXTrade.Where(ml => ml.OptionType != "FX").Select(c => c) on m equals c.UserID into g1
                                          select new TerminaWise
                                          {
                                              // Each amount is Quantity × MarketRate ×
                                              // CoMultiplier × LotSize. For example, Quantity 3,
                                              // MarketRate 50, CoMultiplier 10 and LotSize 2 add
                                              // 3000 to NetFoValue and BuyValue for an FX trade.
                                              // For SellPremium the rate is MarketRate plus
                                              // StrikePrice before scaling, so Quantity -1,
                                              // MarketRate 4, StrikePrice 100, CoMultiplier 1 and
                                              // LotSize 5 add -520. A zero CoMultiplier or LotSize
                                              // zeroes that trade's amounts, while the trade still
                                              // counts in NoOfTrade.
                                              TerminalId = m,
                                              Exchange = sExchange,
                                              NoOfTrade = g.Count() + g1.Count(),
                                              NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              BuyValue = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellValue = g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              BuyPremium = g1.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellPremium = g1.Sum(ml => ml.Quantity < 0 ? ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize : 0),


                                          }).ToList();
                    }
                    else if (sExchange == "NCDEX")
                    {
                        // NCDEX branch: the same scaled query, run over Variables.cNCDEXTrade.
                        terminalWisefo = (from m in Variables.cNCDEXTrade.Select(m => m.UserID).Distinct()
                                          join c in Variables.cNCDEXTrade.Where(ml => ml.OptionType == "FX").Select(c => c) on m equals c.UserID into g
                                          join c in Variables.cNCDEXTrade.Where(ml => ml.OptionType != "FX").Select(c => c) on m equals c.UserID into g1
                                          select new TerminaWise
                                          {
                                              // Formulas are identical to the MCX branch,
                                              // including the StrikePrice term in SellPremium.
                                              TerminalId = m,
                                              Exchange = sExchange,
                                              NoOfTrade = g.Count() + g1.Count(),
                                              NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              BuyValue = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellValue = g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              BuyPremium = g1.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellPremium = g1.Sum(ml => ml.Quantity < 0 ? ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize : 0),


                                          }).ToList();
                    }
                    else if (sExchange == "MCXCD")
                    {
                        // MCXCD branch: the same scaled query, run over Variables.cMCXCDTrade.
                        terminalWisefo = (from m in Variables.cMCXCDTrade.Select(m => m.UserID).Distinct()
                                          join c in Variables.cMCXCDTrade.Where(ml => ml.OptionType == "FX").Select(c => c) on m equals c.UserID into g
                                          join c in Variables.cMCXCDTrade.Where(ml => ml.OptionType != "FX").Select(c => c) on m equals c.UserID into g1
                                          select new TerminaWise
                                          {
                                              // Same scaled formulas as the MCX branch; a terminal
                                              // with no FX trades gets zero NetFoValue, BuyValue
                                              // and SellValue.
                                              TerminalId = m,
                                              Exchange = sExchange,
                                              NoOfTrade = g.Count() + g1.Count(),
                                              NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              BuyValue = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellValue = g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              BuyPremium = g1.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellPremium = g1.Sum(ml => ml.Quantity < 0 ? ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize : 0),

                                          }).ToList();
                    }
                    else if (sExchange == "BSECD")
                    {
                        // BSECD branch: the same scaled query, run over Variables.cBSECDTrade.
                        terminalWisefo = (from m in Variables.cBSECDTrade.Select(m => m.UserID).Distinct()
                                          join c in Variables.cBSECDTrade.Where(ml => ml.OptionType == "FX").Select(c => c) on m equals c.UserID into g
                                          join c in Variables.cBSECDTrade.Where(ml => ml.OptionType != "FX").Select(c => c) on m equals c.UserID into g1
                                          select new TerminaWise
                                          {
                                              // Same scaled formulas as the MCX branch; NoOfTrade
                                              // counts both groups, whatever their Quantity.
                                              TerminalId = m,
                                              Exchange = sExchange,
                                              NoOfTrade = g.Count() + g1.Count(),
                                              NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              BuyValue = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellValue = g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              BuyPremium = g1.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellPremium = g1.Sum(ml => ml.Quantity < 0 ? ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize : 0),


                                          }).ToList();

                    }
                    else if (sExchange == "NSECD")
                    {
                        // NSECD branch: the same scaled query, run over Variables.cNSECDTrade.
                        terminalWisefo = (from m in Variables.cNSECDTrade.Select(m => m.UserID).Distinct()
                                          join c in Variables.cNSECDTrade.Where(ml => ml.OptionType == "FX").Select(c => c) on m equals c.UserID into g
                                          join c in Variables.cNSECDTrade.Where(ml => ml.OptionType != "FX").Select(c => c) on m equals c.UserID into g1
                                          select new TerminaWise
                                          {
                                              // Same scaled formulas as the MCX branch; a terminal
                                              // with no non-FX trades gets zero for all three
                                              // premium fields.
                                              TerminalId = m,
                                              Exchange = sExchange,
                                              NoOfTrade = g.Count() + g1.Count(),
                                              NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              BuyValue = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellValue = g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              BuyPremium = g1.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellPremium = g1.Sum(ml => ml.Quantity < 0 ? ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize : 0),

                                          }).ToList();
                    }
                    else if (sExchange == "DGCX")
                    {
                        // DGCX branch: the same scaled query, run over Variables.cDGCXTrade.
                        terminalWisefo = (from m in Variables.cDGCXTrade.Select(m => m.UserID).Distinct()
                                          join c in Variables.cDGCXTrade.Where(ml => ml.OptionType == "FX").Select(c => c) on m equals c.UserID into g
                                          join c in Variables.cDGCXTrade.Where(ml => ml.OptionType != "FX").Select(c => c) on m equals c.UserID into g1
                                          select new TerminaWise
                                          {
                                              // Same scaled formulas as the MCX branch.
                                              TerminalId = m,
                                              Exchange = sExchange,
                                              NoOfTrade = g.Count() + g1.Count(),
                                              NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              BuyValue = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellValue = g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              BuyPremium = g1.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellPremium = g1.Sum(ml => ml.Quantity < 0 ? ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize : 0),

                                          }).ToList();
                    }
                    else if (sExchange == "BSECOM")
                    {
                        // BSECOM branch: the same scaled query, run over Variables.cBSECOMTrade.
                        terminalWisefo = (from m in Variables.cBSECOMTrade.Select(m => m.UserID).Distinct()
                                          join c in Variables.cBSECOMTrade.Where(ml => ml.OptionType == "FX").Select(c => c) on m equals c.UserID into g
                                          join c in Variables.cBSECOMTrade.Where(ml => ml.OptionType != "FX").Select(c => c) on m equals c.UserID into g1
                                          select new TerminaWise
                                          {
                                              // Same scaled formulas as the MCX branch.
                                              TerminalId = m,
                                              Exchange = sExchange,
                                              NoOfTrade = g.Count() + g1.Count(),
                                              NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              BuyValue = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellValue = g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              BuyPremium = g1.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellPremium = g1.Sum(ml => ml.Quantity < 0 ? ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize : 0),

                                          }).ToList();
                    }
                    else if (sExchange == "NSECOM")
                    {
                        // NSECOM branch: the last exchange handled. Any other code leaves the
                        // result null.
                        terminalWisefo = (from m in Variables.cNSECOMTrade.Select(m => m.UserID).Distinct()
                                          join c in Variables.cNSECOMTrade.Where(ml => ml.OptionType == "FX").Select(c => c) on m equals c.UserID into g
                                          join c in Variables.cNSECOMTrade.Where(ml => ml.OptionType != "FX").Select(c => c) on m equals c.UserID into g1
                                          select new TerminaWise
                                          {
                                              // Same scaled formulas as the MCX branch.
                                              TerminalId = m,
                                              Exchange = sExchange,
                                              NoOfTrade = g.Count() + g1.Count(),
                                              NetPremium = g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              NetFoValue = g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                              BuyValue = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellValue = g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              BuyPremium = g1.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : 0),
                                              SellPremium = g1.Sum(ml => ml.Quantity < 0 ? ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize : 0),

                                          }).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                // LogWriter.WriteLog receives this service instance and the exception, and nothing
                // is rethrown, so the caller gets a normal reply. The assignment only happens
                // after ToList completes, so a failure midway leaves terminalWisefo null rather
                // than partly filled.
                LogWriter.WriteLog(this, ex);
            }
            // The list is built fresh by ToList on each call, so it reflects the trade collections
            // as they stood when the query ran; later trades do not change it.
            return terminalWisefo;
        }
    }
}
