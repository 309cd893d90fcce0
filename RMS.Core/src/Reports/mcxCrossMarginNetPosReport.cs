/*
 * Works out how far an index position (MCXBULLDEX or MCXMETLDEX) offsets opposite positions in its
 * member metals, and holds per-client, per-symbol margin amounts. Each position row turns its
 * quantity into units, takes off the units already counted as spread, and divides the rest by
 * Ratio. It then sums those per-metal figures over the rows in the shared cpn dictionary. isoffset
 * compares signs across the index and its metals, and offsetunit takes the smallest nonzero
 * absolute figure as the offsettable amount. The _S members repeat this chain on SpreadUnit, and
 * every value is recomputed from cpn on each read.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace RMS.Reports
{
    /// <summary>
    /// One netted position row; rows that are meant to be compared must share the same cpn
    /// dictionary so the member sums see one another.
    /// </summary>
    public class mcxCrossMarginNetpostemp
    {
        public string ClientCode { get; set; }
        public string Symbol { get; set; }
        public string OptionType { get; set; }
        public string InstrumentType { get; set; }
        public string Segment { get; set; }
        public DateTime ExpiryDate { get; set; }
        public double StrikePrice { get; set; }
        public int Qty { get; set; }
        /// <summary>
        /// Converts lots into units, for example Qty 2, mktlot 100 and multiplier 1 give 200; a
        /// negative Qty carries a short sign through every derived figure.
        /// </summary>
        public double TotalUnit
        {
            get
            {
                return Qty * this.mktlot * this.multiplier;
            }
        }
        public int SpreadUnit { get; set; }//for spread position
        /// <summary>
        /// The cast truncates TotalUnit before SpreadUnit is taken off, so TotalUnit 1.5 and
        /// SpreadUnit 0 give 1.
        /// </summary>
        public int RemainUnit { get { return (int)TotalUnit -SpreadUnit; } } //for separate possition from remain unit
        public double multiplier { get; set; }
        public int mktlot { get; set; }
        public int Ratio { get; set; }
        public int Priority { get; set; }
        /// <summary>
        /// Normalises remaining units by Ratio, e.g. RemainUnit 150 and Ratio 3 give 50; a Ratio of
        /// 0 yields 0 rather than dividing by zero.
        /// </summary>
        public double IUNIT { get { if (Ratio == 0) return 0; else return (double)RemainUnit / Ratio; } }
        /// <summary>
        /// Sums IUNIT over all rows in cpn whose Symbol is GOLD or GOLDM, including this row if it
        /// is stored there; an unset or empty cpn gives 0, and the metal sums below follow the same
        /// pattern.
        /// </summary>
        public double unitGOLD { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return this.cpn.Values.Where(x => x.Symbol == "GOLD" || x.Symbol == "GOLDM").Sum(x => x.IUNIT); } }
        public double unitSILVER { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return this.cpn.Values.Where(x => x.Symbol == "SILVER" || x.Symbol == "SILVERM").Sum(x => x.IUNIT); } }
        public double unitALUMINIUM { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return this.cpn.Values.Where(x => x.Symbol == "ALUMINIUM").Sum(x => x.IUNIT); } }
        public double unitCOPPER { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return this.cpn.Values.Where(x => x.Symbol == "COPPER").Sum(x => x.IUNIT); } }
        public double unitLEAD { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return this.cpn.Values.Where(x => x.Symbol == "LEAD").Sum(x => x.IUNIT); } }
        public double unitNICKEL { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return this.cpn.Values.Where(x => x.Symbol == "NICKEL").Sum(x => x.IUNIT); } }
        public double unitZINC { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return this.cpn.Values.Where(x => x.Symbol == "ZINC").Sum(x => x.IUNIT); } }

        /// <summary>
        /// Shared pool of rows, keyed by string, that all the unit sums read; it is never filled
        /// here, so it must be assigned before the sums mean anything.
        /// </summary>
        public ConcurrentDictionary<string, mcxCrossMarginNetpostemp> cpn;

        /// <summary>
        /// True only when the index units and every member sum lie on opposite sides, using the
        /// IsNegative and IsPositive checks; any other Symbol is never an offset.
        /// </summary>
        public bool isoffset
        {
            get
            {
                if (this.Symbol == "MCXBULLDEX")
                {
                    if (this.IUNIT.IsNegative() && unitGOLD.IsPositive() && unitSILVER.IsPositive()) return true;
                    if (this.IUNIT.IsPositive() && unitGOLD.IsNegative() && unitSILVER.IsNegative()) return true;
                    return false;
                }
                if (this.Symbol == "MCXMETLDEX")
                {
                    if (this.IUNIT.IsNegative() && unitALUMINIUM.IsPositive() && unitCOPPER.IsPositive() && unitZINC.IsPositive() && unitNICKEL.IsPositive() && unitLEAD.IsPositive()) return true;
                    if (this.IUNIT.IsPositive() && unitALUMINIUM.IsNegative() && unitCOPPER.IsNegative() && unitZINC.IsNegative() && unitNICKEL.IsNegative() && unitLEAD.IsNegative()) return true;
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Worked case: MCXBULLDEX with IUNIT -3, unitGOLD 2 and unitSILVER 5 is an offset, and the
        /// result is min(3, 2, 5) = 2; zeros are dropped before Min, and without an offset the
        /// result is 0.
        /// </summary>
        public double offsetunit
        {
            get
            {
                var units = new System.Collections.Generic.List<double>();
                // Only the member sums of this index are taken alongside IUNIT; those of the other
                // index are left out.
                units.Add(Math.Abs(this.IUNIT));
                if (this.Symbol == "MCXBULLDEX") units.Add(Math.Abs(this.unitGOLD));
                if (this.Symbol == "MCXBULLDEX") units.Add(Math.Abs(this.unitSILVER));
                if (this.Symbol == "MCXMETLDEX") units.Add(Math.Abs(this.unitALUMINIUM));
                if (this.Symbol == "MCXMETLDEX") units.Add(Math.Abs(this.unitCOPPER));
                if (this.Symbol == "MCXMETLDEX") units.Add(Math.Abs(this.unitNICKEL));
                if (this.Symbol == "MCXMETLDEX") units.Add(Math.Abs(this.unitZINC));
                if (this.Symbol == "MCXMETLDEX") units.Add(Math.Abs(this.unitLEAD));
                if (isoffset) return units.Where(x => x != 0).Min();
                return 0;
            }
        }
        /// <summary>
        /// Multiplies the summed Ratio of rows whose Symbol is exactly GOLD, leaving out GOLDM, by
        /// offsetunit and truncates; Ratio 1 with offsetunit 2.5 gives 2. SILVER does the same for
        /// rows whose Symbol is exactly SILVER.
        /// </summary>
        public int GOLD { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return (int)(this.cpn.Values.Where(x => x.Symbol == "GOLD").Sum(x => x.Ratio) * offsetunit); } }
        public int SILVER { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return (int)(this.cpn.Values.Where(x => x.Symbol == "SILVER").Sum(x => x.Ratio) * offsetunit); } }

        // for spread position
        public double IUNIT_S { get { if (Ratio == 0) return 0; else return (double)SpreadUnit / Ratio; } }
        /// <summary>
        /// Same per-metal sums as above, but built from IUNIT_S, so they cover only the units set
        /// aside in SpreadUnit.
        /// </summary>
        public double unitGOLD_S { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return this.cpn.Values.Where(x => x.Symbol == "GOLD" || x.Symbol == "GOLDM").Sum(x => x.IUNIT_S); } }
        public double unitSILVER_S { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return this.cpn.Values.Where(x => x.Symbol == "SILVER" || x.Symbol == "SILVERM").Sum(x => x.IUNIT_S); } }
        public double unitALUMINIUM_S { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return this.cpn.Values.Where(x => x.Symbol == "ALUMINIUM").Sum(x => x.IUNIT_S); } }
        public double unitCOPPER_S { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return this.cpn.Values.Where(x => x.Symbol == "COPPER").Sum(x => x.IUNIT_S); } }
        public double unitLEAD_S { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return this.cpn.Values.Where(x => x.Symbol == "LEAD").Sum(x => x.IUNIT_S); } }
        public double unitNICKEL_S { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return this.cpn.Values.Where(x => x.Symbol == "NICKEL").Sum(x => x.IUNIT_S); } }
        public double unitZINC_S { get { if (this.cpn == null || this.cpn.Count == 0) return 0; return this.cpn.Values.Where(x => x.Symbol == "ZINC").Sum(x => x.IUNIT_S); } }
        /// <summary>
        /// Same sign test as isoffset, applied to the spread figures instead of the remaining ones.
        /// </summary>
        public bool isoffset_S
        {
            get
            {
                if (this.Symbol == "MCXBULLDEX")
                {
                    if (this.IUNIT_S.IsNegative() && unitGOLD_S.IsPositive() && unitSILVER_S.IsPositive()) return true;
                    if (this.IUNIT_S.IsPositive() && unitGOLD_S.IsNegative() && unitSILVER_S.IsNegative()) return true;
                    return false;
                }
                if (this.Symbol == "MCXMETLDEX")
                {
                    if (this.IUNIT_S.IsNegative() && unitALUMINIUM_S.IsPositive() && unitCOPPER_S.IsPositive() && unitZINC_S.IsPositive() && unitNICKEL_S.IsPositive() && unitLEAD_S.IsPositive()) return true;
                    if (this.IUNIT_S.IsPositive() && unitALUMINIUM_S.IsNegative() && unitCOPPER_S.IsNegative() && unitZINC_S.IsNegative() && unitNICKEL_S.IsNegative() && unitLEAD_S.IsNegative()) return true;
                    return false;
                }
                return false;
            }
        }
        /// <summary>
        /// Builds the same candidate list as offsetunit, from the absolute spread figures for this
        /// index's own members.
        /// </summary>
        public double offsetunit_S
        {
            get
            {
                var units = new System.Collections.Generic.List<double>();
                units.Add(Math.Abs(this.IUNIT_S));
                if (this.Symbol == "MCXBULLDEX") units.Add(Math.Abs(this.unitGOLD_S));
                if (this.Symbol == "MCXBULLDEX") units.Add(Math.Abs(this.unitSILVER_S));
                if (this.Symbol == "MCXMETLDEX") units.Add(Math.Abs(this.unitALUMINIUM_S));
                if (this.Symbol == "MCXMETLDEX") units.Add(Math.Abs(this.unitCOPPER_S));
                if (this.Symbol == "MCXMETLDEX") units.Add(Math.Abs(this.unitNICKEL_S));
                if (this.Symbol == "MCXMETLDEX") units.Add(Math.Abs(this.unitZINC_S));
                if (this.Symbol == "MCXMETLDEX") units.Add(Math.Abs(this.unitLEAD_S));
                // Nonzero minimum of the spread figures when they offset, e.g. 4, 6 and 1 give 1;
                // otherwise 0.
                if (isoffset_S) return units.Where(x => x != 0).Min();
                return 0;
            }
        }

    }

    /// <summary>
    /// Margin record for one client and symbol, holding exposure and span amounts as decimals along
    /// with nov.
    /// </summary>
    public class mcxCrossymbol
    {
        public string Client { get; set; }
        public string Symbol { get; set; }
        public decimal ExposureMargin { get; set; }
        public decimal SpanMargin { get; set; }
        public decimal nov { get; set; }
    }
}
