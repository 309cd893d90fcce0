/*
 * Accumulates buy and sell quantities and values for one client and symbol in a segment,
 * recomputing net quantity and net value after each trade.
 */
using System;

namespace RMS.Reports
{
    public class EqNetPosCross
    {
        public string Segment { get; set; }
        public string ClientCode { get; set; }
        public string Symbol { get; set; }

        public int NetQty { get; set; }
        public double NetValue { get; set; }

        public int BuyQty { get; set; }
        public int SellQty { get; set; }
        public double SellValue { get; set; }
        public double BuyValue { get; set; }

        /// <summary>
        /// Only addtrade takes this lock; the property setters do not.
        /// </summary>
        private Object crosslock = new Object();
        /// <summary>
        /// A positive Quantity is a buy and a negative one a sell; MODI subtracts the trade,
        /// undoing an earlier call with the same arguments. For example, buy 10 at 100, then sell 4
        /// at 110, gives NetQty 6 and NetValue 440 - 1000 = -560. A zero quantity changes nothing
        /// but still recomputes the nets.
        /// </summary>
        public void addtrade(String Modify, int Quantity, double MarketRate)
        {
            lock (crosslock)
            {
                if (Modify == "MODI")
                {
                    if (Quantity > 0)
                    {
                        BuyQty -= Quantity;
                        BuyValue -= (Quantity * MarketRate);
                    }
                    else if (Quantity < 0)
                    {
                        SellQty -= Math.Abs(Quantity);
                        SellValue -= (MarketRate * Math.Abs(Quantity));
                    }
                }
                else
                {
                    if (Quantity > 0)
                    {
                        BuyQty += Quantity;
                        BuyValue += (Quantity * MarketRate);
                    }
                    else if (Quantity < 0)
                    {
                        SellQty += Math.Abs(Quantity);
                        SellValue += (MarketRate * Math.Abs(Quantity));
                    }
                }
                NetQty = BuyQty - SellQty;
                NetValue = SellValue - BuyValue;
            }
        }
    }
}
