/*
 * Rebuilds peak-margin state for one exchange by clearing old results, loading brought-forward
 * positions, recalculating margin once, and then replaying the day's trades in order. Old state
 * for the exchange is dropped from cPeakMarginSegment and cPeakMarginClient, while the shared
 * position and margin tables are emptied for every exchange. Brought-forward rows from cBfclntrow
 * go through the exchange's trade type, and rows in cBFexchrow go through FONETPosition, with
 * Variables.BODInprogress raised during that load. After RecalculateMarginPeak, each trade is
 * passed to its peak-margin net-position method. F&O, currency and equity segments can be replayed
 * on one shared timeline across NSE, BSE and MCX when Variables.clg is set.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RMS.Logs;
using RMS.Masters;
using RMS.Reports;
using RMS.Trades;

namespace RMS.Global {
    public partial class Functions {
        #region Peak Margin Methods
        /// <summary>
        /// Calculates peak margin for Futures and Equity Exchange Segments for the specified Exchange
        /// </summary>
        public static void GetCalculatepeakmargin(string Exchange) {
            #region Variable Initialization
            // Counts trades replayed in this call and feeds only the progress text in
            // Variables.nPacketpeak. In the combined-timeline branches it counts trades from all
            // three exchanges, so a BSEFO call replaying 3 NSE and 2 BSE trades ends at "BSEFO
            // TRADE PROCESSED :5".
            long sFOTrade = 0;
            PeakMarginSegment RemoveError;
            //This is to clear the previous values if there are any leftover, in case if we call the method for same exchange more than once
            if(Variables.cPeakMarginSegment != null) {
                RemoveError = null;
                // TryRemove returns false and leaves the dictionary unchanged when Exchange has no
                // entry, so a first call for an exchange does not fail here. The removed value is
                // not used.
                Variables.cPeakMarginSegment.TryRemove(Exchange, out RemoveError);
            }
            if(Variables.cPeakMarginClient != null) {
                PeakMarginClient RemoveErrorClient = null;
                // Where is lazy, so this loop walks the live ConcurrentDictionary while TryRemove
                // deletes from it. ConcurrentDictionary's enumerator tolerates changes made during
                // enumeration. The match is an exact string comparison on Segment.
                foreach(string key in Variables.cPeakMarginClient.Where(x => x.Value.Segment == Exchange).Select(x => x.Key)) {
                    // Only this exchange's entries are removed: for "MCX", the "MCXFO", "MCXCD" and
                    // "MCXEQ" entries stay.
                    if(Variables.cPeakMarginClient.TryRemove(key, out RemoveErrorClient)) {
                        RemoveErrorClient = null;
                    }
                }
            }
            // Unlike the two removals above, these clears are not filtered by Exchange. Calling
            // this for one exchange empties the net positions and margin tables held for every
            // exchange.
            if(Variables.cPFONETPosition != null) { Variables.cPFONETPosition.Clear(); }
            if(Variables.cPeakMarginTable != null) { Variables.cPeakMarginTable.Clear(); }
            if(Variables.cPEQNETPosition != null) { Variables.cPEQNETPosition.Clear(); }
            if(Variables.cPFONETPositionExchange != null) { Variables.cPFONETPositionExchange.Clear(); }
            if(Variables.cPeakExchangeMarginTable != null) { Variables.cPeakExchangeMarginTable.Clear(); }
            if(Variables.cPEQNETPosition != null) { Variables.cPEQNETPosition.Clear(); }
            // The foreach over cBFexchrow further down would throw on a null list, so an empty
            // list is created when none exists.
            if(Variables.cBFexchrow == null) {
                Variables.cBFexchrow = new List<Trades.brfow>();
            }
            // The flag stays raised while brought-forward rows are loaded and is lowered before
            // the margin recalculation below.
            Variables.BODInprogress = true;
            // Only client rows tagged with this exchange are used. Exchanges without a case below,
            // such as the equity segments, create nothing from these rows.
            foreach(Trades.brfow ExchangeData in Variables.cBfclntrow.Where(x => x.Exch == Exchange)) {
                // Every row reaching this point has Exch equal to Exchange, so switching on the
                // parameter picks the same trade type as the row would. A new trade object is made
                // per row, and only bfpostioncreate is called on it.
                switch(Exchange) {
                case "NSEFO":
                    NSEFOTrade nsefotrade = new NSEFOTrade();
                    nsefotrade.bfpostioncreate(ExchangeData.dr);
                    break;
                case "BSEFO":
                    BSEFOTrade bsefotrade = new BSEFOTrade();
                    bsefotrade.bfpostioncreate(ExchangeData.dr);
                    break;
                case "MCXFO":
                    MCXFOTrade mcxfotrade = new MCXFOTrade();
                    mcxfotrade.bfpostioncreate(ExchangeData.dr);
                    break;
                case "NSECD":
                    NSECDTrade nsefodcurtrade = new NSECDTrade();
                    nsefodcurtrade.bfpostioncreate(ExchangeData.dr);
                    break;
                case "BSECD":
                    BSECDTrade bsefotcurtrade = new BSECDTrade();
                    bsefotcurtrade.bfpostioncreate(ExchangeData.dr);
                    break;
                case "MCXCD":
                    MCXCDTrade mcxfocurtrade = new MCXCDTrade();
                    mcxfocurtrade.bfpostioncreate(ExchangeData.dr);
                    break;
                case "MCX":
                    MCXTrade mcxtrade = new MCXTrade();
                    mcxtrade.bfpostioncreate(ExchangeData.dr);
                    break;
                case "NCDEX":
                    NCDEXTrade ncdextrade = new NCDEXTrade();
                    ncdextrade.bfpostioncreate(ExchangeData.dr);
                    break;
                case "DGCX":
                    DGCXTrade dgcxtrade = new DGCXTrade();
                    dgcxtrade.bfpostioncreate(ExchangeData.dr);
                    break;

                }
            }
            // This second pass reads cBFexchrow rather than cBfclntrow and filters on the row's
            // EXCHANGE column through ToString. A DBNull value becomes an empty string and never
            // matches. DataRow's indexer throws if the column is absent.
            foreach(Trades.brfow preRow in Variables.cBFexchrow) {
                if(preRow.dr["EXCHANGE"].ToString() == Exchange) {
                    // The constructed object is not stored here.
                    new FONETPosition(preRow.dr, Exchange);
                }
            }
            Variables.BODInprogress = false;

            // Runs once, after every brought-forward position for this exchange is in place and
            // before any trade of the day is replayed.
            RecalculateMarginPeak();
            switch(Exchange) {
            case "NSEFO":
                // Chooses the path by whether any BSE F&O trades are loaded, not by clg. When the
                // BSE list is empty, only NSE F&O trades are replayed here, even if clg is set and
                // MCX F&O trades exist.
                if(Variables.cBSEFOTrade.Count == 0) {
                    LogWriter.WriteLog("SPEED");
                    // With FPEAK "N", trades are applied in the collection's own order without
                    // sorting.
                    if(Variables.para["FPEAK"] == "N") {
                        foreach(Trades.NSEFOTrade nsefotrade in Variables.cNSEFOTrade) {
                            nsefotrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                    } else {
                        // Sorted by TradeTime, then Symbol, then ClientCode. TradeTime values are
                        // compared as strings, so "10:00:00" sorts before "9:15:00". Times order
                        // correctly only when they share one fixed-width format.
                        NSEFOTrade[] sortedTrades = (Variables.cNSEFOTrade.OrderBy(x => x.TradeTime).ThenBy(x => x.Symbol).ThenBy(x => x.ClientCode)).ToArray();
                        for(int i = 0; i < sortedTrades.Length; i++) {
                            try {
                                // BODInprogress is true for a trade only when the next sorted
                                // trade has the same Symbol and ClientCode. It is false on the
                                // last trade of each such run and on the final trade. Example:
                                // (X,C1), (X,C1), (Y,C1) give true, false, false. Because time
                                // sorts first, two X/C1 trades separated by another trade at an
                                // in-between time form separate runs.
                                if((i + 1 < sortedTrades.Length) && (sortedTrades[i + 1] != null) && (sortedTrades[i].Symbol == sortedTrades[i + 1].Symbol) && (sortedTrades[i].ClientCode == sortedTrades[i + 1].ClientCode)) {
                                    Variables.BODInprogress = true;
                                } else {
                                    Variables.BODInprogress = false;
                                }
                                // The try makes a failing trade skip only itself: its counter
                                // increment is lost and replay continues with the next trade. The
                                // flag set above keeps whatever value it was given for that trade.
                                sortedTrades[i].AddToNetPositionForPeakMargin();
                                sFOTrade++;
                                Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                            } catch(Exception) { }
                        }
                    }
                } else if(Variables.clg != null) {
                    // This branch is reached only when BSE F&O trades exist and clg is set. It
                    // replays NSE, BSE and MCX F&O trades together on one timeline.
                    if(Variables.para["FPEAK"] == "N") {
                        // Each list holds the distinct trade times of one exchange. They are
                        // concatenated and de-duplicated below, so every time that occurs on any
                        // of the three exchanges appears exactly once.
                        List<string> tQueryNSEFO = Variables.cNSEFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                        List<string> tQueryBSEFO = Variables.cBSEFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                        List<string> tQueryMCXFO = Variables.cMCXFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                        // Each `join … into` is a group join, so every time gets the full list of
                        // that exchange's trades at it, possibly empty. Example: NSE has a trade
                        // at "10:00:01", and BSE has trades at "10:00:01" and "10:00:02". That
                        // gives two groups: the first with one NSE and one BSE trade, the second
                        // with one BSE trade and empty NSE and MCX lists.
                        var tQ = from t in tQueryNSEFO.Concat(tQueryBSEFO).Concat(tQueryMCXFO).Distinct()
                                 join n1 in Variables.cNSEFOTrade on t equals n1.TradeTime into a
                                 join b1 in Variables.cBSEFOTrade on t equals b1.TradeTime into b
                                 join m1 in Variables.cMCXFOTrade on t equals m1.TradeTime into c
                                 select new PEAKFOTRADE { tt = t, nt = a.ToList(), bt = b.ToList(), mt = c.ToList() };
                        // Groups are applied in string order of their time. Within one time, all
                        // NSE trades go first, then BSE, then MCX, so a time's cross-exchange
                        // trades are applied before the next time begins.
                        foreach(PEAKFOTRADE fg in tQ.ToList().OrderBy(x => x.tt)) {
                            foreach(NSEFOTrade nsefotrade in fg.nt) {
                                nsefotrade.AddToNetPositionForPeakMargin();
                                sFOTrade++;
                                Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                            }
                            foreach(BSEFOTrade bsefotrade in fg.bt) {
                                bsefotrade.AddToNetPositionForPeakMargin();
                                sFOTrade++;
                                Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                            }
                            foreach(MCXFOTrade mcxfotrade in fg.mt) {
                                mcxfotrade.AddToNetPositionForPeakMargin();
                                sFOTrade++;
                                Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                            }
                        }
                    } else {
                        // Same combined timeline as above. The only difference is that each time's
                        // NSE trades get the symbol/client sort and the BODInprogress run flag.
                        List<string> tQueryNSEFO = Variables.cNSEFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                        List<string> tQueryBSEFO = Variables.cBSEFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                        List<string> tQueryMCXFO = Variables.cMCXFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                        var tQ = from t in tQueryNSEFO.Concat(tQueryBSEFO).Concat(tQueryMCXFO).Distinct()
                                 join n1 in Variables.cNSEFOTrade on t equals n1.TradeTime into a
                                 join b1 in Variables.cBSEFOTrade on t equals b1.TradeTime into b
                                 join m1 in Variables.cMCXFOTrade on t equals m1.TradeTime into c
                                 select new PEAKFOTRADE { tt = t, nt = a.ToList(), bt = b.ToList(), mt = c.ToList() };
                        foreach(PEAKFOTRADE fg in tQ.ToList().OrderBy(x => x.tt)) {
                            // Every trade in fg.nt has the same TradeTime, so this ordering is
                            // effectively by Symbol and then ClientCode within that instant.
                            NSEFOTrade[] sortedTrades = (fg.nt.OrderBy(x => x.TradeTime).ThenBy(x => x.Symbol).ThenBy(x => x.ClientCode)).ToArray();
                            for(int i = 0; i < sortedTrades.Length; i++) {
                                try {
                                    // The same run rule as the single-exchange path applies, but
                                    // runs never cross time groups. The last NSE trade of each
                                    // group always gets false.
                                    if((i + 1 < sortedTrades.Length) && (sortedTrades[i + 1] != null) && (sortedTrades[i].Symbol == sortedTrades[i + 1].Symbol) && (sortedTrades[i].ClientCode == sortedTrades[i + 1].ClientCode)) {
                                        Variables.BODInprogress = true;
                                    } else {
                                        Variables.BODInprogress = false;
                                    }
                                    sortedTrades[i].AddToNetPositionForPeakMargin();
                                    sFOTrade++;
                                    Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                                } catch(Exception) { }
                            }
                            // BSE and MCX trades in the group are applied without touching
                            // BODInprogress. They see whatever value the last NSE trade of the
                            // group left, or the earlier value when the group has no NSE trades.
                            foreach(BSEFOTrade bsefotrade in fg.bt) {
                                bsefotrade.AddToNetPositionForPeakMargin();
                                sFOTrade++;
                                Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                            }
                            foreach(MCXFOTrade mcxfotrade in fg.mt) {
                                mcxfotrade.AddToNetPositionForPeakMargin();
                                sFOTrade++;
                                Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                            }
                        }
                    }
                } else {
                    // Reached when BSE F&O trades exist but clg is null. Only NSE F&O trades are
                    // replayed, in collection order, and the counter and progress text are not
                    // updated.
                    foreach(NSEFOTrade nsefotrade in Variables.cNSEFOTrade) {
                        nsefotrade.AddToNetPositionForPeakMargin();
                    }
                }
                break;
            case "BSEFO":
                // With clg set, a BSEFO call replays the same three-exchange F&O timeline as
                // NSEFO, so NSE and MCX trades are applied too.
                if(Variables.clg != null) {

                    List<string> tQueryNSEFO = Variables.cNSEFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryBSEFO = Variables.cBSEFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryMCXFO = Variables.cMCXFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                    var tQ = from t in tQueryNSEFO.Concat(tQueryBSEFO).Concat(tQueryMCXFO).Distinct()
                             join n1 in Variables.cNSEFOTrade on t equals n1.TradeTime into a
                             join b1 in Variables.cBSEFOTrade on t equals b1.TradeTime into b
                             join m1 in Variables.cMCXFOTrade on t equals m1.TradeTime into c
                             select new PEAKFOTRADE { tt = t, nt = a.ToList(), bt = b.ToList(), mt = c.ToList() };
                    foreach(PEAKFOTRADE fg in tQ.ToList().OrderBy(x => x.tt)) {
                        foreach(NSEFOTrade nsefotrade in fg.nt) {
                            nsefotrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(BSEFOTrade bsefotrade in fg.bt) {
                            bsefotrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(MCXFOTrade mcxfotrade in fg.mt) {
                            mcxfotrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                    }
                } else {
                    // ToArray snapshots the collection, so the loop walks a fixed copy while the
                    // trades are applied. No progress is reported on this path.
                    foreach(BSEFOTrade bsefotrade in Variables.cBSEFOTrade.ToArray()) {
                        bsefotrade.AddToNetPositionForPeakMargin();
                    }
                }
                break;
            case "MCXFO":
                // Same combined F&O timeline as the NSEFO and BSEFO cases when clg is set.
                if(Variables.clg != null) {
                    List<string> tQueryNSEFO = Variables.cNSEFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryBSEFO = Variables.cBSEFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryMCXFO = Variables.cMCXFOTrade.Select(x => x.TradeTime).Distinct().ToList();
                    var tQ = from t in tQueryNSEFO.Concat(tQueryBSEFO).Concat(tQueryMCXFO).Distinct()
                             join n1 in Variables.cNSEFOTrade on t equals n1.TradeTime into a
                             join b1 in Variables.cBSEFOTrade on t equals b1.TradeTime into b
                             join m1 in Variables.cMCXFOTrade on t equals m1.TradeTime into c
                             select new PEAKFOTRADE { tt = t, nt = a.ToList(), bt = b.ToList(), mt = c.ToList() };
                    foreach(PEAKFOTRADE fg in tQ.ToList().OrderBy(x => x.tt)) {
                        foreach(NSEFOTrade nsefotrade in fg.nt) {
                            nsefotrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(BSEFOTrade bsefotrade in fg.bt) {
                            bsefotrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(MCXFOTrade mcxfotrade in fg.mt) {
                            mcxfotrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                    }
                } else {
                    // Without clg, only MCX F&O trades are replayed, from a snapshot, with
                    // progress reported.
                    foreach(MCXFOTrade mcxfotrade in Variables.cMCXFOTrade.ToArray()) {
                        mcxfotrade.AddToNetPositionForPeakMargin();
                        sFOTrade++;
                        Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                    }
                }
                break;
            case "MCX":
                // MCX trades are replayed on their own. They are ordered by TradeTime, with string
                // comparison as noted above, and there is no clg-dependent cross-exchange path.
                foreach(MCXTrade mcxtrade in Variables.cMCXTrade.OrderBy(x => x.TradeTime).ToArray()) {
                    mcxtrade.AddToNetPositionForPeakMargin();
                    sFOTrade++;
                    Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                }
                break;
            case "NSECD":
                // Currency segments follow the F&O pattern, with the timeline built from NSECD,
                // BSECD and MCXCD trades.
                if(Variables.clg != null) {
                    // Despite the FO-style names, these three lists hold the distinct trade times
                    // of the NSE, BSE and MCX currency collections.
                    List<string> tQueryNSEFO = Variables.cNSECDTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryBSEFO = Variables.cBSECDTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryMCXFO = Variables.cMCXCDTrade.Select(x => x.TradeTime).Distinct().ToList();
                    // Groups currency trades per time into PEAKCDTRADE. The fields match the F&O
                    // grouping: nt for NSE, bt for BSE and mt for MCX.
                    var tQ = from t in tQueryNSEFO.Concat(tQueryBSEFO).Concat(tQueryMCXFO).Distinct()
                             join n1 in Variables.cNSECDTrade on t equals n1.TradeTime into a
                             join b1 in Variables.cBSECDTrade on t equals b1.TradeTime into b
                             join m1 in Variables.cMCXCDTrade on t equals m1.TradeTime into c
                             select new PEAKCDTRADE { tt = t, nt = a.ToList(), bt = b.ToList(), mt = c.ToList() };
                    foreach(PEAKCDTRADE fg in tQ.ToList().OrderBy(x => x.tt)) {
                        foreach(NSECDTrade nsefotrade in fg.nt) {
                            nsefotrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(BSECDTrade bsefotrade in fg.bt) {
                            bsefotrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(MCXCDTrade mcxfotrade in fg.mt) {
                            mcxfotrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                    }
                } else {
                    // Without clg, only NSE currency trades are replayed, from a snapshot.
                    foreach(NSECDTrade nsecdtrade in Variables.cNSECDTrade.ToArray()) {
                        nsecdtrade.AddToNetPositionForPeakMargin();
                        sFOTrade++;
                        Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                    }
                }
                break;
            case "MCXCD":
                // An MCXCD call with clg set replays the same three-exchange currency timeline as
                // NSECD and BSECD.
                if(Variables.clg != null) {
                    List<string> tQueryNSEFO = Variables.cNSECDTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryBSEFO = Variables.cBSECDTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryMCXFO = Variables.cMCXCDTrade.Select(x => x.TradeTime).Distinct().ToList();
                    var tQ = from t in tQueryNSEFO.Concat(tQueryBSEFO).Concat(tQueryMCXFO).Distinct()
                             join n1 in Variables.cNSECDTrade on t equals n1.TradeTime into a
                             join b1 in Variables.cBSECDTrade on t equals b1.TradeTime into b
                             join m1 in Variables.cMCXCDTrade on t equals m1.TradeTime into c
                             select new PEAKCDTRADE { tt = t, nt = a.ToList(), bt = b.ToList(), mt = c.ToList() };
                    foreach(PEAKCDTRADE fg in tQ.ToList().OrderBy(x => x.tt)) {
                        foreach(NSECDTrade nsecdtrade in fg.nt) {
                            nsecdtrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(BSECDTrade bsecdtrade in fg.bt) {
                            bsecdtrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(MCXCDTrade mcxfotrade in fg.mt) {
                            mcxfotrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                    }
                } else {
                    // Without clg, only MCX currency trades are replayed.
                    foreach(MCXCDTrade mcxcdtrade in Variables.cMCXCDTrade.ToArray()) {
                        mcxcdtrade.AddToNetPositionForPeakMargin();
                        sFOTrade++;
                        Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                    }
                }
                break;
            case "BSECD":
                // Same currency timeline as the other two currency cases.
                if(Variables.clg != null) {
                    List<string> tQueryNSEFO = Variables.cNSECDTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryBSEFO = Variables.cBSECDTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryMCXFO = Variables.cMCXCDTrade.Select(x => x.TradeTime).Distinct().ToList();
                    var tQ = from t in tQueryNSEFO.Concat(tQueryBSEFO).Concat(tQueryMCXFO).Distinct()
                             join n1 in Variables.cNSECDTrade on t equals n1.TradeTime into a
                             join b1 in Variables.cBSECDTrade on t equals b1.TradeTime into b
                             join m1 in Variables.cMCXCDTrade on t equals m1.TradeTime into c
                             select new PEAKCDTRADE { tt = t, nt = a.ToList(), bt = b.ToList(), mt = c.ToList() };
                    foreach(PEAKCDTRADE fg in tQ.ToList().OrderBy(x => x.tt)) {
                        foreach(NSECDTrade nsefotrade in fg.nt) {
                            nsefotrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(BSECDTrade bsefotrade in fg.bt) {
                            bsefotrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(MCXCDTrade mcxfotrade in fg.mt) {
                            mcxfotrade.AddToNetPositionForPeakMargin();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                    }
                } else {
                    // Without clg, only BSE currency trades are replayed.
                    foreach(BSECDTrade bsecdtrade in Variables.cBSECDTrade.ToArray()) {
                        bsecdtrade.AddToNetPositionForPeakMargin();
                        sFOTrade++;
                        Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                    }
                }
                break;
            case "NCDEX":
                // NCDEX trades are replayed alone, in collection order, with no time sort and no
                // cross-exchange path.
                foreach(NCDEXTrade ncdextrade in Variables.cNCDEXTrade.ToArray()) {
                    ncdextrade.AddToNetPositionForPeakMargin();
                    sFOTrade++;
                    Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                }
                break;
            case "DGCX":
                // DGCX trades are handled the same way as NCDEX: alone, unsorted, from a snapshot.
                foreach(DGCXTrade dgcxtrade in Variables.cDGCXTrade.ToArray()) {
                    dgcxtrade.AddToNetPositionForPeakMargin();
                    sFOTrade++;
                    Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                }
                break;
            // Equity segments have no case in the brought-forward switch above, so no client
            // brought-forward rows were loaded for them. Their trades go through
            // AddToNetPositionPeak rather than AddToNetPositionForPeakMargin.
            case "NSEEQ":
                if(Variables.clg != null) {
                    // The lists again keep the FO-style names but hold distinct NSE, BSE and MCX
                    // equity trade times. They are grouped per time into PEAKCMTRADE.
                    List<string> tQueryNSEFO = Variables.cNSEEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryBSEFO = Variables.cBSEEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryMCXFO = Variables.cMCXEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                    var tQ = from t in tQueryNSEFO.Concat(tQueryBSEFO).Concat(tQueryMCXFO).Distinct()
                             join n1 in Variables.cNSEEQTrade on t equals n1.TradeTime into a
                             join b1 in Variables.cBSEEQTrade on t equals b1.TradeTime into b
                             join m1 in Variables.cMCXEQTrade on t equals m1.TradeTime into c
                             select new PEAKCMTRADE { tt = t, nt = a.ToList(), bt = b.ToList(), mt = c.ToList() };
                    // Equity groups are applied in time-string order, with NSE, then BSE, then MCX
                    // within a time, and no BODInprogress run flag.
                    foreach(PEAKCMTRADE fg in tQ.ToList().OrderBy(x => x.tt)) {
                        foreach(NSEEQTrade nseeqtrade in fg.nt) {
                            nseeqtrade.AddToNetPositionPeak();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(BSEEQTrade bseeqtrade in fg.bt) {
                            bseeqtrade.AddToNetPositionPeak();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(MCXEQTrade mcxeqtrade in fg.mt) {
                            mcxeqtrade.AddToNetPositionPeak();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                    }
                } else {
                    // Without clg, only NSE equity trades are replayed, from a snapshot, with
                    // progress reported.
                    foreach(NSEEQTrade nseeqtrade in Variables.cNSEEQTrade.ToArray()) {
                        nseeqtrade.AddToNetPositionPeak();
                        sFOTrade++;
                        Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                    }
                }
                break;
            case "BSEEQ":
                // A BSEEQ call with clg set replays the full three-exchange equity timeline.
                if(Variables.clg != null) {
                    List<string> tQueryNSEFO = Variables.cNSEEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryBSEFO = Variables.cBSEEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryMCXFO = Variables.cMCXEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                    var tQ = from t in tQueryNSEFO.Concat(tQueryBSEFO).Concat(tQueryMCXFO).Distinct()
                             join n1 in Variables.cNSEEQTrade on t equals n1.TradeTime into a
                             join b1 in Variables.cBSEEQTrade on t equals b1.TradeTime into b
                             join m1 in Variables.cMCXEQTrade on t equals m1.TradeTime into c
                             select new PEAKCMTRADE { tt = t, nt = a.ToList(), bt = b.ToList(), mt = c.ToList() };
                    foreach(PEAKCMTRADE fg in tQ.ToList().OrderBy(x => x.tt)) {
                        foreach(NSEEQTrade nseeqtrade in fg.nt) {
                            nseeqtrade.AddToNetPositionPeak();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(BSEEQTrade bseeqtrade in fg.bt) {
                            bseeqtrade.AddToNetPositionPeak();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(MCXEQTrade mcxeqtrade in fg.mt) {
                            mcxeqtrade.AddToNetPositionPeak();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                    }
                } else {
                    // Without clg, only BSE equity trades are replayed, and no progress is
                    // reported.
                    foreach(BSEEQTrade bseeqtrade in Variables.cBSEEQTrade.ToArray()) {
                        bseeqtrade.AddToNetPositionPeak();
                    }
                }
                break;
            case "MCXEQ":
                // An MCXEQ call with clg set uses the same combined equity timeline.
                if(Variables.clg != null) {
                    List<string> tQueryNSEFO = Variables.cNSEEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryBSEFO = Variables.cBSEEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                    List<string> tQueryMCXFO = Variables.cMCXEQTrade.Select(x => x.TradeTime).Distinct().ToList();
                    var tQ = from t in tQueryNSEFO.Concat(tQueryBSEFO).Concat(tQueryMCXFO).Distinct()
                             join n1 in Variables.cNSEEQTrade on t equals n1.TradeTime into a
                             join b1 in Variables.cBSEEQTrade on t equals b1.TradeTime into b
                             join m1 in Variables.cMCXEQTrade on t equals m1.TradeTime into c
                             select new PEAKCMTRADE { tt = t, nt = a.ToList(), bt = b.ToList(), mt = c.ToList() };
                    foreach(PEAKCMTRADE fg in tQ.ToList().OrderBy(x => x.tt)) {
                        foreach(NSEEQTrade nseeqtrade in fg.nt) {
                            nseeqtrade.AddToNetPositionPeak();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(BSEEQTrade bseeqtrade in fg.bt) {
                            bseeqtrade.AddToNetPositionPeak();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                        foreach(MCXEQTrade mcxeqtrade in fg.mt) {
                            mcxeqtrade.AddToNetPositionPeak();
                            sFOTrade++;
                            Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                        }
                    }
                } else {
                    // Without clg, only MCX equity trades are replayed, with progress reported.
                    foreach(MCXEQTrade mcxeqtrade in Variables.cMCXEQTrade.ToArray()) {
                        mcxeqtrade.AddToNetPositionPeak();
                        sFOTrade++;
                        Variables.nPacketpeak = Exchange + " TRADE PROCESSED :" + sFOTrade;
                    }
                }
                // Any other Exchange value matches no case, so after the cleanup, brought-forward
                // load and recalculation, no trades are replayed.
                break;

            }
            #endregion
        }
        #endregion
    }
}
