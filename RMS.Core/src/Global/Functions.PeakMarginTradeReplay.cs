/*
 * Rebuilds the peak-margin working state for one exchange. It clears shared result tables,
 * re-seeds brought-forward positions, and then replays stored trades through each trade object's
 * own peak method. The vtype value picks the reset path: "PEAK" works on client-level tables and
 * per-exchange trade classes, and "EXPEAK" works on exchange-level tables and FONETPosition rows.
 * The replay switch runs for any vtype and passes the value through unchanged. All state read and
 * written lives in static collections on Variables. When Variables.clg is not null, the FO, CD and
 * EQ families replay their three sibling trade lists merged into one trade-time order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RMS.Masters;
using RMS.Reports; 
using RMS.Trades;

namespace RMS.Global
{
    public partial class Functions
    {
        
        /// <summary>
        /// The steps run in a fixed order: the reset block, then brought-forward seeding, then
        /// trade replay. Replayed trades therefore land on tables that hold only the positions
        /// seeded in this run. Exchange must match a case label exactly, for example "NSEFO"; an
        /// unmatched value skips seeding and replay with no error. A vtype other than "PEAK" or
        /// "EXPEAK" skips both reset paths, but the replay switch still runs against the existing
        /// tables.
        /// </summary>
        public static void GetCalculatepeakmargin(string vtype, string Exchange)
        { 
            // Client-level path: drop this exchange's client peak results, empty the netting
            // tables, then recreate brought-forward positions from the stored client rows.
            if (vtype == "PEAK")
            { 
                // The null checks let this run before the shared tables exist; a null table is
                // skipped here, not created.
                if (Variables.cPeakMarginClient != null)
                {
                    PeakMarginClient pmclient = null;
                    // Only entries whose Segment equals the exchange are removed, so peak results
                    // held for other exchanges stay in place.
                    foreach (var f in Variables.cPeakMarginClient.Where(f => f.Value.Segment == Exchange).Select(f => f.Key))
                    {
                        // TryRemove returns false when the key is already gone, so a key that
                        // vanished between the filter and the removal is simply skipped; the
                        // removed value is discarded either way.
                        if (Variables.cPeakMarginClient.TryRemove(f, out pmclient))
                            pmclient = null;
                        ;
                    }
                }

                // These tables are emptied in full rather than by segment, so netting data held
                // for other exchanges is gone as well until those exchanges are rebuilt.
                if (Variables.cPFONETPosition != null)
                {
                    Variables.cPFONETPosition.Clear();
                }

                if (Variables.cPeakMarginTable != null)
                {
                    Variables.cPeakMarginTable.Clear();
                }

                if (Variables.cPEQNETPosition != null)
                {
                    Variables.cPEQNETPosition.Clear();
                }

                // Only rows whose Exch equals the requested exchange are seeded, and each row's dr
                // is handed to a fresh trade object of the matching class.
                foreach (var dr in Variables.cBfclntrow.Where(x => x.Exch == Exchange))
                {
                    // There is no case for NSEEQ, BSEEQ or MCXEQ and no default, so in PEAK mode
                    // such rows create no brought-forward position; the equity replay below still
                    // runs.
                    switch (Exchange)
                    {
                        case "NSEFO":
                            NSEFOTrade nse = new NSEFOTrade();
                            nse.bfpostioncreate(dr.dr);
                            break;
                        case "BSEFO":
                            BSEFOTrade bse = new BSEFOTrade();
                            bse.bfpostioncreate(dr.dr);
                            break;
                        // The trade class follows the exchange string, and a new instance is made
                        // for each row.
                        case "MCXFO":
                            MCXFOTrade mcx = new MCXFOTrade();
                            mcx.bfpostioncreate(dr.dr);
                            break;
                        case "NSECD":
                            NSECDTrade nsec = new NSECDTrade();
                            nsec.bfpostioncreate(dr.dr);
                            break;
                        case "BSECD":
                            BSECDTrade bsec = new BSECDTrade();
                            bsec.bfpostioncreate(dr.dr);
                            break;
                        case "MCXCD":
                            MCXCDTrade mcxc = new MCXCDTrade();
                            mcxc.bfpostioncreate(dr.dr);
                            break;
                        case "MCX":
                            MCXTrade mc = new MCXTrade();
                            mc.bfpostioncreate(dr.dr);
                            break;
                        case "NCDEX":
                            NCDEXTrade ncdex = new NCDEXTrade();
                            ncdex.bfpostioncreate(dr.dr);
                            break;
                        case "DGCX":
                            DGCXTrade dgcx = new DGCXTrade();
                            dgcx.bfpostioncreate(dr.dr);
                            break;
                    }
                }
            }
            else if (vtype == "EXPEAK")
            {
                // In exchange-level mode only the entry keyed by this exchange is removed. The key
                // must equal the exchange exactly.
                if (Variables.cPeakMarginSegment != null)
                {
                    PeakMarginSegment pms = null;
                    // When no entry has this exact key, TryRemove leaves the dictionary unchanged
                    // and pms null, so a missing segment is not an error.
                    Variables.cPeakMarginSegment.TryRemove(Exchange, out pms);
                    ;
                }
                // As in the PEAK path, these tables are cleared for every exchange, not just this
                // one; cPEQNETPosition is cleared by both paths.
                if (Variables.cPFONETPositionExchange != null)
                {
                    Variables.cPFONETPositionExchange.Clear();
                }

                if (Variables.cPeakExchangeMarginTable != null)
                {
                    Variables.cPeakExchangeMarginTable.Clear();
                }

                if (Variables.cPEQNETPosition != null)
                {
                    Variables.cPEQNETPosition.Clear();
                }

                // A null list is replaced by an empty one, so the loop below runs zero times and
                // later readers find an empty list instead of null.
                if (Variables.cBFexchrow == null)
                {
                    Variables.cBFexchrow = new List<brfow>();
                }

                foreach (var dr in Variables.cBFexchrow)
                {
                    // The EXCHANGE column is turned into a string and compared with ordinal,
                    // case-sensitive equality, so "nsefo" would not match "NSEFO".
                    if (dr.dr["EXCHANGE"].ToString() == Exchange)
                    {
                        // The new object is not stored; this step contributes whatever the
                        // FONETPosition constructor records for the row and exchange.
                        FONETPosition fOnet = new FONETPosition(dr.dr,Exchange);
                    }
                }
            }

            // Replay step shared by both vtype values; each trade's peak method receives vtype, so
            // the mode decides what the trade object updates.
            switch (Exchange)
            {
                case "NSEFO":
                    // When the BSEFO list is empty, only NSEFO trades are replayed, in list order,
                    // even if clg is set and MCXFO holds trades.
                    if (Variables.cBSEFOTrade.Count == 0)
                    {
                        foreach (var a in Variables.cNSEFOTrade)
                        {
                            a.AddToNetPositionForPeakMargin(vtype);
                        }
                    }
                    else
                    {
                        // With clg set, the three FO lists are replayed together; without it, only
                        // the NSEFO list is replayed.
                        if (Variables.clg != null)
                        {
                            // Taking distinct times per list first keeps the combined timeline
                            // small; the second Distinct then removes times shared across lists.
                            var NSETime = Variables.cNSEFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                            var BSETime = Variables.cBSEFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                            var MCXTime = Variables.cMCXFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                            // Each distinct time is group-joined to all three lists, giving a
                            // possibly empty list per exchange, and the groups are then sorted by
                            // time. Example: NSEFO trades at 09:15 and 09:20, a BSEFO trade at
                            // 09:20 and no MCXFO trades give two groups. The 09:15 group replays
                            // one NSEFO trade, and the 09:20 group replays the NSEFO trade then
                            // the BSEFO trade.
                            foreach (var x in (from t in NSETime.Concat(BSETime).Concat(MCXTime).Distinct().ToList()
                                    join n in Variables.cNSEFOTrade on t equals n.TradeTime into n1
                                    join b in Variables.cBSEFOTrade on t equals b.TradeTime into b1
                                    join m in Variables.cMCXFOTrade on t equals m.TradeTime into m1
                                    select new PEAKFOTRADE { tt = t, nt = n1.ToList(), bt = b1.ToList(), mt = m1.ToList() })
                                .OrderBy(x => x.tt))
                            {
                                // Within one time slot the order is fixed: NSE-list trades, then
                                // BSE-list, then MCX-list, each in its source list order, since
                                // the group join keeps inner order.
                                foreach (var y in x.nt)
                                {
                                    y.AddToNetPositionForPeakMargin(vtype);
                                }

                                foreach (var y in x.bt)
                                {
                                    y.AddToNetPositionForPeakMargin(vtype);
                                }

                                foreach (var y in x.mt)
                                {
                                    y.AddToNetPositionForPeakMargin(vtype);
                                }
                            }
                        }
                        else
                        {
                            // With clg null and BSEFO trades present, this is the same single-list
                            // replay as the empty-BSEFO case.
                            foreach (var a in Variables.cNSEFOTrade)
                            {
                                a.AddToNetPositionForPeakMargin(vtype);
                            }
                        }
                    }

                    break;
                case "BSEFO":
                    // BSEFO has no empty-list check; with clg set it runs the same three-list FO
                    // merge as NSEFO, so NSEFO and MCXFO trades are replayed too.
                    if (Variables.clg != null)
                    {
                        var NSETime = Variables.cNSEFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var BSETime = Variables.cBSEFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var MCXTime = Variables.cMCXFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                        foreach (var x in (from t in NSETime.Concat(BSETime).Concat(MCXTime).Distinct().ToList()
                                join n in Variables.cNSEFOTrade on t equals n.TradeTime into n1
                                join b in Variables.cBSEFOTrade on t equals b.TradeTime into b1
                                join m in Variables.cMCXFOTrade on t equals m.TradeTime into m1
                                select new PEAKFOTRADE { tt = t, nt = n1.ToList(), bt = b1.ToList(), mt = m1.ToList() })
                            .OrderBy(x => x.tt))
                        {
                            foreach (var y in x.nt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }

                            foreach (var y in x.bt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }

                            foreach (var y in x.mt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }
                        }
                    }
                    else
                    {
                        // ToArray copies the list first, so the loop walks the trades present at
                        // the start even if the list changes during the calls.
                        foreach (var a in Variables.cBSEFOTrade.ToArray())
                        {
                            a.AddToNetPositionForPeakMargin(vtype);
                        }
                    }

                    break;
                case "MCXFO":
                    // MCXFO mirrors BSEFO: the merged FO replay when clg is set, otherwise only
                    // its own list.
                    if (Variables.clg != null)
                    {
                        var NSETime = Variables.cNSEFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var BSETime = Variables.cBSEFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var MCXTime = Variables.cMCXFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                        foreach (var x in (from t in NSETime.Concat(BSETime).Concat(MCXTime).Distinct().ToList()
                                join n in Variables.cNSEFOTrade on t equals n.TradeTime into n1
                                join b in Variables.cBSEFOTrade on t equals b.TradeTime into b1
                                join m in Variables.cMCXFOTrade on t equals m.TradeTime into m1
                                select new PEAKFOTRADE { tt = t, nt = n1.ToList(), bt = b1.ToList(), mt = m1.ToList() })
                            .OrderBy(x => x.tt))
                        {
                            foreach (var y in x.nt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }

                            foreach (var y in x.bt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }

                            foreach (var y in x.mt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }
                        }
                    }
                    else
                    {
                        foreach (var a in Variables.cMCXFOTrade.ToArray())
                        {
                            a.AddToNetPositionForPeakMargin(vtype);
                        }
                    }

                    break;
                case "MCX":
                    // MCX, NCDEX and DGCX have no sibling lists and never use the clg merge; each
                    // replays only its own list from a ToArray copy.
                    foreach (var a in Variables.cMCXTrade.ToArray())
                    {
                        a.AddToNetPositionForPeakMargin(vtype);
                    }

                    break;
                case "NSECD":
                    // The CD cases apply the same merge to the NSECD, BSECD and MCXCD lists,
                    // grouped as PEAKCDTRADE; without clg, each case replays only its own list.
                    if (Variables.clg != null)
                    {
                        var NSETime = Variables.cNSECDTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var BSETime = Variables.cBSECDTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var MCXTime = Variables.cMCXCDTrade.Select(x => x.TradeTime).Distinct().ToList();
                        foreach (var x in (from t in NSETime.Concat(BSETime).Concat(MCXTime).Distinct().ToList()
                                join n in Variables.cNSECDTrade on t equals n.TradeTime into n1
                                join b in Variables.cBSECDTrade on t equals b.TradeTime into b1
                                join m in Variables.cMCXCDTrade on t equals m.TradeTime into m1
                                select new PEAKCDTRADE { tt = t, nt = n1.ToList(), bt = b1.ToList(), mt = m1.ToList() })
                            .OrderBy(x => x.tt))
                        {
                            foreach (var y in x.nt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }

                            foreach (var y in x.bt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }

                            foreach (var y in x.mt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }
                        }
                    }
                    else
                    {
                        foreach (var a in Variables.cNSECDTrade.ToArray())
                        {
                            a.AddToNetPositionForPeakMargin(vtype);
                        }
                    }

                    break;
                case "MCXCD":
                    if (Variables.clg != null)
                    {
                        // MCXCD and BSECD use the same CD merge as NSECD, so with clg set, asking
                        // for any of the three replays all three CD lists.
                        var NSETime = Variables.cNSECDTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var BSETime = Variables.cBSECDTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var MCXTime = Variables.cMCXCDTrade.Select(x => x.TradeTime).Distinct().ToList();
                        foreach (var x in (from t in NSETime.Concat(BSETime).Concat(MCXTime).Distinct().ToList()
                                join n in Variables.cNSECDTrade on t equals n.TradeTime into n1
                                join b in Variables.cBSECDTrade on t equals b.TradeTime into b1
                                join m in Variables.cMCXCDTrade on t equals m.TradeTime into m1
                                select new PEAKCDTRADE { tt = t, nt = n1.ToList(), bt = b1.ToList(), mt = m1.ToList() })
                            .OrderBy(x => x.tt))
                        {
                            foreach (var y in x.nt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }

                            foreach (var y in x.bt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }

                            foreach (var y in x.mt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }
                        }
                    }
                    else
                    {
                        foreach (var a in Variables.cMCXCDTrade.ToArray())
                        {
                            a.AddToNetPositionForPeakMargin(vtype);
                        }
                    }

                    break;
                case "BSECD":
                    if (Variables.clg != null)
                    {
                        var NSETime = Variables.cNSECDTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var BSETime = Variables.cBSECDTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var MCXTime = Variables.cMCXCDTrade.Select(x => x.TradeTime).Distinct().ToList();
                        foreach (var x in (from t in NSETime.Concat(BSETime).Concat(MCXTime).Distinct().ToList()
                                join n in Variables.cNSECDTrade on t equals n.TradeTime into n1
                                join b in Variables.cBSECDTrade on t equals b.TradeTime into b1
                                join m in Variables.cMCXCDTrade on t equals m.TradeTime into m1
                                select new PEAKCDTRADE { tt = t, nt = n1.ToList(), bt = b1.ToList(), mt = m1.ToList() })
                            .OrderBy(x => x.tt))
                        {
                            foreach (var y in x.nt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }

                            foreach (var y in x.bt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }

                            foreach (var y in x.mt)
                            {
                                y.AddToNetPositionForPeakMargin(vtype);
                            }
                        }
                    }
                    else
                    {
                        foreach (var a in Variables.cBSECDTrade.ToArray())
                        {
                            a.AddToNetPositionForPeakMargin(vtype);
                        }
                    }

                    break;
                case "NCDEX":
                    foreach (var a in Variables.cNCDEXTrade.ToArray())
                    {
                        a.AddToNetPositionForPeakMargin(vtype);
                    }

                    break;
                case "DGCX":
                    foreach (var a in Variables.cDGCXTrade.ToArray())
                    {
                        a.AddToNetPositionForPeakMargin(vtype);
                    }

                    break;
                // The EQ cases merge the NSEEQ, BSEEQ and MCXEQ lists as PEAKCMTRADE. They call
                // AddToNetPositionPeak rather than the AddToNetPositionForPeakMargin used by the
                // FO, CD and commodity cases.
                case "NSEEQ":
                    if (Variables.clg != null)
                    {
                        var NSETime = Variables.cNSEEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var BSETime = Variables.cBSEEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var MCXTime = Variables.cMCXEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                        foreach (var x in (from t in NSETime.Concat(BSETime).Concat(MCXTime).Distinct().ToList()
                                join n in Variables.cNSEEQTrade on t equals n.TradeTime into n1
                                join b in Variables.cBSEEQTrade on t equals b.TradeTime into b1
                                join m in Variables.cMCXEQTrade on t equals m.TradeTime into m1
                                select new PEAKCMTRADE { tt = t, nt = n1.ToList(), bt = b1.ToList(), mt = m1.ToList() })
                            .OrderBy(x => x.tt))
                        {
                            foreach (var y in x.nt)
                            {
                                // Same slot order as the FO merge: for each time, NSEEQ trades
                                // first, then BSEEQ, then MCXEQ.
                                y.AddToNetPositionPeak(vtype);
                            }

                            foreach (var y in x.bt)
                            {
                                y.AddToNetPositionPeak(vtype);
                            }

                            foreach (var y in x.mt)
                            {
                                y.AddToNetPositionPeak(vtype);
                            }
                        }
                    }
                    else
                    {
                        // Without clg, only the NSEEQ list is replayed, taken as a snapshot
                        // through ToArray.
                        foreach (var a in Variables.cNSEEQTrade.ToArray())
                        {
                            a.AddToNetPositionPeak(vtype);
                        }
                    }

                    break;
                case "BSEEQ":
                    if (Variables.clg != null)
                    {
                        var NSETime = Variables.cNSEEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var BSETime = Variables.cBSEEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var MCXTime = Variables.cMCXEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                        // BSEEQ and MCXEQ share the EQ merge, so with clg set, asking for any EQ
                        // exchange replays all three EQ lists in time order.
                        foreach (var x in (from t in NSETime.Concat(BSETime).Concat(MCXTime).Distinct().ToList()
                                join n in Variables.cNSEEQTrade on t equals n.TradeTime into n1
                                join b in Variables.cBSEEQTrade on t equals b.TradeTime into b1
                                join m in Variables.cMCXEQTrade on t equals m.TradeTime into m1
                                select new PEAKCMTRADE { tt = t, nt = n1.ToList(), bt = b1.ToList(), mt = m1.ToList() })
                            .OrderBy(x => x.tt))
                        {
                            foreach (var y in x.nt)
                            {
                                y.AddToNetPositionPeak(vtype);
                            }

                            foreach (var y in x.bt)
                            {
                                y.AddToNetPositionPeak(vtype);
                            }

                            foreach (var y in x.mt)
                            {
                                y.AddToNetPositionPeak(vtype);
                            }
                        }
                    }
                    else
                    {
                        foreach (var a in Variables.cBSEEQTrade.ToArray())
                        {
                            a.AddToNetPositionPeak(vtype);
                        }
                    }

                    break;
                case "MCXEQ":
                    if (Variables.clg != null)
                    {
                        var NSETime = Variables.cNSEEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var BSETime = Variables.cBSEEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var MCXTime = Variables.cMCXEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                        foreach (var x in (from t in NSETime.Concat(BSETime).Concat(MCXTime).Distinct().ToList()
                                join n in Variables.cNSEEQTrade on t equals n.TradeTime into n1
                                join b in Variables.cBSEEQTrade on t equals b.TradeTime into b1
                                join m in Variables.cMCXEQTrade on t equals m.TradeTime into m1
                                select new PEAKCMTRADE { tt = t, nt = n1.ToList(), bt = b1.ToList(), mt = m1.ToList() })
                            .OrderBy(x => x.tt))
                        {
                            foreach (var y in x.nt)
                            {
                                y.AddToNetPositionPeak(vtype);
                            }

                            foreach (var y in x.bt)
                            {
                                y.AddToNetPositionPeak(vtype);
                            }

                            foreach (var y in x.mt)
                            {
                                y.AddToNetPositionPeak(vtype);
                            }
                        }
                    }
                    else
                    {
                        // Without clg, MCXEQ replays only its own list, copied with ToArray before
                        // the loop.
                        foreach (var a in Variables.cMCXEQTrade.ToArray())
                        {
                            a.AddToNetPositionPeak(vtype);
                        }
                    }

                    break;
            }
        }
    }
}
