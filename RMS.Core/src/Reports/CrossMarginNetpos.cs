/*
 * Plain record of one client's position in a symbol or contract, with the cross-margin ratio and
 * priority attached.
 */
using System;
using System.Collections.Generic;

namespace RMS.Reports
{
    public class CrossMarginNetpos
    {
        public string ClientCode { get; set; }

        public string Symbol { get; set; }

        public string FSymbol { get; set; }

        public string OptionType { get; set; }

        public string InstrumentType { get; set; }

        public string Segment { get; set; }

        public DateTime ExpiryDate { get; set; }

        public double StrikePrice { get; set; }

        public double Qty { get; set; }

        public double Ratio { get; set; }

        public int Priority { get; set; }

        /// <summary>
        /// A public field rather than a property, and null until a caller assigns a list.
        /// </summary>
        public List<CrossMarginNetpos> cpn;
    }
}
