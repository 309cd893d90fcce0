/*
 * Computes CrMarginSpan for one client and segment from the client's MCX net positions. A run,
 * normally through calc under a lock, first rebuilds pos as copies of the client's entries in
 * Variables.cMcxCrossNet. It then books spread units from each offset FUTIDX position onto its
 * gold, silver or metal legs. CalculateSpan next runs MarginCalculater on two views of pos: each
 * position's total units, and its remaining units. The cross or team rule then compares the two
 * span totals, after taking off nov, and stores the result.
 */
using RMS.Global;
using RMS.Logs;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace RMS.Reports
{
    public class McxCrossMargin
    {
        private string _ClientCode;
        private string _Segment;
        /// <summary>
        /// These four totals are overwritten on every run and keep the last run's per-client sums
        /// after the nov step.
        /// </summary>
        private decimal TotalSpanMargin;
        private decimal TotalRemSpanMargin;
        private decimal TotalNov;
        private decimal TotalNovr;
        /// <summary>
        /// Rebuilt on every set-off pass. Keys join client, instrument type, symbol, expiry as
        /// ddMMyyyy, option type, strike with two decimals, and segment. Its values are the objects
        /// CalculateSpan reads.
        /// </summary>
        public ConcurrentDictionary<string, mcxCrossMarginNetpostemp> pos;
        private decimal _CrMarginSpan;
        /// <summary>
        /// list1 holds the total-unit positions and list2 the remaining-unit positions last sent to
        /// MarginCalculater. Each is cleared before it is replaced, so any other holder of the old
        /// list sees it emptied.
        /// </summary>
        public List<FONETPosition> list1;
        public List<FONETPosition> list2;
        /// <summary>
        /// crosssymbol holds the per-symbol margin results for total units, and crosssymbolr holds
        /// them for remaining units.
        /// </summary>
        public List<mcxCrossymbol> crosssymbol;
        public List<mcxCrossymbol> crosssymbolr;
        /// <summary>
        /// Only calc takes this lock; calling CalculateCross or CalculateCrossTeam directly runs
        /// without it.
        /// </summary>
        private object crosslock = new object();
        public McxCrossMargin()
        {

        }
        public decimal CrMarginSpan
        {
            get
            {
                return _CrMarginSpan;
            }
            set
            {
                _CrMarginSpan = value;
            }
        }
        public string Segment
        {
            get
            {
                return _Segment;
            }
            set
            {
                _Segment = value;
            }
        }
        public McxCrossMargin(string Client, string segment)
        {
            _ClientCode = Client;
            _Segment = segment;
        }
        /// <summary>
        /// The team rule runs only for the exact, case-sensitive string TEAM. Any other value, null
        /// included, takes the cross rule.
        /// </summary>
        public void calc(string e)
        {

            lock (crosslock)
            {
                if (e == "TEAM")
                {
                    CalculateCrossTeam();
                }
                else
                {
                    CalculateCross();
                }
            }
        }
        /// <summary>
        /// Runs set-off and both span passes, then turns the total-unit and remaining-unit span
        /// sums into CrMarginSpan.
        /// </summary>
        public void CalculateCross()
        {
            calculatesetoff();
            CalculateSpan();
            // crosssymbol stays null only until a span pass first assigns it. After a later failed
            // pass it is an emptied list instead, so the sums below come to zero.
            if (crosssymbol != null)
            {
                TotalSpanMargin = crosssymbol.Where(x => x.Client == _ClientCode).Sum(x => x.SpanMargin);
                TotalRemSpanMargin = crosssymbolr.Where(x => x.Client == _ClientCode).Sum(x => x.SpanMargin);
                TotalNov = crosssymbol.Where(x => x.Client == _ClientCode).Sum(x => x.nov);
                TotalNovr = crosssymbolr.Where(x => x.Client == _ClientCode).Sum(x => x.nov);
                // nov is taken off only when the result stays above zero. Span 500 with nov 200
                // becomes 300, but span 100 with nov 150 stays 100.
                if ((TotalSpanMargin - TotalNov) > 0)
                {
                    TotalSpanMargin -= TotalNov;
                }
                if ((TotalRemSpanMargin - TotalNovr) > 0)
                {
                    TotalRemSpanMargin -= TotalNovr;
                }
                // The remaining-unit span plus a quarter of the gap. For example, totals 1000 and
                // 600 give 400 × 0.25 + 600 = 700, so CrMarginSpan = 1000 − 700 = 300, which is
                // 75% of the gap.
                decimal totalMargin = ((TotalSpanMargin - TotalRemSpanMargin) * 0.25M) + TotalRemSpanMargin;
                // When the remaining-unit span is at least the total, there is no gap to share.
                // Totals 800 and 900 give −100 × 0.25 + 900 = 875, which is at least 800, so the
                // result is 0.
                if (totalMargin >= TotalSpanMargin)
                {
                    _CrMarginSpan = 0;
                }
                else
                {
                    _CrMarginSpan = TotalSpanMargin - totalMargin;
                }
            }
            else
            {
                _CrMarginSpan = 0.00M;
            }
            if (_CrMarginSpan < 0.00M)
            {
                _CrMarginSpan = 0.00M;
            }
        }
        /// <summary>
        /// Same steps as CalculateCross. It differs only when totalMargin is at least
        /// TotalSpanMargin: then it stores the full TotalSpanMargin instead of zero, so totals 800
        /// and 900 give 800.
        /// </summary>
        public void CalculateCrossTeam()
        {
            calculatesetoff();
            CalculateSpan();
            if (crosssymbol != null)
            {
                TotalSpanMargin = crosssymbol.Where(x => x.Client == _ClientCode).Sum(x => x.SpanMargin);
                TotalRemSpanMargin = crosssymbolr.Where(x => x.Client == _ClientCode).Sum(x => x.SpanMargin);
                TotalNov = crosssymbol.Where(x => x.Client == _ClientCode).Sum(x => x.nov);
                TotalNovr = crosssymbolr.Where(x => x.Client == _ClientCode).Sum(x => x.nov);
                if ((TotalSpanMargin - TotalNov) > 0)
                {
                    TotalSpanMargin -= TotalNov;
                }
                if ((TotalRemSpanMargin - TotalNovr) > 0)
                {
                    TotalRemSpanMargin -= TotalNovr;
                }
                decimal totalMargin = ((TotalSpanMargin - TotalRemSpanMargin) * 0.25M) + TotalRemSpanMargin;
                if (totalMargin >= TotalSpanMargin)
                {
                    _CrMarginSpan = TotalSpanMargin;
                }
                else
                {
                    _CrMarginSpan = TotalSpanMargin - totalMargin;
                }
            }
            else
            {
                _CrMarginSpan = 0.00M;
            }
            // In this rule the clamp can take effect, because a negative TotalSpanMargin can be
            // stored as it is by the branch above.
            if (_CrMarginSpan < 0.00M)
            {
                _CrMarginSpan = 0.00M;
            }
        }
        public string ClientCode
        {
            get
            {
                return _ClientCode;
            }
            set
            {
                _ClientCode = value;
            }
        }


        /// <summary>
        /// Copies the client's entries, so nothing here changes the shared source, and every copy
        /// starts with SpreadUnit 0. It then books spread units for each offset FUTIDX position
        /// onto its legs.
        /// </summary>
        private void calculatesetoff()
        {
            // Reusing the dictionary keeps the same instance for any code holding pos, while Clear
            // drops the last run's copies.
            if (pos == null)
            {
                pos = new ConcurrentDictionary<string, mcxCrossMarginNetpostemp>();
            }
            else
            {
                this.pos.Clear();
            }
            // ToList takes a snapshot of the client's entries before sorting. Entries go in by
            // symbol, then expiry, and when two share a key, TryAdd keeps the first and ignores
            // the rest.
            foreach (mcxCrossMarginNetpos np in Variables.cMcxCrossNet.Values.Where(x => x.ClientCode == this._ClientCode).ToList().OrderBy(x => x.Symbol).ThenBy(x => x.ExpiryDate))
            {

                mcxCrossMarginNetpostemp np1 = new mcxCrossMarginNetpostemp();
                np1.cpn = new ConcurrentDictionary<string, mcxCrossMarginNetpostemp>();
                np1.ClientCode = np.ClientCode;
                np1.ExpiryDate = np.ExpiryDate;
                np1.InstrumentType = np.InstrumentType;
                np1.multiplier = np.multiplier;
                np1.OptionType = np.OptionType;
                np1.Qty = np.Qty;
                np1.Segment = np.Segment;
                np1.Symbol = np.Symbol;
                np1.mktlot = np.mktlot;
                np1.Ratio = np.Ratio;
                np1.Priority = np.Priority;
                np1.StrikePrice = np.StrikePrice;
                np1.SpreadUnit = 0;

                // Legs are copied only when the source holds more than three of them. Otherwise
                // np1.cpn stays an empty dictionary, not null, and the booking step finds no legs.
                if (np.cpn != null && np.cpn.Count > 3)
                {
                    foreach (mcxCrossMarginNetpos ncp in np.cpn.Values)
                    {
                        mcxCrossMarginNetpostemp ncp1 = new mcxCrossMarginNetpostemp();
                        ncp1.cpn = new ConcurrentDictionary<string, mcxCrossMarginNetpostemp>();
                        ncp1.ClientCode = ncp.ClientCode;
                        ncp1.ExpiryDate = ncp.ExpiryDate;
                        ncp1.InstrumentType = ncp.InstrumentType;
                        ncp1.multiplier = ncp.multiplier;
                        ncp1.OptionType = ncp.OptionType;
                        ncp1.Qty = ncp.Qty;
                        ncp1.Segment = ncp.Segment;
                        ncp1.Symbol = ncp.Symbol;
                        ncp1.mktlot = ncp.mktlot;
                        ncp1.Ratio = ncp.Ratio;
                        ncp1.Priority = ncp.Priority;
                        ncp1.StrikePrice = ncp.StrikePrice;
                        ncp1.SpreadUnit = 0;
                        // Leg keys use the fixed suffix FX0.00MCX in place of the leg's own option
                        // type, strike and segment. The booking step looks up pos with the same
                        // string, so each booked leg must have been stored in pos under it, or the
                        // ConcurrentDictionary indexer throws and the run ends.
                        np1.cpn.TryAdd(ncp.ClientCode + ncp.InstrumentType + ncp.Symbol + ncp.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX", ncp1);
                    }
                }

                this.pos.TryAdd(np.ClientCode + np.InstrumentType + np.Symbol + np.ExpiryDate.ToString("ddMMyyyy") + np.OptionType + np.StrikePrice.ToString("0.00") + np.Segment, np1);
            }
            // nn is the object held in pos, so its SpreadUnit is set directly. Each leg in nn.cpn
            // is a separate copy, so its units are also written to pos by key.
            foreach (mcxCrossMarginNetpostemp nn in pos.Values.Where(x => x.InstrumentType == "FUTIDX").ToList().OrderBy(X => X.Symbol).ThenBy(x => x.ExpiryDate))
            {
                // nn.cpn is never null for entries built above, so isoffset alone decides which
                // FUTIDX positions get booked.
                if (nn.cpn != null && nn.isoffset)
                {
                    if (nn.Symbol == "MCXBULLDEX")
                    {
                        // A later leg with the same symbol replaces an earlier one, so at most one
                        // GOLD, GOLDM, SILVER and SILVERM leg is booked for each index position.
                        mcxCrossMarginNetpostemp gold = null; mcxCrossMarginNetpostemp goldm = null; mcxCrossMarginNetpostemp silver = null; mcxCrossMarginNetpostemp silverm = null;
                        foreach (mcxCrossMarginNetpostemp ncp in nn.cpn.Values)
                        {
                            if (ncp.Symbol == "GOLD")
                            {
                                gold = ncp;
                            }
                            else if (ncp.Symbol == "GOLDM")
                            {
                                goldm = ncp;
                            }
                            else if (ncp.Symbol == "SILVER")
                            {
                                silver = (ncp);
                            }
                            else if (ncp.Symbol == "SILVERM")
                            {
                                silverm = (ncp);
                            }
                        }

                        // XUN and Sun are the index position's gold and silver needs. They are
                        // locals, so any part not placed after both legs of a metal is not kept.
                        int XUN = nn.GOLD; int Sun = nn.SILVER;
                        // The offset is read once, here: booking units on the legs changes
                        // offsetunit.
                        double off = nn.offsetunit;
                        // A short GOLD leg flips the sign of the need and of the comparisons. For
                        // example, need 5, gold RemainUnit −3 and goldm RemainUnit −4: XUN becomes
                        // −5, gold gets −3 leaving −2, then goldm gets −2 and XUN is 0.
                        if (gold != null && gold.RemainUnit.IsNegative())
                        {
                            XUN *= -1;
                            if (XUN != 0 && gold != null)
                            {
                                // If the leg holds as much as needed or more, the whole need goes
                                // into SpreadUnit and nothing carries over. If it holds less, its
                                // remaining units are used up and the rest carries over.
                                if (gold.RemainUnit <= XUN)
                                {
                                    gold.SpreadUnit += XUN;
                                    pos[gold.ClientCode + gold.InstrumentType + gold.Symbol + gold.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = gold.SpreadUnit;
                                    XUN = 0;
                                }
                                else if (gold.RemainUnit > XUN)
                                {
                                    XUN -= gold.RemainUnit;
                                    gold.SpreadUnit += gold.RemainUnit;
                                    pos[gold.ClientCode + gold.InstrumentType + gold.Symbol + gold.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = gold.SpreadUnit;
                                }
                            }
                            // GOLDM takes what GOLD did not cover, and uses the sign chosen from
                            // the GOLD leg, not its own.
                            if (XUN != 0 && goldm != null)
                            {
                                if (goldm.RemainUnit <= XUN)
                                {
                                    goldm.SpreadUnit += XUN;
                                    pos[goldm.ClientCode + goldm.InstrumentType + goldm.Symbol + goldm.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = goldm.SpreadUnit;
                                    XUN = 0;
                                }
                                else if (goldm.RemainUnit > XUN)
                                {
                                    XUN -= goldm.RemainUnit;
                                    goldm.SpreadUnit += goldm.RemainUnit;
                                    pos[goldm.ClientCode + goldm.InstrumentType + goldm.Symbol + goldm.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = goldm.SpreadUnit;
                                }
                            }
                        }
                        else
                        {
                            // This branch runs when the GOLD leg is long, flat or missing, so
                            // without a GOLD leg GOLDM is matched with these positive comparisons.
                            // For example, need 5, gold RemainUnit 3 and goldm RemainUnit 4: gold
                            // gets 3 leaving 2, then goldm gets 2.
                            if (XUN != 0 && gold != null)
                            {
                                if (gold.RemainUnit >= XUN)
                                {
                                    gold.SpreadUnit += XUN;
                                    pos[gold.ClientCode + gold.InstrumentType + gold.Symbol + gold.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = gold.SpreadUnit;
                                    XUN = 0;
                                }
                                else if (gold.RemainUnit < XUN)
                                {
                                    XUN -= gold.RemainUnit;
                                    gold.SpreadUnit += gold.RemainUnit;
                                    pos[gold.ClientCode + gold.InstrumentType + gold.Symbol + gold.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = gold.SpreadUnit;
                                }
                            }
                            if (XUN != 0 && goldm != null)
                            {
                                if (goldm.RemainUnit >= XUN)
                                {
                                    goldm.SpreadUnit += XUN;
                                    pos[goldm.ClientCode + goldm.InstrumentType + goldm.Symbol + goldm.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = goldm.SpreadUnit;
                                    XUN = 0;
                                }
                                else if (goldm.RemainUnit < XUN)
                                {
                                    XUN -= goldm.RemainUnit;
                                    goldm.SpreadUnit += goldm.RemainUnit;
                                    pos[goldm.ClientCode + goldm.InstrumentType + goldm.Symbol + goldm.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = goldm.SpreadUnit;
                                }
                            }
                        }
                        // The silver legs are handled the same way as gold, with the units taken
                        // at the start.
                        if (silver != null && silver.RemainUnit.IsNegative())
                        {
                            Sun *= -1;
                            if (Sun != 0 && silver != null)
                            {
                                if (silver.RemainUnit <= Sun)
                                {
                                    silver.SpreadUnit += Sun;
                                    pos[silver.ClientCode + silver.InstrumentType + silver.Symbol + silver.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = silver.SpreadUnit;
                                    Sun = 0;
                                }
                                else if (silver.RemainUnit > Sun)
                                {
                                    Sun -= silver.RemainUnit;
                                    silver.SpreadUnit += silver.RemainUnit;
                                    pos[silver.ClientCode + silver.InstrumentType + silver.Symbol + silver.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = silver.SpreadUnit;
                                }
                            }
                            // As with GOLDM, SILVERM follows the sign taken from the SILVER leg.
                            if (Sun != 0 && silverm != null)
                            {
                                if (silverm.RemainUnit <= Sun)
                                {
                                    silverm.SpreadUnit += Sun;
                                    pos[silverm.ClientCode + silverm.InstrumentType + silverm.Symbol + silverm.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = silverm.SpreadUnit;
                                    Sun = 0;
                                }
                                else if (silverm.RemainUnit > Sun)
                                {
                                    Sun -= silverm.RemainUnit;
                                    silverm.SpreadUnit += silverm.RemainUnit;
                                    pos[silverm.ClientCode + silverm.InstrumentType + silverm.Symbol + silverm.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = silverm.SpreadUnit;
                                }
                            }
                        }
                        else
                        {
                            // Positive case for silver, which also runs when no SILVER leg exists.
                            if (Sun != 0 && silver != null)
                            {
                                if (silver.RemainUnit >= Sun)
                                {
                                    silver.SpreadUnit += Sun;
                                    pos[silver.ClientCode + silver.InstrumentType + silver.Symbol + silver.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = silver.SpreadUnit;
                                    Sun = 0;
                                }
                                else if (silver.RemainUnit < Sun)
                                {
                                    Sun -= silver.RemainUnit;
                                    silver.SpreadUnit += silver.RemainUnit;
                                    pos[silver.ClientCode + silver.InstrumentType + silver.Symbol + silver.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = silver.SpreadUnit;
                                }
                            }
                            if (Sun != 0 && silverm != null)
                            {
                                if (silverm.RemainUnit >= Sun)
                                {
                                    silverm.SpreadUnit += Sun;
                                    pos[silverm.ClientCode + silverm.InstrumentType + silverm.Symbol + silverm.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = silverm.SpreadUnit;
                                    Sun = 0;
                                }
                                else if (silverm.RemainUnit < Sun)
                                {
                                    Sun -= silverm.RemainUnit;
                                    silverm.SpreadUnit += silverm.RemainUnit;
                                    pos[silverm.ClientCode + silverm.InstrumentType + silverm.Symbol + silverm.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = silverm.SpreadUnit;
                                }
                            }
                        }
                        // The index leg's own spread units are its offset units scaled by Ratio
                        // and cut to an int, with the sign of its own units.
                        nn.SpreadUnit = (int)(nn.Ratio * off) * Math.Sign(nn.TotalUnit);
                    }
                    else if (nn.Symbol == "MCXMETLDEX")
                    {
                        // For the metal index, the offset is read once, before any units are
                        // booked (booking them changes offsetunit). The index and every underlying
                        // take their own Ratio times it, with the sign of their own units, with no
                        // per-leg balance check. Each underlying's units are also written onto its
                        // position in pos, which is what the span runs read.
                        double off = nn.offsetunit;
                        // For example, Ratio 1.5 and off 3.0 give 4.5, cut to 4, so TotalUnit −10
                        // yields −4. A product below 1, or a flat TotalUnit, gives 0.
                        nn.SpreadUnit = (int)(nn.Ratio * off) * Math.Sign(nn.TotalUnit);
                        foreach (mcxCrossMarginNetpostemp ncp in nn.cpn.Values)
                        {
                            ncp.SpreadUnit = (int)(ncp.Ratio * off) * Math.Sign(ncp.TotalUnit);
                            // The leg's value goes onto both its cpn copy and its pos entry, and
                            // only the pos entry reaches the span passes.
                            pos[ncp.ClientCode + ncp.InstrumentType + ncp.Symbol + ncp.ExpiryDate.ToString("ddMMyyyy") + "FX0.00" + "MCX"].SpreadUnit = ncp.SpreadUnit;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs MarginCalculater twice on unit quantities: once on TotalUnit to fill crosssymbol,
        /// and once on RemainUnit to fill crosssymbolr. Each pass has its own try, so a failure in
        /// the first is logged and the second still runs.
        /// </summary>
        private void CalculateSpan()
        {

            try
            {
                if (list1 != null)
                {
                    list1.Clear();
                }
                // Positions with zero units are left out. LotSize and Comultiplier of 1 make
                // NetQty the unit count itself, and the int cast drops any fraction.
                list1 = this.pos.Values.Where(x => x.ClientCode == this._ClientCode && x.TotalUnit != 0).Select((mcxCrossMarginNetpostemp np) => new FONETPosition
                {
                    Client = np.ClientCode,
                    Segment = np.Segment,
                    Symbol = np.Symbol,
                    InstrumentType = np.InstrumentType,
                    ExpiryDate = np.ExpiryDate,
                    StrikePrice = np.StrikePrice,
                    OptionType = np.OptionType,
                    LotSize = 1,
                    Comultiplier = 1,
                    NetQty = (int)np.TotalUnit

                }).ToList<FONETPosition>();
                MarginCalculater calculater = new MarginCalculater();
                if (crosssymbol != null)
                {
                    // Because of this Clear, a throw in Calculate leaves crosssymbol empty rather
                    // than holding last run's rows, so the cross rules then see a span total of
                    // zero.
                    crosssymbol.Clear();
                }

                // Each entry's Value from Calculate becomes one mcxCrossymbol with its client,
                // symbol, exposure margin, span margin and nov.
                crosssymbol = calculater.Calculate(list1).Select(ml => new mcxCrossymbol
                {
                    Client = ml.Value.client,
                    Symbol = ml.Value.Symbol,
                    ExposureMargin = ml.Value.ExposureMargin,
                    SpanMargin = ml.Value.SpanMargin,
                    nov = ml.Value.NOV
                }).ToList<mcxCrossymbol>();
            }
            catch (Exception y)
            {
                LogWriter.Log(y);

            }
            try
            {
                if (list2 != null)
                {
                    list2.Clear();
                }

                // Same shape as the first pass, but it filters on RemainUnit and passes it without
                // a cast.
                list2 = this.pos.Values.Where(x => x.ClientCode == this._ClientCode && x.RemainUnit != 0).Select((mcxCrossMarginNetpostemp np) => new FONETPosition
                {
                    Client = np.ClientCode,
                    Segment = np.Segment,
                    Symbol = np.Symbol,
                    InstrumentType = np.InstrumentType,
                    ExpiryDate = np.ExpiryDate,
                    StrikePrice = np.StrikePrice,
                    OptionType = np.OptionType,
                    LotSize = 1,
                    Comultiplier = 1,
                    NetQty = np.RemainUnit

                }).ToList<FONETPosition>();
                MarginCalculater calculaterr = new MarginCalculater();

                // As above, a throw after this Clear leaves crosssymbolr empty, so the
                // remaining-unit totals come to zero.
                if (crosssymbolr != null)
                {
                    crosssymbolr.Clear();
                }
                crosssymbolr = calculaterr.Calculate(list2).Select(ml => new mcxCrossymbol
                {
                    Client = ml.Value.client,
                    Symbol = ml.Value.Symbol,
                    ExposureMargin = ml.Value.ExposureMargin,
                    SpanMargin = ml.Value.SpanMargin,
                    nov = ml.Value.NOV
                }).ToList<mcxCrossymbol>();





            }
            catch (Exception y)
            {
                LogWriter.Log(y);

            }

        }
    }
}
