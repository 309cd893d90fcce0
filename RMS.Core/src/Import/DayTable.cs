/*
 * Makes sure an Oracle table exists for the given trade date and segment, creating it from a fixed
 * column list when a probe query fails.
 */
using System;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using RMS.Logs;

namespace RMS.Backoffice
{
    /// <summary>
    /// The back-office day tables that clTradeImport fills: N ddMMyyyy for NSEEQ trades and
    /// FNO ddMMyyyy for NSEFO trades. GetTableDef creates the day's table when it is missing.
    /// </summary>
    public static class DayTable
    {
        /// <summary>
        /// Column specs: a name ending in " N" becomes NUMBER, one ending in " D" becomes DATE, and
        /// any other name becomes VARCHAR2(50).
        /// </summary>
        const string NSEEQ = "TR_TRDNO,TR_SYMBOL,TR_SERIES,TR_USERID,TR_BRANCH,TR_QTY N,TR_BALQTY N,TR_MKTRATE N,TR_NETRATE N,TR_PRO,TR_ORGCLIENTID,TR_TRDID,TR_TRNTYPE,TR_DATE D,TR_TIME,TR_ORDNO,TR_ORDTIME,TR_CTCLTERMID";
        const string NSEFO = "TRADENO,TRADESTATUS,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE N,OPTIONTYPE,BOOKTYPE,BOOKTYPENAME,MKT_TYPE,USERID,BRANCHID,BUYSELLIND,TRN_QTY N,TRADEPRICE N,NETPRICE N,PRO_CLIENT,ORGCLIENTID,TMID,OPENCLOSFLAG,TRADE_TIME,ORDERNO,TRADE_DATE,ORDER_TIME,CTCLTERMID,EXCHANGE";

        public static bool GetTableDef(DateTime date, string segment, ref OracleConnection conn)
        {
            // The date is appended as ddMMyyyy; any segment other than NSEEQ gets the FNO prefix.
            string table = (segment == "NSEEQ" ? "N" : "FNO") + date.ToString("ddMMyyyy");
            using (OracleCommand cmd = new OracleCommand("select count(*) from " + table + " where 1=0", conn))
            {
                try
                {
                    // The where 1=0 probe reads no rows. Any exception, not just a missing table,
                    // is taken to mean the table is absent and leads to the create attempt.
                    cmd.ExecuteScalar();
                    return true;
                }
                catch (Exception)
                {
                }
                try
                {
                    // For example, TR_QTY N becomes TR_QTY NUMBER and TR_SYMBOL becomes TR_SYMBOL
                    // VARCHAR2(50).
                    var cols = (segment == "NSEEQ" ? NSEEQ : NSEFO).Split(',').Select(c => c.EndsWith(" N") ? c.Replace(" N", " NUMBER") : c.EndsWith(" D") ? c.Replace(" D", " DATE") : c + " VARCHAR2(50)");
                    cmd.CommandText = "create table " + table + "(" + string.Join(",", cols) + ")";
                    cmd.ExecuteNonQuery();
                    return true;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex);
                    return false;
                }
            }
        }
    }
}
