/*
 * Values each client's collateral from an Oracle source reached through the database link named by
 * Db, and writes the amounts into local deposit records through stored procedures.
 * UpdateCollateral, UpdateCollateralccmargin and UpdateStockincolatral follow the same path. Each
 * builds a per-client query and runs it once inside a count(*) wrapper to size two parallel string
 * arrays. It then runs the query itself, copies each row that has a non-empty client code, and
 * sends the arrays to a PL/SQL block in a single array-bound execution. UpdateCollateral picks its
 * query from the Db name and from the class flags, and uses the shared Delete flag to zero
 * COLLATERAL once per run.
 */
using RMS.Global;
using RMS.DataAccess;
using RMS.Logs;
using System;
using System.Data;
using System.Net.Http;

namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        /// <summary>
        /// Db is appended after '@' in every table and function name, so it selects the database
        /// link. vardate reaches SQL only through AddVarRateParameters, and only when the chosen
        /// query uses :pvardate. Exceptions are logged, not thrown.
        /// </summary>
        private void UpdateCollateral(string Db, string vardate)
        {
            Oracle.ManagedDataAccess.Client.OracleConnection oConnection = null;
            Oracle.ManagedDataAccess.Client.OracleCommand oCommand;
            string str;
            int i = 0, j = 0;

            OracleDataAccess.GetConnection(ref oConnection);
            string mkt = string.Empty; string Qbencuspa = string.Empty;
            // When BENCUSPA is "N", deposits whose marginid is BENCUSPA are left out. nvl turns a
            // null marginid into 'N', so those rows are kept. Both filters are used only by the
            // SHIL and CAP queries, not by the COMDATA or FXDATA ones.
            if (Variables.para["BENCUSPA"] == "N")
            {
                Qbencuspa = " and nvl(marginid, 'N') <> 'BENCUSPA' ";
            }
            // When MARGINTRDCOL is "Y", rows with mkttype MRGNTRD are dropped. A null mkttype
            // counts as 'F&O' and is kept.
            if (Variables.para["MARGINTRDCOL"] == "Y")
            {
                mkt = " and nvl(mkttype, 'F&O') != 'MRGNTRD'";
            }
            try
            {
                str = string.Empty;


                // Db is matched without regard to case. If GetUpdate returns false, control falls
                // to the later branches, and COMDATA ends in the final else, which tries the CAP
                // query on the same link. Net quantity is credits minus debits per client and
                // scrip, and zero nets are dropped. The amount is qty * closing rate * VARIANCE /
                // 100, with a null rate read as 0 and a null VARIANCE as 100. For example, 10 * 50
                // * 80 / 100 = 400.
                if ((Db.ToUpper() == "COMDATA" || Db.ToUpper() == "COMPRO") && GetUpdate(Db, "COM", updtype.COLLATRAL))
                {
                    str = "select clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,CLOSPRICE  from sharemst@" + Db + " s, (select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate@" + Db + "('" + Variables.PrevBusinessDate["NSEFO"].Date.ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from securitydeposit@" + Db + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d where d.scripcd=s.sh_code ) group by clientcd";
                }
                else if ((Db.ToUpper() == "FXDATA" || Db.ToUpper() == "FXPRO") && GetUpdate(Db, "CUR", updtype.COLLATRAL))
                {
                    // Same query text as the COMDATA branch, with the same tables and the same
                    // previous NSEFO business date for the closing rate. Only the GetUpdate
                    // segment differs.
                    str = "select clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,CLOSPRICE  from sharemst@" + Db + " s, (select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate@" + Db + "('" + Variables.PrevBusinessDate["NSEFO"].Date.ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from securitydeposit@" + Db + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d where d.scripcd=s.sh_code ) group by clientcd";
                }
                else if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                {
                    // Every piece added here ends in "UNION ALL", so the string is only valid once
                    // the CAP branch or the dual placeholder below appends a closing select.
                    if (GetUpdate(Db, "COM", updtype.COLLATRAL))
                    {
                        str = str + "select clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,CLOSPRICE  from cosharemst@" + Db + " s, (select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate_co@" + Db + "('" + Variables.PrevBusinessDate["NSEFO"].Date.ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from cosecuritydeposit@" + Db + " where 1=1 " + mkt + Qbencuspa + "  group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d where d.scripcd=s.sh_code ) group by clientcd UNION ALL ";

                    }
                    if (GetUpdate(Db, "CUR", updtype.COLLATRAL))
                    {
                        str = str + " select clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,CLOSPRICE  from fxsharemst@" + Db + " s, (select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate_fx@" + Db + "('" + Variables.PrevBusinessDate["NSEFO"].Date.ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from fxsecuritydeposit@" + Db + " where 1=1 " + mkt + Qbencuspa + "  group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d where d.scripcd=s.sh_code ) group by clientcd UNION ALL ";

                    }
                    if (GetUpdate(Db, "CAP", updtype.COLLATRAL))
                    {
                        // With ConsiderPleagebleStock set, the inner query joins sharemst and
                        // counts only scrips whose pledgeable flag is 'Y' or null. varfromsharmst
                        // then picks the percentage source: sharemst VARIANCE, or f_getTotalvarper
                        // with the bound date and rate.
                        if (ConsiderPleagebleStock)
                        {
                            if (varfromsharmst)
                            {
                                // VARIANCE is taken with max so it can sit in the grouped select.
                                // The closing rate comes from fun_getclosrateNew with the settno
                                // entries in the order 2, 0, 1.
                                str = str + " select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl(VARIANCE,100)/100)  as amt from (select  clientcd,scripcd, max(VARIANCE) VARIANCE,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + " ,sharemst@" + Db + " where scripcd=sh_code and NVL(pledgeable,'Y')='Y' " + mkt + Qbencuspa + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) group by clientcd";
                            }
                            else
                            {
                                // A null from f_getTotalvarper falls back to 100 and a null rate
                                // to 0. The :pvardate and :pvarrate placeholders are what make
                                // AddVarRateParameters bind values.
                                str = str + " select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( f_getTotalvarper@" + Db + "(:pvardate,scripcd,:pvarrate) ,100)/100)  as amt from (select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + " ,sharemst@" + Db + " where scripcd=sh_code and NVL(pledgeable,'Y')='Y' " + mkt + Qbencuspa + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) group by clientcd";
                            }

                        }
                        else
                        {
                            if (varfromsharmst)
                            {
                                // All scrips count here. VARIANCE is read from sharemst after the
                                // net quantities are grouped, through the join on scripcd =
                                // sh_code.
                                str = str + " select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( VARIANCE,100)/100)  as amt from (select  d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE  from sharemst@" + Db + " s,(select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + " where 1=1 " + mkt + Qbencuspa + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0)  d  where d.scripcd=s.sh_code )group by clientcd";
                            }
                            else
                            {
                                // This query never touches sharemst, so scrips without a sharemst
                                // row are still valued.
                                str = str + " select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( f_getTotalvarper@" + Db + "(:pvardate,scripcd,:pvarrate) ,100)/100)  as amt from (select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + " where 1=1 " + mkt + Qbencuspa + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) group by clientcd";
                            }

                        }

                    }
                    else
                    {
                        // Closes the trailing UNION ALL when CAP is not updated. In Oracle '' is
                        // NULL, so this row's CLIENTCD reads back as DBNull, whose ToString is
                        // empty, and the copy loop skips it.
                        str = str + " select '' clientcd,0 amt from dual";
                    }
                }
                else
                {

                    // Any other Db gets only the CAP query. If GetUpdate returns false, str stays
                    // empty and the count query has no inner select. Oracle then rejects it, and
                    // the outer catch logs the error with collateral and Delete left as they were.
                    if (GetUpdate(Db, "CAP", updtype.COLLATRAL))
                    {
                        if (ConsiderPleagebleStock)
                        {
                            if (varfromsharmst)
                            {
                                str = "select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl(VARIANCE ,100)/100)  as amt from (select  clientcd,scripcd , max(VARIANCE) VARIANCE,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + " ,sharemst@" + Db + " where scripcd=sh_code and NVL(pledgeable,'Y')='Y'  " + mkt + Qbencuspa + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) group by clientcd";
                            }
                            else
                            {
                                str = "select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( f_getTotalvarper@" + Db + "(:pvardate,scripcd,:pvarrate) ,100)/100)  as amt from (select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + " ,sharemst@" + Db + " where scripcd=sh_code and NVL(pledgeable,'Y')='Y'  " + mkt + Qbencuspa + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) group by clientcd";
                            }

                        }
                        else
                        {
                            if (varfromsharmst)
                            {
                                str = "select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( VARIANCE,100)/100)  as amt from(select  d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE  from sharemst@" + Db + " s,(select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + " where 1=1 " + mkt + Qbencuspa + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d  where d.scripcd=s.sh_code ) group by clientcd";
                            }
                            else
                            {
                                str = "select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( f_getTotalvarper@" + Db + "(:pvardate,scripcd,:pvarrate) ,100)/100)  as amt from (select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + " where 1=1 " + mkt + Qbencuspa + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) group by clientcd";
                            }

                        }

                    }

                }

                // The count comes from a separate execution of the same text and only sizes the
                // arrays. The loop keeps the value of the single row returned.
                oCommand = new Oracle.ManagedDataAccess.Client.OracleCommand("select count(*) noofrecord from(" + str + ")", oConnection);
                // Both executions carry the placeholders, so each needs the binds.
                AddVarRateParameters(oCommand, str, vardate);
                DataSet oDs = new DataSet();
                Oracle.ManagedDataAccess.Client.OracleDataAdapter oAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(oCommand);
                oAdapter.Fill(oDs);
                foreach (DataRow oDr in oDs.Tables[0].Rows)
                {
                    i = int.Parse(oDr["noofrecord"].ToString());
                }
                // Arrays are sized by the count, placeholder rows included, so j can end below i.
                // ArrayBindCount = j sends only the filled entries.
                string[] clientCode = new string[i], netbal = new string[i];
                string[] temp = new string[i];
                oCommand = new Oracle.ManagedDataAccess.Client.OracleCommand(str, oConnection);
                AddVarRateParameters(oCommand, str, vardate);
                oDs = new DataSet();
                oAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(oCommand);
                oAdapter.Fill(oDs);
                // The reset of every COLLATERAL to 0 runs only while Delete is set, and only once
                // the valuation rows are read, so a failed query leaves the amounts as they were.
                // It is cleared right after, so later calls in the same run do not wipe amounts
                // already written.
                if (Delete)
                {
                    oCommand = new Oracle.ManagedDataAccess.Client.OracleCommand("update rmsc_Deposit set COLLATERAL=0", oConnection);
                    oCommand.ExecuteNonQuery();
                    Delete = false;
                }

                // Rows with an empty client code are skipped. Amounts travel as the text of the
                // returned number, which is why the parameters are Varchar2.
                foreach (DataRow oDr in oDs.Tables[0].Rows)
                {
                    if (oDr["CLIENTCD"].ToString() != string.Empty)
                    {
                        clientCode[j] = oDr["CLIENTCD"].ToString();
                        netbal[j] = oDr["AMT"].ToString();
                        j++;
                    }

                }
                // With array binding, one ExecuteNonQuery runs the block once per client and
                // amount pair.
                using (Oracle.ManagedDataAccess.Client.OracleCommand command = oConnection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.BindByName = true;//array binding same parameter

                    command.Parameters.Add("pcolCODE", Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = clientCode;
                    command.Parameters.Add("pcolAmt", Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = netbal;

                    command.ArrayBindCount = j;

                    command.CommandText = " begin rmsc_getupdateDeposit(:pcolCODE,0,:pcolAmt); end;";
                    try
                    {
                        // With no filled rows there is nothing to send, so the call is skipped.
                        if (j > 0)
                        {
                            // The command is attached to whatever connection GetConnection hands
                            // back just before it runs.
                            OracleDataAccess.GetConnection(ref oConnection);
                            command.Connection = oConnection;
                            command.ExecuteNonQuery();
                        }
                    }
                    catch (Oracle.ManagedDataAccess.Client.OracleException ex)
                    {
                        // An Oracle error from the batch is logged here and not rethrown, so the
                        // outer catch never sees it and the method returns normally.
                        LogWriter.WriteLog(this, ex);

                    }
                }


            }
            catch (Exception ex)
            {
                // Failures while building the query, filling the data or resetting COLLATERAL end
                // here, after logging, with nothing rethrown.
                LogWriter.WriteLog(this, ex);

            }
        }

        /// <summary>
        /// Adds binds only when the SQL text contains :pvardate. Every shown query that has
        /// :pvardate also has :pvarrate, so both are added together. A null vardate or VarRate is
        /// bound as DBNull, which is SQL NULL. BindByName makes the names match the placeholders
        /// whatever their order.
        /// </summary>
        private void AddVarRateParameters(Oracle.ManagedDataAccess.Client.OracleCommand command, string sql, string vardate)
        {
            if (sql.Contains(":pvardate"))
            {
                command.BindByName = true;
                command.Parameters.Add("pvardate", (object)vardate ?? DBNull.Value);
                command.Parameters.Add("pvarrate", (object)VarRate ?? DBNull.Value);
            }
        }

        /// <summary>
        /// Sums repledge per client from ccmargin on the link for the current business date. It
        /// sends those sums as amounts through the same rmsc_getupdateDeposit call as
        /// UpdateCollateral, without touching Delete.
        /// </summary>
        private void UpdateCollateralccmargin(string Db)
        {
            Oracle.ManagedDataAccess.Client.OracleConnection oConnection = null;
            Oracle.ManagedDataAccess.Client.OracleCommand oCommand;
            string str;
            int i = 0, j = 0;

            OracleDataAccess.GetConnection(ref oConnection);


            // The business date is embedded as dd-MMM-yyyy text and compared with margindate as a
            // string literal.
            str = "select clientcd, sum(nvl(repledge,0))amt, sum(nvl(cashcomp,0))cashcomp from ccmargin@" + Db + " where margindate='" + Variables.BusinessDate.Date.ToString("dd-MMM-yyyy") + "' group by clientcd";

            try
            {
                // Same sizing pass as in UpdateCollateral: the count only sets the array length,
                // and the real rows come from the second fill.
                oCommand = new Oracle.ManagedDataAccess.Client.OracleCommand("select count(*) noofrecord from(" + str + ")", oConnection);
                DataSet oDs = new DataSet();
                Oracle.ManagedDataAccess.Client.OracleDataAdapter oAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(oCommand);
                oAdapter.Fill(oDs);
                foreach (DataRow oDr in oDs.Tables[0].Rows)
                {
                    i = int.Parse(oDr["noofrecord"].ToString());
                }
                string[] clientCode = new string[i], netbal = new string[i];
                string[] temp = new string[i];
                oCommand = new Oracle.ManagedDataAccess.Client.OracleCommand(str, oConnection);
                oDs = new DataSet();
                oAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(oCommand);
                oAdapter.Fill(oDs);

                // Only AMT, the repledge sum, is copied. Rows without a client code are skipped.
                foreach (DataRow oDr in oDs.Tables[0].Rows)
                {
                    if (oDr["CLIENTCD"].ToString() != string.Empty)
                    {
                        clientCode[j] = oDr["CLIENTCD"].ToString();
                        netbal[j] = oDr["AMT"].ToString();
                        j++;
                    }

                }
                // One array-bound execution writes all collected pairs.
                using (Oracle.ManagedDataAccess.Client.OracleCommand command = oConnection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.BindByName = true;//array binding same parameter

                    command.Parameters.Add("pcolCODE", Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = clientCode;
                    command.Parameters.Add("pcolAmt", Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = netbal;

                    command.ArrayBindCount = j;

                    command.CommandText = " begin rmsc_getupdateDeposit(:pcolCODE,0,:pcolAmt); end;";
                    try
                    {
                        // Nothing is executed when no client rows were collected.
                        if (j > 0)
                        {
                            OracleDataAccess.GetConnection(ref oConnection);
                            command.Connection = oConnection;
                            command.ExecuteNonQuery();

                        }
                    }
                    catch (Oracle.ManagedDataAccess.Client.OracleException ex)
                    {
                        // Batch errors are logged and swallowed here.
                        LogWriter.WriteLog(this, ex);

                    }
                }


            }
            catch (Exception ex)
            {
                // Catches failures of the count and data queries. The GetConnection call above
                // sits outside this try.
                LogWriter.WriteLog(this, ex);

            }
        }

        /// <summary>
        /// Values the holdings of each distinct client in dematlgr through
        /// financial.Fun_Dematvaluation, and writes the amounts to the NSEFO segment through
        /// RMSC_segmentwisedeposit. These queries run on the local connection with no database
        /// link. Only Oracle errors from the final batch are caught, so exceptions from the count
        /// or valuation queries reach the caller.
        /// </summary>
        private void UpdateStockincolatral(string Db)
        {

            Oracle.ManagedDataAccess.Client.OracleConnection oConnection = null;
            Oracle.ManagedDataAccess.Client.OracleCommand oCommand;
            string str;
            int i = 0, j = 0;

            OracleDataAccess.GetConnection(ref oConnection);


            // The same distinct client set is used for the count and for the valuation. The array
            // size matches the row count unless dematlgr changes between the two queries.
            str = "select clientcd from(select distinct clientcd from dematlgr)";

            oCommand = new Oracle.ManagedDataAccess.Client.OracleCommand("select count(*) noofrecord from(" + str + ")", oConnection);
            DataSet oDs = new DataSet();
            Oracle.ManagedDataAccess.Client.OracleDataAdapter oAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(oCommand);
            oAdapter.Fill(oDs);
            foreach (DataRow oDr in oDs.Tables[0].Rows)
            {
                i = int.Parse(oDr["noofrecord"].ToString());
            }
            string[] clientCode = new string[i], amount = new string[i];
            string[] temp = new string[i];


            // Passes the current business date, settno entries 2 and 0, fixed flag arguments and
            // the previous NSEFO business date, all as dd-MMM-yyyy text.
            str = "select clientcd,financial.Fun_Dematvaluation(clientcd,'" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "','" + settno[2] + "','" + settno[0] + "','Y','100','B','Y','" + Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "') AS AMT from(select distinct clientcd from dematlgr)";

            oCommand = new Oracle.ManagedDataAccess.Client.OracleCommand(str, oConnection);
            oDs = new DataSet();
            oAdapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(oCommand);
            oAdapter.Fill(oDs);

            // Clients with an empty code are skipped, and j counts the pairs actually filled.
            foreach (DataRow oDr in oDs.Tables[0].Rows)
            {
                if (oDr["CLIENTCD"].ToString() != string.Empty)
                {
                    clientCode[j] = oDr["CLIENTCD"].ToString();
                    amount[j] = oDr["AMT"].ToString();
                    j++;
                }

            }
            using (Oracle.ManagedDataAccess.Client.OracleCommand command = oConnection.CreateCommand())
            {
                command.CommandType = CommandType.Text;
                command.BindByName = true;//array binding same parameter

                command.Parameters.Add("pcolCODE", Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = clientCode;
                command.Parameters.Add("pcolAmt", Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = amount;

                command.ArrayBindCount = j;

                 // The segment is passed as the literal 'NSEFO', and each bound pair runs the
                 // procedure once.
                 command.CommandText = " begin RMSC_segmentwisedeposit('NSEFO',:pcolCODE,0,:pcolAmt); end;";
                 
                try
                {
                    // An empty dematlgr leaves j at 0, and no call is made.
                    if (j > 0)
                    {
                        OracleDataAccess.GetConnection(ref oConnection);
                        command.Connection = oConnection;
                        command.ExecuteNonQuery();
                    }
                }
                catch (Oracle.ManagedDataAccess.Client.OracleException ex)
                {
                    // Oracle errors from the batch are logged, not rethrown.
                    LogWriter.WriteLog(this, ex);

                }
            }


        }
    }

}
