/*
 * Rounds to two decimals, then moves the hundredths digit to the nearest 0.05 step. For example,
 * 3.42 becomes 3.40, 3.47 becomes 3.45 and 3.48 becomes 3.50, up to floating-point error.
 */
using System;

namespace RMS.Trades
{
    public static class Myextention
    {
        public static double round5(this double num)
        {
            double Rnum = num;
            string strnum = Math.Round(Rnum,2).ToString("0.00");
            double n;
            // r is the hundredths digit of the two-decimal text. Digits 0–2 round down, 3–7 go to
            // 5, and 8–9 carry up.
            double r = Convert.ToDouble(strnum.Substring((strnum.Length-1),1));
            Rnum = Convert.ToDouble(strnum);
            if (r < 2.5)
            {
                n = Rnum - (r / 100);
            }
            else if (r < 7.5)
            {
                n = (Rnum - (r / 100) + 0.05);
            }
            else
            {
                n = Rnum - (r / 100) + 0.1;
            }
            return n;
        }
    }
}
