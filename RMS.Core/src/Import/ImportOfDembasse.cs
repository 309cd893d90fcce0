/*
 * Moves margin-trading deposit balances from a linked Oracle database into segment-wise deposit
 * records, and loads a grouped futures-and-options trade summary into a dataset for position
 * loading. UpdateMarginTradingSegment first counts and then fetches per-party balances through the
 * database link named by Db. It collects them into parallel string arrays and sends them in
 * array-bound calls to RMSC_segmentwisedeposit, once with each row's exchange and once under
 * 'CASHMARGIN'. GetDatafromdatabasegaldatec runs a date-bounded aggregation over fotrnmast and
 * hands the filled TRX set to loadPOSdtrngGaldatec. UpdParam is a separate holder of three
 * settable values.
 */
using RMS.DataAccess;
using RMS.Logs;
using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
     /// <summary>
     /// Db is pasted into the SQL text after each '@', so it names the database link that PARTYMST
     /// and F_GetMTFFinbal are read through. An OracleException from an array call is logged for
     /// that call and the method carries on. Any other exception is caught at the bottom, logged,
     /// and ends the run.
     /// </summary>
     void UpdateMarginTradingSegment(string Db)
    {
        
            Oracle.ManagedDataAccess.Client.OracleConnection cn = null;
            // noofRecords sizes the three arrays; i is both the next write index and the count of
            // rows waiting to be sent.
            Int32 noofRecords = 0;
            Int32 i = 0;

            RMS.DataAccess.OracleDataAccess.GetConnection(ref cn);


            try
            {

               // For each party with a non-null margintradingcode, adds the 'M' and 'S' results of
               // F_GetMTFFinbal, each null turned to 0, at a fixed date literal. It tags the row
               // 'NSEEQ' and keeps only parties whose total is not zero. The text is kept in
               // Statment so the count and the fetch run the same query.
               Statment = " select par_code,exch,sum(dep) DEPOSIT from (" +
                               " select PAR_CODE, 'NSEEQ' EXCH,nvl(F_GetMTFFinbal@" + Db + "('M',PAR_CODE,'31-dec-2050','N', NULL),0)+nvl(F_GetMTFFinbal@" + Db + "('S',PAR_CODE,'31-dec-2050','N', NULL),0) DEP" +
                               " from PARTYMST@" + Db + "   where  margintradingcode is not null) group by par_code,exch having sum(dep)<>0";
                // Wrapping the query in count(*) gives the row total before fetching, so the
                // arrays can be allocated at exactly that length.
                Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand("select count(*)as noofrecord from(" + Statment + ")", cn);
                DataSet ds = new DataSet();
                new Oracle.ManagedDataAccess.Client.OracleDataAdapter(cmd).Fill(ds);

                // The count query yields one row; the loop only reads its noofrecord value.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    noofRecords = Int32.Parse(dr["noofrecord"].ToString());
                }

                string[] par_code, EXCH, DEPOSIT;

                par_code = new string[noofRecords];
                EXCH= new string[noofRecords];
                DEPOSIT = new string[noofRecords];
           

                cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(Statment,cn);
                ds = new DataSet();
                new Oracle.ManagedDataAccess.Client.OracleDataAdapter(cmd).Fill(ds);

                // Rows fill the arrays in order. Every 50000th row triggers a flush, after which i
                // returns to 0 and later rows overwrite the arrays from the start.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    par_code[i] = dr["PAR_CODE"].ToString();
                    EXCH[i] = dr["EXCH"].ToString();
                    DEPOSIT[i] = dr["DEPOSIT"].ToString();
                    i++;
                    // Example: with 120000 rows, flushes happen at rows 50000 and 100000, each
                    // sending 50000 entries, and the blocks after the loop send the remaining
                    // 20000.
                    if ((i % 50000) == 0)
                    {
                        using (Oracle.ManagedDataAccess.Client.OracleCommand orcmd1 = cn.CreateCommand())
                    {
                        orcmd1.CommandType = System.Data.CommandType.Text;

                        orcmd1.BindByName = true;

                        // The arrays are bound whole, and ArrayBindCount limits the call to their
                        // first i entries, so the PL/SQL block runs once per pending row in a
                        // single round trip.
                        orcmd1.Parameters.Add("pdepCODE", Oracle.ManagedDataAccess.Client.OracleDbType.NVarchar2, System.Data.ParameterDirection.Input).Value = par_code;
                        orcmd1.Parameters.Add("pEXCH", Oracle.ManagedDataAccess.Client.OracleDbType.NVarchar2, System.Data.ParameterDirection.Input).Value = EXCH;
                        orcmd1.Parameters.Add("pdepAmt", Oracle.ManagedDataAccess.Client.OracleDbType.NVarchar2, System.Data.ParameterDirection.Input).Value = DEPOSIT;

                        orcmd1.ArrayBindCount = i;
                        orcmd1.CommandText = " begin RMSC_segmentwisedeposit(:pEXCH,:pdepCODE,:pdepAmt,0); end;";

                        try
                        {
                            // GetConnection is called again on cn before executing, and the
                            // command is pointed at whatever cn holds afterwards.
                            if (i > 0)
                            {
                                DataAccess.OracleDataAccess.GetConnection(ref cn);
                                orcmd1.Connection = cn;
                                orcmd1.ExecuteNonQuery();
                            }
                        }
                        catch (Oracle.ManagedDataAccess.Client.OracleException exp)
                        {
                            LogWriter.WriteLog(this, exp);
                        }
                    }

                    // The same pending rows are sent a second time with the exchange fixed to
                    // 'CASHMARGIN'. pEXCH is not bound here because this block text does not
                    // reference it.
                    using (Oracle.ManagedDataAccess.Client.OracleCommand orcmd1 = cn.CreateCommand())
                    {
                        orcmd1.CommandType = System.Data.CommandType.Text;

                        orcmd1.BindByName = true;

                        orcmd1.Parameters.Add("pdepCODE", Oracle.ManagedDataAccess.Client.OracleDbType.NVarchar2, System.Data.ParameterDirection.Input).Value = par_code;
                        orcmd1.Parameters.Add("pdepAmt", Oracle.ManagedDataAccess.Client.OracleDbType.NVarchar2, System.Data.ParameterDirection.Input).Value = DEPOSIT;

                        orcmd1.ArrayBindCount = i;
                        orcmd1.CommandText = " begin RMSC_segmentwisedeposit('CASHMARGIN',:pdepCODE,:pdepAmt,0); end;";

                        try
                        {
                            if (i > 0)
                            {
                                DataAccess.OracleDataAccess.GetConnection(ref cn);
                                orcmd1.Connection = cn;
                                orcmd1.ExecuteNonQuery();
                            }
                        }
                        catch (Oracle.ManagedDataAccess.Client.OracleException exp)
                        {
                            LogWriter.WriteLog(this, exp);
                        }
                    }
                   
                    // Resetting i only after both calls makes both calls cover the same rows.
                    i = 0;
                }
                    }

                // Flushes the rows left after the last full batch, first with their own exchange
                // value. The i > 0 check skips the call when there were no rows or the count was
                // an exact multiple of 50000.
                using (Oracle.ManagedDataAccess.Client.OracleCommand orcmd1 = cn.CreateCommand())
                {
                    orcmd1.CommandType = System.Data.CommandType.Text;

                    orcmd1.BindByName = true;

                    orcmd1.Parameters.Add("pdepCODE", Oracle.ManagedDataAccess.Client.OracleDbType.NVarchar2, System.Data.ParameterDirection.Input).Value = par_code;
                    orcmd1.Parameters.Add("pEXCH", Oracle.ManagedDataAccess.Client.OracleDbType.NVarchar2, System.Data.ParameterDirection.Input).Value = EXCH;
                    orcmd1.Parameters.Add("pdepAmt", Oracle.ManagedDataAccess.Client.OracleDbType.NVarchar2, System.Data.ParameterDirection.Input).Value = DEPOSIT;

                    orcmd1.ArrayBindCount = i;
                    orcmd1.CommandText = " begin RMSC_segmentwisedeposit(:pEXCH,:pdepCODE,:pdepAmt,0); end;";

                    try
                    {
                        if (i > 0)
                        {
                            DataAccess.OracleDataAccess.GetConnection(ref cn);
                            orcmd1.Connection = cn;
                            orcmd1.ExecuteNonQuery();
                        }
                    }
                    catch (Oracle.ManagedDataAccess.Client.OracleException exp)
                    {
                        LogWriter.WriteLog(this, exp);
                    }
                }

                // Second pass over the same remainder under 'CASHMARGIN', matching the pair of
                // calls inside the loop.
                using (Oracle.ManagedDataAccess.Client.OracleCommand orcmd1 = cn.CreateCommand())
                {
                    orcmd1.CommandType = System.Data.CommandType.Text;

                    orcmd1.BindByName = true;

                    orcmd1.Parameters.Add("pdepCODE", Oracle.ManagedDataAccess.Client.OracleDbType.NVarchar2, System.Data.ParameterDirection.Input).Value = par_code;
                    orcmd1.Parameters.Add("pdepAmt", Oracle.ManagedDataAccess.Client.OracleDbType.NVarchar2, System.Data.ParameterDirection.Input).Value = DEPOSIT;

                    orcmd1.ArrayBindCount = i;
                    orcmd1.CommandText = " begin RMSC_segmentwisedeposit('CASHMARGIN',:pdepCODE,:pdepAmt,0); end;";

                    try
                    {
                        if (i > 0)
                        {
                            DataAccess.OracleDataAccess.GetConnection(ref cn);
                            orcmd1.Connection = cn;
                            orcmd1.ExecuteNonQuery();
                        }
                    }
                    catch (Oracle.ManagedDataAccess.Client.OracleException exp)
                    {
                        LogWriter.WriteLog(this, exp);
                    }
                }

            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Both dates are bound as Varchar2 strings, and a null argument is sent as DBNull. Each
        /// SETWISEAMNT window is ordered by exactly its partition columns, so every row in a
        /// partition is a peer and gets the partition's full netvalue total. MTM is 0 in the inner
        /// query, so its outer sum divided by 100000 is 0.
        /// </summary>
        public static void GetDatafromdatabasegaldatec(string fromdate, string todate)
        {
            string QryStmt = "";
            Oracle.ManagedDataAccess.Client.OracleConnection cn;
            cn = new Oracle.ManagedDataAccess.Client.OracleConnection();
            DataSet dtall = new DataSet("TRX");

            Oracle.ManagedDataAccess.Client.OracleDataAdapter OraDataAdap;
            OracleDataAccess.GetConnection(ref cn);

            // The inner query groups trades by settlement, date, symbol, instrument, option type,
            // strike, expiry and apflag; positive trn_qty counts as a buy and negative as a sell.
            // Buyprice is the quantity-weighted average: buys of 10 at 100 and 30 at 104 give 4120
            // / 40 = 103. Sellprice divides a negated value by a negative quantity sum, so sells
            // of -20 at 50 give -1000 / -20 = 50. NULLIF turns a zero quantity into null, so the
            // division yields null and NVL returns 0. Netvalue is sell value minus buy value.
            QryStmt = "select settno,trn_Date,symbol,segment,opty,sp,series,buyqty,Buyprice,Buyvalue,sellqty,sellprice,SellValue,netvalue, " +
                " closeprice,  sum(netValue) over(partition by trn_Date, settno,symbol,opty order by  trn_Date,settno,symbol,opty) SETWISEAMNT, " +
                " (sum(MTM)over(partition by trn_Date, settno,symbol order by  trn_Date,settno,symbol)/100000) MTM" +
                " from " +
                " (select settno,trn_Date,symbol,segment,opty,sp,series,buyqty,Buyprice,Buyvalue,sellqty,sellprice,SellValue,netvalue, " +
                " closeprice, MTM " +
                "   FROM" +
                "   (" +
                "SELECT NVL(fosettno, 0) settno," +
                "   trade_date trn_date, symbol, instrument_type segment, a.optiontype opty, a.strikeprice sp, a.expirydate series," +
                "   nvl(SUM(DECODE(SIGN(trn_qty), 1, trn_qty, 0)), 0) buyqty," +
                "   nvl(ROUND(SUM(DECODE(SIGN(trn_qty), 1, (trn_qty * tradeprice), 0)) /" +
                "   NULLIF(SUM(DECODE(SIGN(trn_qty), 1, trn_qty, 0)), 0), 2), 0) Buyprice," +
                "   nvl(SUM(DECODE(SIGN(trn_qty), -1, ABS(trn_qty), 0)), 0) sellqty," +
                "   nvl(ROUND(SUM(DECODE(SIGN(trn_qty), -1, (ABS(trn_qty) * tradeprice) * -1, 0)) / NULLIF(SUM(DECODE(SIGN(trn_qty), -1, trn_qty, 0)), 0), 2), 0) sellprice," +
                "   nvl(ROUND(SUM(DECODE(SIGN(trn_qty), 1, (trn_qty * tradeprice), 0)), 0), 0) Buyvalue," +
                "   nvl(ROUND(SUM(DECODE(SIGN(trn_qty), -1, (ABS(trn_qty) * tradeprice), 0)), 0), 0) SellValue," +
                "   nvl(ROUND(SUM(DECODE(SIGN(trn_qty), -1, (ABS(trn_qty) * tradeprice), 0)) - SUM(DECODE(SIGN(trn_qty), 1, (trn_qty * tradeprice), 0)), 0), 0) netvalue," +
                "   0 closeprice,    nvl(MAX(trn_lot), 0) LotSize, " +
                "   0  MTM," +
                "   NVL(apflag, 'N') apflag" +
                "   FROM fotrnmast a   where " +
                "   trade_date BETWEEN :fromdate AND :todate" +
                "  and  a.expirydate>=:todate" +
                "   AND tradestatus NOT       IN('BF', 'CF', 'CL')" +
                "   AND clientcode NOT IN(SELECT par_code FROM partymst WHERE branchind = 'BROKER')" +
                "   GROUP BY fosettno, trade_date, symbol, a.instrument_type, a.optiontype, a.strikeprice, a.expirydate, NVL(apflag, 'N'))" +
                "   ) order by 1";
            // If GetConnection leaves cn null, nothing is queried and loadPOSdtrngGaldatec is not
            // called.
            if (cn != null)
            {
                 
                // Only trades are aggregated that are dated between the two bound dates, expire on
                // or after todate, have a tradestatus other than BF, CF or CL, and belong to a
                // client that is not a BROKER-branch party. Rows come back ordered by settno.
                OraDataAdap = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(QryStmt, cn);
                // BindByName lets the single todate parameter serve both places where :todate
                // appears in the SQL.
                OraDataAdap.SelectCommand.BindByName = true;
                OraDataAdap.SelectCommand.Parameters.Add("fromdate", Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2).Value = (object)fromdate ?? DBNull.Value;
                OraDataAdap.SelectCommand.Parameters.Add("todate", Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2).Value = (object)todate ?? DBNull.Value;
                // The table is named RMSFO inside the TRX set, and loadPOSdtrngGaldatec receives
                // the whole set.
                OraDataAdap.Fill(dtall, "RMSFO");

                // Passes the current local time together with the filled set.
                loadPOSdtrngGaldatec(dtall,System.DateTime.Now);
            }
        }

    }

    /// <summary>
    /// Groups a database name, a parameter string and a partymst flag as plain settable properties.
    /// </summary>
    public class UpdParam
    {
        public string dbname { get; set; }
        public string param { get; set; }
        public bool partymst { get; set; }
    }
}
