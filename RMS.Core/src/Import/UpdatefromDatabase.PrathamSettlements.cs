/*
 * Loads grouped NSEFO trades for a date range from Oracle, derives an average buy price, an
 * average sell price and a settlement number for each row, and passes each row to a FONETPosition
 * constructor.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Global;
using RMS.Logs;
using RMS.Reports;

namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        /// <summary>
        /// Settlement-wise NSEFO report: the stored trades of the dates fromdt..todt, bought and sold
        /// per trade date and contract, into cFONETPositiondtrngpratham. Each trade date is one
        /// settlement, numbered from 1.
        /// </summary>
        public static void GetDatafromdatabasepratham(string fromdt, string todt)
        {
            OracleConnection conn = null;
            OracleDataAccess.GetConnection(ref conn);
            try
            {
                // The shared dictionary is replaced before the query runs, so its earlier contents
                // are dropped even if the load then fails.
                Variables.cFONETPositiondtrngpratham = new ConcurrentDictionary<string, FONETPosition>();
                // Positive quantities count as buys and negative ones as sells with the sign
                // removed, summed per trade date and contract.
                OracleCommand cmd = new OracleCommand("select TRADE_DATE TRN_DATE, INSTRUMENT_TYPE SEGMENT, SYMBOL, EXPIRYDATE SERIES, OPTIONTYPE OPTY, nvl(STRIKEPRICE,0) SP," +
                    " sum(case when TRN_QTY>0 then TRN_QTY else 0 end) BUYQTY, sum(case when TRN_QTY<0 then -TRN_QTY else 0 end) SELLQTY," +
                    " sum(case when TRN_QTY>0 then TRN_QTY*TRADEPRICE else 0 end) BUYVALUE, sum(case when TRN_QTY<0 then -TRN_QTY*TRADEPRICE else 0 end) SELLVALUE" +
                    " from RMSC_RMSTRNFO where EXCHANGE='NSEFO' and TRADE_DATE between :pfrom and :pto group by TRADE_DATE, INSTRUMENT_TYPE, SYMBOL, EXPIRYDATE, OPTIONTYPE, STRIKEPRICE", conn);
                cmd.BindByName = true;
                // Both bounds are parsed with the current culture by Convert.ToDateTime; an
                // unparsable string throws and is only logged.
                cmd.Parameters.Add("pfrom", OracleDbType.Date, ParameterDirection.Input).Value = Convert.ToDateTime(fromdt);
                cmd.Parameters.Add("pto", OracleDbType.Date, ParameterDirection.Input).Value = Convert.ToDateTime(todt);
                DataSet ds = new DataSet();
                new OracleDataAdapter(cmd).Fill(ds, "FO");
                DataTable dt = ds.Tables["FO"];
                // The derived columns are added before the loop so that each row carries them when
                // it is handed to FONETPosition.
                dt.Columns.Add("SETTNO", typeof(int));
                dt.Columns.Add("BUYPRICE", typeof(double));
                dt.Columns.Add("SELLPRICE", typeof(double));
                var dates = dt.Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r["TRN_DATE"]).Date).Distinct().OrderBy(d => d).ToList();
                foreach (DataRow dr in dt.Rows)
                {
                    // The settlement number is the row's date position among the sorted distinct
                    // dates plus one; rows dated d1, d2, d1 give 1, 2, 1.
                    dr["SETTNO"] = dates.IndexOf(Convert.ToDateTime(dr["TRN_DATE"]).Date) + 1;
                    // The average price is value divided by quantity, or 0 when there is no
                    // quantity; 300 bought for 30000 gives 100.
                    dr["BUYPRICE"] = Convert.ToDouble(dr["BUYQTY"]) == 0 ? 0 : Convert.ToDouble(dr["BUYVALUE"]) / Convert.ToDouble(dr["BUYQTY"]);
                    dr["SELLPRICE"] = Convert.ToDouble(dr["SELLQTY"]) == 0 ? 0 : Convert.ToDouble(dr["SELLVALUE"]) / Convert.ToDouble(dr["SELLQTY"]);
                    new FONETPosition(dr, "back", Convert.ToDateTime(todt), "pratham");
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
        }
    }
}
