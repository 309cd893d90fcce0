/*
 * Aggregate buy and sell quantities, values and STT for one exchange.
 */
using System;

namespace RMS.Reports
{
    public class newstt
    {
        public string EXCH { get; set; }

        public int buyqty { get; set; }
        public int sellqty { get; set; }
        public int netqty { get; set; }

        public double buyvalue { get; set; }
        public double selvalue { get; set; }
        public double netvalue{ get; set; }

        public double stt { get; set; }

        public double nwap
        {
            get
            {

                // Divides the total absolute value by the total absolute quantity and rounds to 2
                // places. For example, 1000 + 520 over 100 + 50 gives 10.13. Zero total quantity
                // yields NaN or Infinity.
                return Math.Round((Math.Abs(selvalue) + Math.Abs(buyvalue)) / (Math.Abs(sellqty) + Math.Abs(buyqty)), 2);
            }
        }
    }
}
