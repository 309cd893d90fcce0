/*
 * Computes per-symbol intra-spread margin benefits for one client and segment, and writes them
 * into the margin table that matches the event's position type. The method loads the segment's
 * INTRASPREAD leg list and joins each leg's two symbols against that table's scan values and the
 * matching net-position table. It then walks the legs in Index order and offsets opposite or
 * same-sign quantities between the two symbols, depending on the leg kind. Each offset adds a
 * share of the scan to both symbols' benefits and reduces their remaining quantities. Any nonzero
 * benefit is stored as IntraMargin on the client's margin row.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RMS.Global;
using RMS.Masters.RPF;
using RMS.Logs;
using System.Data;
using RMS.Masters;



namespace RMS.Reports
{
    public partial class FOMargin
    {
        /// <summary>
        /// Reads the shared Variables tables along with this instance's Segment and _client. It
        /// writes results only through the IntraMargin property of existing margin rows, and writes
        /// nothing when the segment has no risk parameters, no INTRASPREAD entry, no legs, or no
        /// leg with margin rows for both symbols. Only e.PositionType is read from the event. It
        /// picks one of five margin/position table pairs, and any value other than the four named
        /// ones falls through to cMarginTable and cFONETPosition.
        /// </summary>
        private void IntraScanBenifitDgcx(TradeAddEventArgs e)
        {
            // Risk parameter sets for this segment, keyed by parameter name; the INTRASPREAD entry
            // is the only one used here.
            Dictionary<string, RPFMaster> criskParameter = null;
            RPFMaster datarpf1 = null;

            // All legs of the INTRASPREAD entry in ascending Index order; this order decides which
            // leg consumes a symbol's quantity first.
            List<IntraSpreadLeg> Intralegs = null;
            // One row per leg that found margin rows for both of its symbols, carrying the leg's
            // rate and factors, the two scans and the two position quantities.
            List<IntraComm> RIntrnl = null;
            // One shared intrabenifit per symbol, so that every leg touching a symbol reads and
            // reduces the same remaining quantity and adds to the same benefit.
            Dictionary<string, intrabenifit> IntraCom = null;

            try
            {
                // TryGetValue leaves criskParameter null when the segment has no entry, and the
                // null check below catches that.
                Variables.cRiskParamFile.TryGetValue(Segment, out criskParameter);

                if (criskParameter == null)
                {
                    // A missing segment resets _nExposureMargin rather than _nIntraMargin and
                    // leaves every margin table untouched.
                    _nExposureMargin = 0;
                    return;
                }

                // The entry is looked up by the literal key "INTRASPREAD"; if the key is absent,
                // datarpf1 stays null.
                criskParameter.TryGetValue("INTRASPREAD", out datarpf1);

                if (datarpf1 == null)
                {
                    // Without spread definitions no benefit can be computed, so the intra margin
                    // field is zeroed and the tables are left as they are.
                    _nIntraMargin = 0;
                    return;
                }

                // Sorting by Index makes the allocation loop deterministic. For example, if legs
                // with Index 1 and 2 both use symbol X, leg 1 offsets X's quantity first and leg 2
                // sees only what is left.
                Intralegs = datarpf1.cIntraSpreadLeg.Values.OrderBy(x => x.Index).ToList();

                // With no legs the whole calculation is skipped and no IntraMargin value is
                // changed.
                if (Intralegs.Count > 0)
                {
                    // The five branches run the same query shape and differ only in which margin
                    // table and position table they read, so a change to one branch usually has to
                    // be made in all five.
                    if (e.PositionType == "EXPOS")
                    {
                        // The two plain joins are inner joins. A leg is dropped unless this client
                        // and segment have a margin row for both SymbolA and SymbolB, and it
                        // repeats once per combination if several rows match a symbol. The two
                        // group joins ("into g1/g2") never drop a leg. A symbol with no position
                        // rows gets an empty group, and its Sum gives zero.
                        RIntrnl = (from ls1 in Intralegs

                                   join m1 in Variables.cMarginTableExchange.Where(m1 => m1.Value.Segment == this.Segment
                                   && m1.Value.ClientCode == _client.ClientCode)

                                       on ls1.SymbolA equals m1.Value.Symbol

                                   join m11 in Variables.cMarginTableExchange.Where(m11 => m11.Value.Segment == this.Segment
                                   && m11.Value.ClientCode == _client.ClientCode)

                                       on ls1.SymbolB equals m11.Value.Symbol

                                   join m2 in Variables.cFONETPositionExchange.Where(m2 => m2.Value.Segment == this.Segment
                                   && m2.Value.Client == _client.ClientCode)

                                       on ls1.SymbolA equals m2.Value.Symbol into g1

                                   join m3 in Variables.cFONETPositionExchange.Where(m3 => m3.Value.Segment == this.Segment
                                   && m3.Value.Client == _client.ClientCode)

                                       on ls1.SymbolB equals m3.Value.Symbol into g2

                                   orderby ls1.Index

                                   select new IntraComm
                                   {
                                       // QtyA/QtyB sum NetQty weighted by Delta, with a zero Delta
                                       // counted as 1. For example, rows (NetQty 10, Delta 0) and
                                       // (NetQty -4, Delta 0.5) give 10×1 + (-4×0.5) = 8. RemQty
                                       // starts equal to Qty, and the benefits start at zero.
                                       Leg = ls1.Leg,
                                       SymbolA = ls1.SymbolA,
                                       SymbolB = ls1.SymbolB,
                                       RRATE = ls1.Rate,
                                       FactorA = ls1.UnitFactorA,
                                       FactorB = ls1.UnitFactorB,

                                       ScanA = m1.Value.Scan,
                                       ScanB = m11.Value.Scan,

                                       QtyA = g1.Sum(m2 => (decimal)m2.Value.NetQty * (m2.Value.Delta == decimal.Zero ? 1 : m2.Value.Delta)),
                                       QtyB = g2.Sum(m3 => (decimal)m3.Value.NetQty * (m3.Value.Delta == decimal.Zero ? 1 : m3.Value.Delta)),

                                       RemQtyA = g1.Sum(m2 => (decimal)m2.Value.NetQty * (m2.Value.Delta == decimal.Zero ? 1 : m2.Value.Delta)),
                                       RemQtyB = g2.Sum(m3 => (decimal)m3.Value.NetQty * (m3.Value.Delta == decimal.Zero ? 1 : m3.Value.Delta)),
                                       BenifitA = 0,
                                       BenifitB = 0,
                                   }).ToList();
                    }
                    else if (e.PositionType == "PS03")
                    {
                        // Same query against cBFMarginTable for scans and cFONETBFPosition for
                        // quantities.
                        RIntrnl = (from ls1 in Intralegs

                                   join m1 in Variables.cBFMarginTable.Where(m1 => m1.Value.Segment == this.Segment
                                   && m1.Value.ClientCode == _client.ClientCode)

                                       on ls1.SymbolA equals m1.Value.Symbol

                                   join m11 in Variables.cBFMarginTable.Where(m11 => m11.Value.Segment == this.Segment
                                   && m11.Value.ClientCode == _client.ClientCode)

                                       on ls1.SymbolB equals m11.Value.Symbol

                                   join m2 in Variables.cFONETBFPosition.Where(m2 => m2.Value.Segment == this.Segment
                                   && m2.Value.Client == _client.ClientCode)

                                       on ls1.SymbolA equals m2.Value.Symbol into g1

                                   join m3 in Variables.cFONETBFPosition.Where(m3 => m3.Value.Segment == this.Segment
                                   && m3.Value.Client == _client.ClientCode)

                                       on ls1.SymbolB equals m3.Value.Symbol into g2

                                   orderby ls1.Index

                                   select new IntraComm
                                   {
                                       Leg = ls1.Leg,
                                       SymbolA = ls1.SymbolA,
                                       SymbolB = ls1.SymbolB,
                                       RRATE = ls1.Rate,
                                       FactorA = ls1.UnitFactorA,
                                       FactorB = ls1.UnitFactorB,

                                       ScanA = m1.Value.Scan,
                                       ScanB = m11.Value.Scan,

                                       QtyA = g1.Sum(m2 => (decimal)m2.Value.NetQty * (m2.Value.Delta == decimal.Zero ? 1 : m2.Value.Delta)),
                                       QtyB = g2.Sum(m3 => (decimal)m3.Value.NetQty * (m3.Value.Delta == decimal.Zero ? 1 : m3.Value.Delta)),

                                       RemQtyA = g1.Sum(m2 => (decimal)m2.Value.NetQty * (m2.Value.Delta == decimal.Zero ? 1 : m2.Value.Delta)),
                                       RemQtyB = g2.Sum(m3 => (decimal)m3.Value.NetQty * (m3.Value.Delta == decimal.Zero ? 1 : m3.Value.Delta)),
                                       BenifitA = 0,
                                       BenifitB = 0,
                                   }).ToList();
                    }

                    else if (e.PositionType == "PEAK")
                    {
                        // Same query against cPeakMarginTable for scans and cPFONETPosition for
                        // quantities.
                        RIntrnl = (from ls1 in Intralegs

                                   join m1 in Variables.cPeakMarginTable.Where(m1 => m1.Value.Segment == this.Segment
                                   && m1.Value.ClientCode == _client.ClientCode)

                                       on ls1.SymbolA equals m1.Value.Symbol

                                   join m11 in Variables.cPeakMarginTable.Where(m11 => m11.Value.Segment == this.Segment
                                   && m11.Value.ClientCode == _client.ClientCode)

                                       on ls1.SymbolB equals m11.Value.Symbol

                                   join m2 in Variables.cPFONETPosition.Where(m2 => m2.Value.Segment == this.Segment
                                   && m2.Value.Client == _client.ClientCode)

                                       on ls1.SymbolA equals m2.Value.Symbol into g1

                                   join m3 in Variables.cPFONETPosition.Where(m3 => m3.Value.Segment == this.Segment
                                   && m3.Value.Client == _client.ClientCode)

                                       on ls1.SymbolB equals m3.Value.Symbol into g2

                                   orderby ls1.Index

                                   select new IntraComm
                                   {
                                       Leg = ls1.Leg,
                                       SymbolA = ls1.SymbolA,
                                       SymbolB = ls1.SymbolB,
                                       RRATE = ls1.Rate,
                                       FactorA = ls1.UnitFactorA,
                                       FactorB = ls1.UnitFactorB,

                                       ScanA = m1.Value.Scan,
                                       ScanB = m11.Value.Scan,

                                       QtyA = g1.Sum(m2 => (decimal)m2.Value.NetQty * (m2.Value.Delta == decimal.Zero ? 1 : m2.Value.Delta)),
                                       QtyB = g2.Sum(m3 => (decimal)m3.Value.NetQty * (m3.Value.Delta == decimal.Zero ? 1 : m3.Value.Delta)),

                                       RemQtyA = g1.Sum(m2 => (decimal)m2.Value.NetQty * (m2.Value.Delta == decimal.Zero ? 1 : m2.Value.Delta)),
                                       RemQtyB = g2.Sum(m3 => (decimal)m3.Value.NetQty * (m3.Value.Delta == decimal.Zero ? 1 : m3.Value.Delta)),
                                       BenifitA = 0,
                                       BenifitB = 0,
                                   }).ToList();
                    }

                    else if (e.PositionType == "EXPEAK")
                    {
                        // Same query against cPeakExchangeMarginTable for scans and
                        // cPFONETPositionExchange for quantities.
                        RIntrnl = (from ls1 in Intralegs

                                   join m1 in Variables.cPeakExchangeMarginTable.Where(m1 => m1.Value.Segment == this.Segment
                                   && m1.Value.ClientCode == _client.ClientCode)

                                       on ls1.SymbolA equals m1.Value.Symbol

                                   join m11 in Variables.cPeakExchangeMarginTable.Where(m11 => m11.Value.Segment == this.Segment
                                   && m11.Value.ClientCode == _client.ClientCode)

                                       on ls1.SymbolB equals m11.Value.Symbol

                                   join m2 in Variables.cPFONETPositionExchange.Where(m2 => m2.Value.Segment == this.Segment
                                   && m2.Value.Client == _client.ClientCode)

                                       on ls1.SymbolA equals m2.Value.Symbol into g1

                                   join m3 in Variables.cPFONETPositionExchange.Where(m3 => m3.Value.Segment == this.Segment
                                   && m3.Value.Client == _client.ClientCode)

                                       on ls1.SymbolB equals m3.Value.Symbol into g2

                                   orderby ls1.Index

                                   select new IntraComm
                                   {
                                       Leg = ls1.Leg,
                                       SymbolA = ls1.SymbolA,
                                       SymbolB = ls1.SymbolB,
                                       RRATE = ls1.Rate,
                                       FactorA = ls1.UnitFactorA,
                                       FactorB = ls1.UnitFactorB,

                                       ScanA = m1.Value.Scan,
                                       ScanB = m11.Value.Scan,

                                       QtyA = g1.Sum(m2 => (decimal)m2.Value.NetQty * (m2.Value.Delta == decimal.Zero ? 1 : m2.Value.Delta)),
                                       QtyB = g2.Sum(m3 => (decimal)m3.Value.NetQty * (m3.Value.Delta == decimal.Zero ? 1 : m3.Value.Delta)),

                                       RemQtyA = g1.Sum(m2 => (decimal)m2.Value.NetQty * (m2.Value.Delta == decimal.Zero ? 1 : m2.Value.Delta)),
                                       RemQtyB = g2.Sum(m3 => (decimal)m3.Value.NetQty * (m3.Value.Delta == decimal.Zero ? 1 : m3.Value.Delta)),
                                       BenifitA = 0,
                                       BenifitB = 0,
                                   }).ToList();
                    }

                    else
                    {

                        // Fallback for every other position type, reading cMarginTable and
                        // cFONETPosition.
                        RIntrnl = (from ls1 in Intralegs

                                   join m1 in Variables.cMarginTable.Where(m1 => m1.Value.Segment == this.Segment
                                   && m1.Value.ClientCode == _client.ClientCode)

                                       on ls1.SymbolA equals m1.Value.Symbol

                                   join m11 in Variables.cMarginTable.Where(m11 => m11.Value.Segment == this.Segment
                                   && m11.Value.ClientCode == _client.ClientCode)

                                       on ls1.SymbolB equals m11.Value.Symbol

                                   join m2 in Variables.cFONETPosition.Where(m2 => m2.Value.Segment == this.Segment
                                   && m2.Value.Client == _client.ClientCode)

                                       on ls1.SymbolA equals m2.Value.Symbol into g1

                                   join m3 in Variables.cFONETPosition.Where(m3 => m3.Value.Segment == this.Segment
                                   && m3.Value.Client == _client.ClientCode)

                                       on ls1.SymbolB equals m3.Value.Symbol into g2

                                   orderby ls1.Index

                                   select new IntraComm
                                   {
                                       Leg = ls1.Leg,
                                       SymbolA = ls1.SymbolA,
                                       SymbolB = ls1.SymbolB,
                                       RRATE = ls1.Rate,
                                       FactorA = ls1.UnitFactorA,
                                       FactorB = ls1.UnitFactorB,

                                       ScanA = m1.Value.Scan,
                                       ScanB = m11.Value.Scan,

                                       QtyA = g1.Sum(m2 => (decimal)m2.Value.NetQty * (m2.Value.Delta == decimal.Zero ? 1 : m2.Value.Delta)),
                                       QtyB = g2.Sum(m3 => (decimal)m3.Value.NetQty * (m3.Value.Delta == decimal.Zero ? 1 : m3.Value.Delta)),

                                       RemQtyA = g1.Sum(m2 => (decimal)m2.Value.NetQty * (m2.Value.Delta == decimal.Zero ? 1 : m2.Value.Delta)),
                                       RemQtyB = g2.Sum(m3 => (decimal)m3.Value.NetQty * (m3.Value.Delta == decimal.Zero ? 1 : m3.Value.Delta)),
                                       BenifitA = 0,
                                       BenifitB = 0,
                                   }).ToList();
                    }

                    // An empty result means no leg had margin rows for both symbols, and then
                    // nothing is written.
                    if (RIntrnl.Count > 0)
                    {
                        IntraCom = new Dictionary<string, intrabenifit>();

                        // Each joined row seeds two per-symbol entries. When a symbol appears in
                        // several legs, the entry built from the first row in Index order is kept
                        // and later copies are discarded by the ContainsKey checks.
                        foreach (var R1 in RIntrnl)
                        {

                            var x11 = new intrabenifit();
                            var x21 = new intrabenifit();

                            x11.Symbol = R1.SymbolA;
                            x11.Remqty = R1.QtyA;
                            x11.Qty = R1.QtyA;
                            x11.TotalScan = R1.ScanA;

                            // ScanPerUnit is the absolute scan per weighted unit, for example
                            // |-5000 / 8| = 625. With zero quantity it keeps its default, but such
                            // a symbol's Remqty is zero and fails both leg conditions below, so
                            // that default is never read.
                            if (x11.Qty != 0)
                            {
                                x11.ScanPerUnit = Math.Abs(x11.TotalScan / x11.Qty);
                            }

                            x11.Benifit = 0.00M;

                            x21.Symbol = R1.SymbolB;
                            x21.Remqty = R1.QtyB;
                            x21.Qty = R1.QtyB;
                            x21.TotalScan = R1.ScanB;

                            if (x21.Qty != 0)
                            {
                                x21.ScanPerUnit = Math.Abs(x21.TotalScan / x21.Qty);
                            }

                            x21.Benifit = 0.00M;

                            // Symbol is the dictionary key, so the first entry added for a symbol
                            // is the one every later leg updates.
                            if (!IntraCom.ContainsKey(x11.Symbol))
                            {
                                IntraCom.Add(x11.Symbol, x11);
                            }

                            if (!IntraCom.ContainsKey(x21.Symbol))
                            {
                                IntraCom.Add(x21.Symbol, x21);
                            }
                        }

                        // Iterates every ordered leg, including legs the inner joins dropped. Such
                        // a leg is still processed when both of its symbols entered IntraCom
                        // through other legs.
                        foreach (var R in Intralegs)
                        {
                            if (IntraCom.ContainsKey(R.SymbolA) && IntraCom.ContainsKey(R.SymbolB))
                            {
                                // A leg marked "AB" offsets positions of opposite sign. Every
                                // other Leg value offsets positions of the same sign.
                                if (R.Leg == "AB")
                                {
                                    // Requires both remaining quantities to be nonzero and of
                                    // opposite signs. It also skips the leg when RemqtyA ×
                                    // UnitFactorB equals RemqtyB exactly. A zero UnitFactorA or
                                    // UnitFactorB makes the divisions below throw, which the outer
                                    // catch logs.
                                    if (!(IntraCom[R.SymbolA].Remqty > 0 && IntraCom[R.SymbolB].Remqty > 0) &&
                                    !(IntraCom[R.SymbolA].Remqty < 0 && IntraCom[R.SymbolB].Remqty < 0) &&
                                    (IntraCom[R.SymbolA].Remqty != 0 && IntraCom[R.SymbolB].Remqty != 0 && !(IntraCom[R.SymbolA].Remqty * R.UnitFactorB == IntraCom[R.SymbolB].Remqty)))
                                    {
                                        // Compares A's remaining quantity converted to B units
                                        // (|RemA × FB/FA|) with |RemB|. If they are equal, both
                                        // are fully offset. If A's is larger, B is fully offset
                                        // and part of A remains. Otherwise A is fully offset and
                                        // part of B remains.
                                        if (Math.Abs(IntraCom[R.SymbolA].Remqty * (R.UnitFactorB / R.UnitFactorA)) ==
                                        Math.Abs(IntraCom[R.SymbolB].Remqty))
                                        {
                                            ((intrabenifit)IntraCom[R.SymbolA]).Benifit = ((intrabenifit)IntraCom[R.SymbolA]).Benifit +
                                            Math.Abs(((intrabenifit)IntraCom[R.SymbolA]).TotalScan * R.Rate);
                                            ((intrabenifit)IntraCom[R.SymbolB]).Benifit = ((intrabenifit)IntraCom[R.SymbolB]).Benifit +
                                            Math.Abs(((intrabenifit)IntraCom[R.SymbolB]).TotalScan * R.Rate);
                                            // The equal case adds |TotalScan × Rate| for each
                                            // symbol, which uses the symbol's whole scan, not the
                                            // remaining quantity times ScanPerUnit. Both remaining
                                            // quantities then drop to zero.
                                            IntraCom[R.SymbolA].Remqty = 0.00M;
                                            IntraCom[R.SymbolB].Remqty = 0.00M;
                                        }
                                        else if (Math.Abs(IntraCom[R.SymbolA].Remqty * (R.UnitFactorB / R.UnitFactorA)) >
                                        Math.Abs(IntraCom[R.SymbolB].Remqty))
                                        {
                                            ((intrabenifit)IntraCom[R.SymbolA]).Benifit = ((intrabenifit)IntraCom[R.SymbolA]).Benifit +
                                            Math.Abs(((intrabenifit)IntraCom[R.SymbolB]).Remqty / R.UnitFactorB * R.UnitFactorA) * Math.Abs(((intrabenifit)IntraCom[R.SymbolA]).ScanPerUnit) * R.Rate;
                                            ((intrabenifit)IntraCom[R.SymbolB]).Benifit = ((intrabenifit)IntraCom[R.SymbolB]).Benifit +
                                            Math.Abs(((intrabenifit)IntraCom[R.SymbolB]).Remqty * ((intrabenifit)IntraCom[R.SymbolB]).ScanPerUnit * R.Rate);
                                            // Worked example with FA=1, FB=2, RemA=10, RemB=-15,
                                            // Rate=0.5, ScanPerUnitA=100, ScanPerUnitB=40. Here
                                            // |10×2| = 20 > 15, so A's matched quantity is
                                            // |-15/2×1| = 7.5. A gains 7.5×100×0.5 = 375, B gains
                                            // 15×40×0.5 = 300, RemA becomes (10−7.5)×1 = 2.5, and
                                            // RemB becomes 0.
                                            IntraCom[R.SymbolA].Remqty = ((Math.Abs(IntraCom[R.SymbolA].Remqty)) - Math.Abs(((intrabenifit)IntraCom[R.SymbolB]).Remqty / R.UnitFactorB * R.UnitFactorA)) * Math.Sign(IntraCom[R.SymbolA].Remqty);
                                            // B must be zeroed only after RemA is computed,
                                            // because that line reads RemB.
                                            IntraCom[R.SymbolB].Remqty = 0.00m;
                                        }
                                        else
                                        {
                                            ((intrabenifit)IntraCom[R.SymbolA]).Benifit = ((intrabenifit)IntraCom[R.SymbolA]).Benifit +
                                            Math.Abs(((intrabenifit)IntraCom[R.SymbolA]).Remqty * (((intrabenifit)IntraCom[R.SymbolA]).ScanPerUnit * R.Rate));
                                            ((intrabenifit)IntraCom[R.SymbolB]).Benifit = ((intrabenifit)IntraCom[R.SymbolB]).Benifit +
                                            Math.Abs(((intrabenifit)IntraCom[R.SymbolA]).Remqty * (R.UnitFactorB / R.UnitFactorA)) *
                                            Math.Abs(((intrabenifit)IntraCom[R.SymbolB]).ScanPerUnit) * R.Rate;
                                            // RemB is reduced by A's quantity in B units and keeps
                                            // its sign. For example, RemA=5, RemB=-15, FA=1, FB=2
                                            // gives (15−10)×(−1) = −5. This must run before RemA
                                            // is zeroed, because it reads RemA.
                                            IntraCom[R.SymbolB].Remqty = (Math.Abs(IntraCom[R.SymbolB].Remqty) -
                                            Math.Abs(IntraCom[R.SymbolA].Remqty * R.UnitFactorB / R.UnitFactorA)) *
                                            Math.Sign(IntraCom[R.SymbolB].Remqty);
                                            IntraCom[R.SymbolA].Remqty = 0.00M;
                                        }
                                    }
                                }
                                else
                                {
                                    // Non-AB legs only apply when both remaining quantities are
                                    // strictly positive or both strictly negative, so a symbol
                                    // already reduced to zero by an earlier leg is skipped.
                                    if ((IntraCom[R.SymbolA].Remqty > 0 && IntraCom[R.SymbolB].Remqty > 0)
                                        || (IntraCom[R.SymbolA].Remqty < 0 && IntraCom[R.SymbolB].Remqty < 0))
                                    {
                                        // Same three-way split and benefit formulas as the AB
                                        // case, applied to same-sign quantities.
                                        if (Math.Abs(IntraCom[R.SymbolA].Remqty * (R.UnitFactorB / R.UnitFactorA)) ==
                                        Math.Abs(IntraCom[R.SymbolB].Remqty))
                                        {
                                            ((intrabenifit)IntraCom[R.SymbolA]).Benifit = ((intrabenifit)IntraCom[R.SymbolA]).Benifit +
                                            Math.Abs(((intrabenifit)IntraCom[R.SymbolA]).TotalScan * R.Rate);
                                            ((intrabenifit)IntraCom[R.SymbolB]).Benifit = ((intrabenifit)IntraCom[R.SymbolB]).Benifit +
                                            Math.Abs(((intrabenifit)IntraCom[R.SymbolB]).TotalScan * R.Rate);
                                            IntraCom[R.SymbolA].Remqty = 0.00M;
                                            IntraCom[R.SymbolB].Remqty = 0.00M;
                                        }
                                        else if (Math.Abs(IntraCom[R.SymbolA].Remqty * (R.UnitFactorB / R.UnitFactorA)) >
                                        Math.Abs(IntraCom[R.SymbolB].Remqty))
                                        {
                                            ((intrabenifit)IntraCom[R.SymbolA]).Benifit = ((intrabenifit)IntraCom[R.SymbolA]).Benifit +
                                            Math.Abs(((intrabenifit)IntraCom[R.SymbolB]).Remqty / R.UnitFactorB * R.UnitFactorA) * Math.Abs(((intrabenifit)IntraCom[R.SymbolA]).ScanPerUnit) * R.Rate;
                                            ((intrabenifit)IntraCom[R.SymbolB]).Benifit = ((intrabenifit)IntraCom[R.SymbolB]).Benifit +
                                            Math.Abs(((intrabenifit)IntraCom[R.SymbolB]).Remqty * ((intrabenifit)IntraCom[R.SymbolB]).ScanPerUnit * R.Rate);
                                            // A keeps its leftover quantity with its original
                                            // sign, and B is fully consumed.
                                            IntraCom[R.SymbolA].Remqty = ((Math.Abs(IntraCom[R.SymbolA].Remqty)) - Math.Abs(((intrabenifit)IntraCom[R.SymbolB]).Remqty / R.UnitFactorB * R.UnitFactorA)) * Math.Sign(IntraCom[R.SymbolA].Remqty);
                                            IntraCom[R.SymbolB].Remqty = 0.00M;
                                        }
                                        else
                                        {
                                            ((intrabenifit)IntraCom[R.SymbolA]).Benifit = ((intrabenifit)IntraCom[R.SymbolA]).Benifit + Math.Abs(((intrabenifit)IntraCom[R.SymbolA]).Remqty * (((intrabenifit)IntraCom[R.SymbolA]).ScanPerUnit * R.Rate));
                                            ((intrabenifit)IntraCom[R.SymbolB]).Benifit = ((intrabenifit)IntraCom[R.SymbolB]).Benifit + (Math.Abs(((intrabenifit)IntraCom[R.SymbolA]).Remqty * (R.UnitFactorB / R.UnitFactorA)) * Math.Abs(((intrabenifit)IntraCom[R.SymbolB]).ScanPerUnit) * R.Rate);
                                            // B keeps its leftover quantity in its own units with
                                            // its original sign. RemA is zeroed only after this
                                            // line reads it.
                                            IntraCom[R.SymbolB].Remqty = (Math.Abs(IntraCom[R.SymbolB].Remqty) - Math.Abs(IntraCom[R.SymbolA].Remqty * (R.UnitFactorB / R.UnitFactorA))) * Math.Sign(IntraCom[R.SymbolB].Remqty);
                                            IntraCom[R.SymbolA].Remqty = 0.00M;
                                        }
                                    }
                                }
                            }
                        }

                        // Writes back into the same margin table the scans were read from, chosen
                        // by the same position-type test as above.
                        if (e.PositionType == "EXPOS")
                        {
                            foreach (var u in IntraCom.Values)
                            {
                                // Rows are keyed by ClientCode + Segment + Symbol. A symbol with
                                // zero benefit is skipped, so its row keeps whatever IntraMargin
                                // it already had.
                                if (Variables.cMarginTableExchange.ContainsKey(this._client.ClientCode + this.Segment + u.Symbol)
                                && u.Benifit != 0)
                                {
                                    Variables.cMarginTableExchange[this._client.ClientCode + this.Segment +
                                    u.Symbol].IntraMargin = u.Benifit;
                                }
                            }
                        }
                        else if (e.PositionType == "PS03")
                        {
                            // PS03 results go to cBFMarginTable under the same key and
                            // zero-benefit rule.
                            foreach (var u in IntraCom.Values)
                            {
                                if (Variables.cBFMarginTable.ContainsKey(this._client.ClientCode + this.Segment + u.Symbol)
                                && u.Benifit != 0)
                                {
                                    Variables.cBFMarginTable[this._client.ClientCode + this.Segment +
                                    u.Symbol].IntraMargin = u.Benifit;
                                }
                            }
                        }

                        else if (e.PositionType == "PEAK")
                        {
                            // PEAK results go to cPeakMarginTable under the same key and
                            // zero-benefit rule.
                            foreach (var u in IntraCom.Values)
                            {
                                if (Variables.cPeakMarginTable.ContainsKey(this._client.ClientCode + this.Segment + u.Symbol)
                                && u.Benifit != 0)
                                {
                                    Variables.cPeakMarginTable[this._client.ClientCode + this.Segment +
                                    u.Symbol].IntraMargin = u.Benifit;
                                }
                            }
                        }

                        else if (e.PositionType == "EXPEAK")
                        {
                            // EXPEAK results go to cPeakExchangeMarginTable under the same key and
                            // zero-benefit rule.
                            foreach (var u in IntraCom.Values)
                            {
                                if (Variables.cPeakExchangeMarginTable.ContainsKey(this._client.ClientCode + this.Segment + u.Symbol)
                                && u.Benifit != 0)
                                {
                                    Variables.cPeakExchangeMarginTable[this._client.ClientCode + this.Segment +
                                    u.Symbol].IntraMargin = u.Benifit;
                                }
                            }
                        }

                        else
                        {
                            // All other position types go to cMarginTable under the same key and
                            // zero-benefit rule.
                            foreach (var u in IntraCom.Values)
                            {
                                if (Variables.cMarginTable.ContainsKey(this._client.ClientCode + this.Segment + u.Symbol)
                                && u.Benifit != 0)
                                {
                                    Variables.cMarginTable[this._client.ClientCode + this.Segment +
                                    u.Symbol].IntraMargin = u.Benifit;
                                }
                            }
                        }
                    }
                }
            }

            catch (Exception e1)
            {
                // Any exception, including a division by a zero unit factor, is logged and not
                // rethrown. Any IntraMargin values already written by the loops above stay in
                // place.
                LogWriter.WriteLog(this, e1);
            }
        }
    }
}
