/*
 * Models MCX net positions for cross-margining an index contract against its component metals.
 * Each mcxCrossMarginNetpos converts its quantity into units (Qty × mktlot × multiplier) and
 * divides by Ratio to give IUNIT. Once a caller fills cpn with positions, the per-metal sums add
 * up IUNIT across it. isoffset checks whether an MCXBULLDEX or MCXMETLDEX position runs opposite
 * to all of its components, and offsetunit sizes that offset. IndexSymbolMap carries symbol,
 * expiry, lot, multiplier and ratio data, plus a nested list of its own type.
 */
using RMS.Global;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RMS.Reports
{
    public class IndexSymbolMap
    {
        public string Symbol { get; set; }
        public DateTime Expirydate { get; set; }
        public string instrument { get; set; }
        public Int32 mktlot { get; set; }
        public double multipler { get; set; }
        public int ratio { get; set; }
        public List<RMS.Reports.IndexSymbolMap> isl { get; set; }
    }

    public class mcxCrossMarginNetpos
    {
        /// <summary>
        /// Null until a caller assigns it. The per-metal sums read every value in it and return 0
        /// while it is null or empty.
        /// </summary>
        public ConcurrentDictionary<string, RMS.Reports.mcxCrossMarginNetpos> cpn = null;
        public string ClientCode { get; set; }
        public string Symbol { get; set; }
        public string OptionType { get; set; }
        public string InstrumentType { get; set; }
        public string Segment { get; set; }
        public DateTime ExpiryDate { get; set; }
        public double StrikePrice { get; set; }
        public int Qty { get; set; }
        /// <summary>
        /// Qty and mktlot multiply as int before the double multiplier is applied, e.g. 2 × 100 ×
        /// 1.5 gives 300.
        /// </summary>
        public double TotalUnit { get { return Qty * mktlot * multiplier; } }
        public int SpreadUnit { get; set; }
        /// <summary>
        /// The cast truncates TotalUnit toward zero before SpreadUnit is subtracted, so a total of
        /// 300.9 with 100 spread gives 200.
        /// </summary>
        public int RemainUnit { get { return (int)TotalUnit - SpreadUnit; } }
        public double multiplier { get; set; }
        public int mktlot { get; set; }
        public int Ratio { get; set; }
        public int Priority { get; set; }
        /// <summary>
        /// This is double division: TotalUnit 300 with Ratio 3 gives 100, and a Ratio of 0 gives
        /// infinity or NaN rather than an exception.
        /// </summary>
        public double IUNIT { get { return TotalUnit / Ratio; } }
        /// <summary>
        /// GOLD and GOLDM are summed into one figure, as are SILVER and SILVERM below. Symbol
        /// matching is exact and case-sensitive.
        /// </summary>
        public double unitGOLD { get { if (cpn == null || cpn.Count == 0) return 0; return cpn.Values.Where(x => ((x.Symbol == "GOLD" || x.Symbol == "GOLDM"))).Sum(x => x.IUNIT); } }
        public double unitSILVER { get { if (cpn == null || cpn.Count == 0) return 0; return cpn.Values.Where(x => ((x.Symbol == "SILVER" || x.Symbol == "SILVERM"))).Sum(x => x.IUNIT); } }
        public double unitALUMINIUM { get { if (cpn == null || cpn.Count == 0) return 0; return cpn.Values.Where(x => ((x.Symbol == "ALUMINIUM"))).Sum(x => x.IUNIT); } }
        public double unitCOPPER { get { if (cpn == null || cpn.Count == 0) return 0; return cpn.Values.Where(x => ((x.Symbol == "COPPER"))).Sum(x => x.IUNIT); } }
        public double unitLEAD { get { if (cpn == null || cpn.Count == 0) return 0; return cpn.Values.Where(x => ((x.Symbol == "LEAD"))).Sum(x => x.IUNIT); } }
        public double unitNICKEL { get { if (cpn == null || cpn.Count == 0) return 0; return cpn.Values.Where(x => ((x.Symbol == "NICKEL"))).Sum(x => x.IUNIT); } }
        public double unitZINC { get { if (cpn == null || cpn.Count == 0) return 0; return cpn.Values.Where(x => ((x.Symbol == "ZINC"))).Sum(x => x.IUNIT); } }

        /// <summary>
        /// True only for the two index symbols. The index units must have one sign, by IsNegative
        /// and IsPositive, while every component sum has the other sign. One component on the
        /// index's side, or any other symbol, gives false.
        /// </summary>
        public bool isoffset
        {
            get
            {
                if (Symbol == "MCXBULLDEX")
                {
                    if (IUNIT.IsNegative() && this.unitGOLD.IsPositive() && this.unitSILVER.IsPositive()) return true;
                    if (IUNIT.IsPositive() && this.unitGOLD.IsNegative() && this.unitSILVER.IsNegative()) return true;
                    return false;
                }
                else if (Symbol == "MCXMETLDEX")
                {
                    if (IUNIT.IsNegative() && this.unitALUMINIUM.IsPositive() && this.unitCOPPER.IsPositive() && this.unitZINC.IsPositive() && this.unitNICKEL.IsPositive() && this.unitLEAD.IsPositive()) return true;
                    if (IUNIT.IsPositive() && this.unitALUMINIUM.IsNegative() && this.unitCOPPER.IsNegative() && this.unitZINC.IsNegative() && this.unitNICKEL.IsNegative() && this.unitLEAD.IsNegative()) return true;
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// The offset is the smallest non-zero absolute units among the index and all component
        /// sums; metals outside the index are not considered. For example, index −3 against
        /// gold 5 and silver 2 gives 2.
        /// </summary>
        public double offsetunit
        {
            get
            {
                List<double> l = new List<double>();
                l.Add(Math.Abs(IUNIT));
                if (Symbol == "MCXBULLDEX") l.Add(Math.Abs(this.unitGOLD));
                if (Symbol == "MCXBULLDEX") l.Add(Math.Abs(this.unitSILVER));
                if (Symbol == "MCXMETLDEX") l.Add(Math.Abs(this.unitALUMINIUM));
                if (Symbol == "MCXMETLDEX") l.Add(Math.Abs(this.unitCOPPER));
                if (Symbol == "MCXMETLDEX") l.Add(Math.Abs(this.unitNICKEL));
                if (Symbol == "MCXMETLDEX") l.Add(Math.Abs(this.unitZINC));
                if (Symbol == "MCXMETLDEX") l.Add(Math.Abs(this.unitLEAD));
                // Components are gathered before the isoffset check, and the zero filter drops
                // flat components before Min is taken.
                if (this.isoffset) return l.Where(x => x != 0).Min();
                else return 0;
            }
        }
    }
}
