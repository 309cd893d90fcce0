/*
 * Adds a double extension that rounds to two decimals and then snaps the hundredths digit to 0 or
 * 5.
 */
using System;
namespace RMS.Reports
{
    public static class  Myextention
    {
        public static double round5(this double num)
        {
            
            double cc=num;
            string tt = Math.Round(cc, 2).ToString("0.00");

            double gg;

            double tr = Convert.ToDouble(tt.Substring(tt.Length - 1, 1));

           

                cc = Convert.ToDouble(tt);
                // tr is the last printed digit, from 0 to 9. Digits 0 to 2 drop to 0, 3 to 7
                // become 5, and 8 or 9 carry up. For example, 12.37 gives 12.37 - 0.07 + 0.05 =
                // 12.35, and 12.38 gives 12.40.
                if (tr < 2.5)
                {

                    gg = cc - (tr / 100);
                }
                else if (tr < 7.5)
                {

                    gg = cc - (tr / 100) + 0.05;

                }
                else
                {
                    gg = cc - (tr /100) + .1;
                }

                return gg;



          


        }
    }
}
