/*
 * Pairs an ISIN with a date; sdate is DateTime.MinValue until assigned.
 */
using System;

namespace RMS.Reports
{
   public class T1t2Scrip
    {
        public string isin { get; set; }
        public DateTime sdate { get; set; }

       
    }

}
