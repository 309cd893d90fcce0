/*
 * Computes the intra-commodity spread benefit for the current net position's symbol and client.
 * The result goes into _nIntraMargin, and in some branches into the IntraMargin field of a
 * margin-table entry keyed by client, segment and symbol. Spread legs come from the segment's
 * INTRASPREAD risk-parameter entry. Each leg pair is joined to each symbol's FuturePriceRisk and
 * to net positions weighted by Delta, using the table pair that the trade's PositionType selects.
 * Legs are then walked in Index order: opposite-signed quantities are offset, the offset part
 * earns scan times rate, and any unoffset quantity is carried into later legs that share a symbol.
 * Finally the benefits are summed per symbol and written out, only where the relevant _Som is 0.
 */
using RMS.Global;
using RMS.Logs;
using RMS.Masters.RPF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RMS.Reports
{
    public partial class FOMargin
    {
        /// <summary>
        /// Has no return value; its output is _nIntraMargin plus any IntraMargin writes. It reads
        /// Segment, _netpos, _client and _Som from the instance, and the shared Variables tables.
        /// Every path that reaches the spread query has already set _nIntraMargin to 0, so a symbol
        /// with no usable legs or no offset ends at zero.
        /// </summary>
        private void IntraScanBenifit(TradeAddEventArgs e)
        {
            Dictionary<string, RPFMaster> lGroupMarginFile = null;
            RPFMaster RiskMaster = null;
            List<IntraSpreadLeg> lSpreadLeg = null;
            List<IntraComm> lIntraComm = null;
            try
            {
                // A segment with no risk parameter file resets _nIntraMargin and returns early.
                Variables.cRiskParamFile.TryGetValue(Segment, out lGroupMarginFile);
                if (lGroupMarginFile == null)
                {
                    _nIntraMargin = 0;
                    return;
                }

                // Only the INTRASPREAD entry of the segment's file holds spread legs; without it
                // there is nothing to offset, so the margin is reset as above.
                lGroupMarginFile.TryGetValue("INTRASPREAD", out RiskMaster);
                if (RiskMaster == null)
                {
                    _nIntraMargin = 0;
                    return;
                }

                // Copies the leg definitions into a list that the three queries below filter.
                lSpreadLeg = RiskMaster.cIntraSpreadLeg.Values.ToList();
                _nIntraMargin = 0;

                // Length > 3 guards the Substring(0, 4) in the queries, which would throw for a
                // shorter symbol; with no legs, _nIntraMargin stays at the 0 just set.
                if (lSpreadLeg.Count > 0 && _netpos.Symbol.Length > 3)
                {
                    // PositionType picks the table pair: EXPOS uses the exchange margin and
                    // position tables, PS03 the BF ones, and any other value the default ones.
                    // Apart from the tables, the three queries are identical.
                    if (e.PositionType == "EXPOS")
                    {
                        // Keeps legs whose SymbolA contains the first four characters of the
                        // current symbol. Margin rows are inner joins, so a leg is dropped when
                        // either symbol lacks a margin row for this client and segment, and
                        // repeated once per match if several rows match. Positions are group
                        // joins, so a missing position sums to 0.
                        lIntraComm = (from ls in lSpreadLeg.Where(ls1 => ls1.SymbolA.Contains(_netpos.Symbol.Substring(0, 4)))
                                      join m1 in Variables.cMarginTableExchange.Where(m => m.Value.Segment == Segment && m.Value.ClientCode == _client.ClientCode)
                                      on ls.SymbolA equals m1.Value.Symbol
                                      join m11 in Variables.cMarginTableExchange.Where(m => m.Value.Segment == Segment && m.Value.ClientCode == _client.ClientCode)
                                      on ls.SymbolB equals m11.Value.Symbol
                                      join m2 in Variables.cFONETPositionExchange.Where(m => m.Value.Segment == Segment && m.Value.Client == _client.ClientCode)
                                      on ls.SymbolA equals m2.Value.Symbol into m21
                                      join m3 in Variables.cFONETPositionExchange.Where(m => m.Value.Segment == Segment && m.Value.Client == _client.ClientCode)
                                      on ls.SymbolB equals m3.Value.Symbol into m31
                                      orderby ls.Index
                                      select new IntraComm
                                      {
                                          // ScanA and ScanB carry each symbol's FuturePriceRisk.
                                          // Qty and RemQty start equal, and only RemQty is
                                          // consumed by the offset loop. BenifitA and BenifitB
                                          // stay 0 unless the leg offsets.
                                          SymbolA = ls.SymbolA,
                                          SymbolB = ls.SymbolB,
                                          RRATE = ls.Rate,
                                          FactorA = ls.UnitFactorA,
                                          FactorB = ls.UnitFactorB,
                                          ScanA = m1.Value.FuturePriceRisk,
                                          ScanB = m11.Value.FuturePriceRisk,
                                          QtyA = m21.Sum(m2 => m2.Value.NetQty * m2.Value.Delta),
                                          QtyB = m31.Sum(m3 => m3.Value.NetQty * m3.Value.Delta),
                                          RemQtyA = m21.Sum(m2 => m2.Value.NetQty * m2.Value.Delta),
                                          RemQtyB = m31.Sum(m3 => m3.Value.NetQty * m3.Value.Delta),
                                          BenifitA = 0M,
                                          BenifitB = 0M
                                      }).ToList();
                    }
                    else if (e.PositionType == "PS03")
                    {
                        // Same join shape as the EXPOS query, against cBFMarginTable and
                        // cFONETBFPosition.
                        lIntraComm = (from ls in lSpreadLeg.Where(ls1 => ls1.SymbolA.Contains(_netpos.Symbol.Substring(0, 4)))
                                      join m1 in Variables.cBFMarginTable.Where(m => m.Value.Segment == Segment && m.Value.ClientCode == _client.ClientCode)
                                      on ls.SymbolA equals m1.Value.Symbol
                                      join m11 in Variables.cBFMarginTable.Where(m => m.Value.Segment == Segment && m.Value.ClientCode == _client.ClientCode)
                                      on ls.SymbolB equals m11.Value.Symbol
                                      join m2 in Variables.cFONETBFPosition.Where(m => m.Value.Segment == Segment && m.Value.Client == _client.ClientCode)
                                      on ls.SymbolA equals m2.Value.Symbol into m21
                                      join m3 in Variables.cFONETBFPosition.Where(m => m.Value.Segment == Segment && m.Value.Client == _client.ClientCode)
                                      on ls.SymbolB equals m3.Value.Symbol into m31
                                      orderby ls.Index
                                      select new IntraComm
                                      {
                                          SymbolA = ls.SymbolA,
                                          SymbolB = ls.SymbolB,
                                          RRATE = ls.Rate,
                                          FactorA = ls.UnitFactorA,
                                          FactorB = ls.UnitFactorB,
                                          ScanA = m1.Value.FuturePriceRisk,
                                          ScanB = m11.Value.FuturePriceRisk,
                                          QtyA = m21.Sum(m2 => m2.Value.NetQty * m2.Value.Delta),
                                          QtyB = m31.Sum(m3 => m3.Value.NetQty * m3.Value.Delta),
                                          RemQtyA = m21.Sum(m2 => m2.Value.NetQty * m2.Value.Delta),
                                          RemQtyB = m31.Sum(m3 => m3.Value.NetQty * m3.Value.Delta),
                                          BenifitA = 0M,
                                          BenifitB = 0M
                                      }).ToList();
                    }
                    else
                    {
                        // Same join shape, against cMarginTable and cFONETPosition, for every
                        // other PositionType.
                        lIntraComm = (from ls in lSpreadLeg.Where(ls1 => ls1.SymbolA.Contains(_netpos.Symbol.Substring(0, 4)))
                                      join m1 in Variables.cMarginTable.Where(m => m.Value.Segment == Segment && m.Value.ClientCode == _client.ClientCode)
                                      on ls.SymbolA equals m1.Value.Symbol
                                      join m11 in Variables.cMarginTable.Where(m => m.Value.Segment == Segment && m.Value.ClientCode == _client.ClientCode)
                                      on ls.SymbolB equals m11.Value.Symbol
                                      join m2 in Variables.cFONETPosition.Where(m => m.Value.Segment == Segment && m.Value.Client == _client.ClientCode)
                                      on ls.SymbolA equals m2.Value.Symbol into m21
                                      join m3 in Variables.cFONETPosition.Where(m => m.Value.Segment == Segment && m.Value.Client == _client.ClientCode)
                                      on ls.SymbolB equals m3.Value.Symbol into m31
                                      orderby ls.Index
                                      select new IntraComm
                                      {
                                          SymbolA = ls.SymbolA,
                                          SymbolB = ls.SymbolB,
                                          RRATE = ls.Rate,
                                          FactorA = ls.UnitFactorA,
                                          FactorB = ls.UnitFactorB,
                                          ScanA = m1.Value.FuturePriceRisk,
                                          ScanB = m11.Value.FuturePriceRisk,
                                          QtyA = m21.Sum(m2 => m2.Value.NetQty * m2.Value.Delta),
                                          QtyB = m31.Sum(m3 => m3.Value.NetQty * m3.Value.Delta),
                                          RemQtyA = m21.Sum(m2 => m2.Value.NetQty * m2.Value.Delta),
                                          RemQtyB = m31.Sum(m3 => m3.Value.NetQty * m3.Value.Delta),
                                          BenifitA = 0M,
                                          BenifitB = 0M
                                      }).ToList();
                    }

                    // An empty result (no leg with margin rows on both sides) leaves _nIntraMargin
                    // at 0.
                    if (lIntraComm.Count > 0)
                    {
                        // prevA and prevSymA hold the leftover quantity and symbol from the last
                        // leg where A exceeded B; prevB and prevSymB do the same when B exceeded
                        // A. The initial empty symbols never match because of the Length > 1
                        // checks.
                        decimal prevA = 0M;
                        string prevSymA = "";
                        decimal prevB = 0M;
                        string prevSymB = "";
                        foreach (IntraComm ls in lIntraComm)
                        {
                            // A later leg that reuses a symbol starts from the carried leftover
                            // instead of the full position, on whichever side the symbol appears.
                            // Example: leg 1 leaves SymbolA X with 6, so a later leg with SymbolB
                            // X starts RemQtyB at 6.
                            if (ls.SymbolA == prevSymA && prevSymA.Length > 1)
                                ls.RemQtyA = prevA;
                            else if (ls.SymbolB == prevSymA && prevSymA.Length > 1)
                                ls.RemQtyB = prevA;

                            // Same carry for the B leftover. It runs after the A carry, so when
                            // both carried symbols land on side A, the B leftover overwrites
                            // RemQtyA.
                            if (ls.SymbolB == prevSymB && prevSymB.Length > 1)
                                ls.RemQtyB = prevB;
                            else if (ls.SymbolA == prevSymB && prevSymB.Length > 1)
                                ls.RemQtyA = prevB;

                            // Only opposite-signed, nonzero quantities form a spread. Same-sign or
                            // empty legs earn no benefit and record no carry.
                            if (ls.RemQtyA > 0 && ls.RemQtyB > 0)
                                continue;

                            if (ls.RemQtyA < 0 && ls.RemQtyB < 0)
                                continue;

                            if (ls.RemQtyA == 0 || ls.RemQtyB == 0)
                                continue;

                            if (ls.RemQtyA * ls.FactorB == ls.RemQtyB)
                                continue;

                            // Exact offset once A is scaled by FactorB / FactorA: both legs get
                            // full scan times rate, both remainders become 0, and no carry is
                            // recorded. Example: RemQtyA 5, FactorA 1, FactorB 2, RemQtyB -10
                            // gives |5*2| = |-10|.
                            if (Math.Abs(ls.RemQtyA * (ls.FactorB / ls.FactorA)) == Math.Abs(ls.RemQtyB))
                            {
                                ls.BenifitA = (ls.ScanA * ls.RRATE);
                                ls.BenifitB = (ls.ScanB * ls.RRATE);
                                ls.RemQtyA = 0;
                                ls.RemQtyB = 0;
                            }
                            else if (Math.Abs(ls.RemQtyA * ls.FactorB) > Math.Abs(ls.RemQtyB))
                            {
                                // Leg A is larger, so its benefit is scaled by the share that B
                                // covers, using absolute values so that it stays positive.
                                // Example: ScanA 1000, RemQtyA 10, FactorB 1, RemQtyB
                                // -4, RRATE 0.5 gives 1000/10*4*0.5 = 200.
                                ls.BenifitA = (ls.ScanA / Math.Abs(ls.RemQtyA * ls.FactorB) * Math.Abs(ls.RemQtyB) * ls.RRATE);
                                // The smaller B leg is fully offset, so it earns its full scan
                                // times rate.
                                ls.BenifitB = (ls.ScanB * ls.RRATE);
                                // The leftover A is the part B did not offset, converted back to A
                                // units: 10*1 + (-4) = 6, divided by FactorB 1 gives 6. It is
                                // carried so that later legs with this symbol start from 6.
                                ls.RemQtyA = (ls.RemQtyA * ls.FactorB + ls.RemQtyB) / ls.FactorB;
                                ls.RemQtyB = 0;
                                prevA = ls.RemQtyA;
                                prevSymA = ls.SymbolA;
                            }
                            else
                            {
                                // Reached when |RemQtyA * FactorB| is not greater than |RemQtyB|:
                                // A earns full benefit and B is scaled by the share A covers.
                                // Example: ScanB 800, RemQtyB -8, RemQtyA 3, FactorB 1, RRATE 0.5
                                // gives 800/8*3*0.5 = 150.
                                ls.BenifitA = (ls.ScanA * ls.RRATE);
                                ls.BenifitB = (ls.ScanB / Math.Abs(ls.RemQtyB) * Math.Abs(ls.RemQtyA * ls.FactorB) * ls.RRATE);
                                // The leftover keeps B's sign: -8 + 3*1 = -5, which is carried
                                // through prevB to later legs.
                                ls.RemQtyB = ls.RemQtyB + ls.RemQtyA * ls.FactorB;
                                ls.RemQtyA = 0;
                                prevB = ls.RemQtyB;
                                prevSymB = ls.SymbolB;
                            }
                        }

                        // The B pass runs before the A pass. If the current symbol appears on both
                        // sides, the A total overwrites _nIntraMargin.
                        if (e.PositionType == "EXPOS")
                        {
                            // EXPOS sums every leg, including zero-benefit ones. A B symbol other
                            // than the current one gets its exchange-table IntraMargin set when
                            // its ClientCode + Segment + symbol entry exists and that entry's _Som
                            // is 0.
                            foreach (var auda in lIntraComm.GroupBy(ls => new { ls.SymbolB }).Select(g => new { g.Key.SymbolB, AmtB = g.Sum(ls => ls.BenifitB), AmtA = g.Sum(ls => ls.BenifitA) }).ToList())
                            {
                                if (auda.SymbolB == _netpos.Symbol)
                                {
                                    if (_Som == 0)
                                    {
                                        _nIntraMargin = auda.AmtB;
                                    }
                                }
                                else if (Variables.cMarginTableExchange.ContainsKey(_client.ClientCode + Segment + auda.SymbolB))
                                {
                                    if (Variables.cMarginTableExchange[_client.ClientCode + Segment + auda.SymbolB]._Som == 0)
                                        Variables.cMarginTableExchange[_client.ClientCode + Segment + auda.SymbolB].IntraMargin = auda.AmtB;
                                }
                            }

                            // Here the table write is nested inside the current-symbol match. It
                            // runs only when _Som is non-zero, and only if the current symbol's
                            // own entry has _Som 0.
                            foreach (var auda in lIntraComm.GroupBy(ls => new { ls.SymbolA }).Select(g => new { g.Key.SymbolA, AmtA = g.Sum(ls => ls.BenifitA), AmtB = g.Sum(ls => ls.BenifitB) }).ToList())
                            {
                                if (auda.SymbolA == _netpos.Symbol)
                                {
                                    if (_Som == 0)
                                    {
                                        _nIntraMargin = auda.AmtA;
                                    }
                                    else if (Variables.cMarginTableExchange.ContainsKey(_client.ClientCode + Segment + auda.SymbolA))
                                    {
                                        if (Variables.cMarginTableExchange[_client.ClientCode + Segment + auda.SymbolA]._Som == 0)
                                            Variables.cMarginTableExchange[_client.ClientCode + Segment + auda.SymbolA].IntraMargin = auda.AmtA;
                                    }
                                }
                            }
                        }
                        else if (e.PositionType == "PS03")
                        {
                            // PS03 drops zero-benefit legs before summing, so symbols that did not
                            // offset form no group. Writes go to cBFMarginTable, and only for the
                            // current symbol.
                            foreach (var auda in lIntraComm.Where(x => x.BenifitB != 0).GroupBy(ls => new { ls.SymbolB }).Select(g => new { g.Key.SymbolB, AmtB = g.Sum(ls => ls.BenifitB), AmtA = g.Sum(ls => ls.BenifitA) }).ToList())
                            {
                                if (auda.SymbolB == _netpos.Symbol)
                                {
                                    if (_Som == 0)
                                    {
                                        _nIntraMargin = auda.AmtB;
                                    }
                                    else if (Variables.cBFMarginTable.ContainsKey(_client.ClientCode + Segment + auda.SymbolB))
                                    {
                                        if (Variables.cBFMarginTable[_client.ClientCode + Segment + auda.SymbolB]._Som == 0)
                                            Variables.cBFMarginTable[_client.ClientCode + Segment + auda.SymbolB].IntraMargin = auda.AmtB;
                                    }
                                }
                            }

                            // Unlike the B pass, the table write here does not check the entry's
                            // _Som.
                            foreach (var auda in lIntraComm.Where(x => x.BenifitA != 0).GroupBy(ls => new { ls.SymbolA }).Select(g => new { g.Key.SymbolA, AmtA = g.Sum(ls => ls.BenifitA), AmtB = g.Sum(ls => ls.BenifitB) }).ToList())
                            {
                                if (auda.SymbolA == _netpos.Symbol)
                                {
                                    if (_Som == 0)
                                    {
                                        _nIntraMargin = auda.AmtA;
                                    }
                                    else if (Variables.cBFMarginTable.ContainsKey(_client.ClientCode + Segment + auda.SymbolA))
                                    {
                                        Variables.cBFMarginTable[_client.ClientCode + Segment + auda.SymbolA].IntraMargin = auda.AmtA;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Default tables: same zero-benefit filter and nesting as PS03, using
                            // cMarginTable, and both passes check the entry's _Som before writing.
                            foreach (var auda in lIntraComm.Where(x => x.BenifitB != 0).GroupBy(ls => new { ls.SymbolB }).Select(g => new { g.Key.SymbolB, AmtB = g.Sum(ls => ls.BenifitB), AmtA = g.Sum(ls => ls.BenifitA) }).ToList())
                            {
                                if (auda.SymbolB == _netpos.Symbol)
                                {
                                    if (_Som == 0)
                                    {
                                        _nIntraMargin = auda.AmtB;
                                    }
                                    else if (Variables.cMarginTable.ContainsKey(_client.ClientCode + Segment + auda.SymbolB))
                                    {
                                        if (Variables.cMarginTable[_client.ClientCode + Segment + auda.SymbolB]._Som == 0)
                                            Variables.cMarginTable[_client.ClientCode + Segment + auda.SymbolB].IntraMargin = auda.AmtB;
                                    }
                                }
                            }

                            foreach (var auda in lIntraComm.Where(x => x.BenifitA != 0).GroupBy(ls => new { ls.SymbolA }).Select(g => new { g.Key.SymbolA, AmtA = g.Sum(ls => ls.BenifitA), AmtB = g.Sum(ls => ls.BenifitB) }).ToList())
                            {
                                if (auda.SymbolA == _netpos.Symbol)
                                {
                                    if (_Som == 0)
                                    {
                                        _nIntraMargin = auda.AmtA;
                                    }
                                    else if (Variables.cMarginTable.ContainsKey(_client.ClientCode + Segment + auda.SymbolA))
                                    {
                                        if (Variables.cMarginTable[_client.ClientCode + Segment + auda.SymbolA]._Som == 0)
                                            Variables.cMarginTable[_client.ClientCode + Segment + auda.SymbolA].IntraMargin = auda.AmtA;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and not rethrown, so _nIntraMargin keeps whatever value
                // it held when the exception was thrown.
                LogWriter.WriteLog(this, ex);
            }
        }
    }
}
