/*
 * Builds one reference rate row, mapping seq 1 to 4 onto USD, GBP, EUR and JPY; the JPY rate is
 * divided by 100, so 150 becomes 1.5.
 */
using System;

namespace RMS.Rate
{
	public class rbirate
	{
        public rbirate(int seq, DateTime rdate,decimal rate)
		{
			if (seq ==1)
			{
				this.Symbol = "USD";
			}
			else if(seq==2)
			{
				this.Symbol = "GBP";
			}
			else if(seq==3)
			{
				this.Symbol = "EUR";
			}
			else if (seq == 4)
			{
				this.Symbol = "JPY";
				rate /= 100;
			}
			this.Date = rdate;
			this.Rate = rate;		
			
		}

        public DateTime Date { get; set; }
        public string Symbol { get; set; }
        public decimal Rate { get; set; }
    }
}
