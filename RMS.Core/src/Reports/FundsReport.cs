/*
 * Builds one funds record from a data row. It reads a clearing id column and splits a
 * comma-separated export column into named string fields.
 */
using System;
using System.Data;
namespace RMS.Reports
{
    public class FundsReport
    {
        public FundsReport(DataRow dr)
        {
            clgid = dr["CLG"].ToString();
            // The export text needs at least fifteen comma-separated parts because index 14 is
            // read; fewer parts throw IndexOutOfRangeException. Parts 4 and 8 to 13 are skipped. A
            // comma inside a value shifts every later field.
            string[] exports = dr["export"].ToString().Split(',');
            FundDate = exports[0].ToString();
            Segment = exports[1].ToString();
            cmcode = exports[2].ToString();
            cpcode = exports[3].ToString();
            Clintucc = exports[5].ToString();
            ClientType = exports[6].ToString();
            Amount = exports[7].ToString();
            Action = exports[14].ToString();
        }
        public string clgid { get; set; }
        public string Clintucc { get; set; }
        public string FundDate { get; set; }
        public string Segment { get; set; }
        public string cmcode { get; set; }
        public string cpcode { get; set; }
        public string ClientType { get; set; }
        public string Amount { get; set; }
        public string Action { get; set; }
    }
}
