/*
 * Reads one client code and its margin from the CLIENTCODE and ADMARGIN columns of a data row.
 */
using System;
using System.Data;

namespace RMS.Masters
{    public class PreCashMargin
    {
        public PreCashMargin(DataRow dr)
        {
            Clientcd = dr["CLIENTCODE"].ToString();
            PreMMargin = Convert.ToDouble(dr["ADMARGIN"].ToString());
        }

        public String Clientcd { get; set; }
        public double PreMMargin { get; set; }
    }
}
