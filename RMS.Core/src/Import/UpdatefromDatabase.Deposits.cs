/*
 * Loads per-party deposit balances from a linked Oracle database into the rmsc_Deposit table, as
 * one part of the UpdatefromDatabase class. UpdateDeposit first builds optional SQL fragments from
 * app settings. It then picks a query shape by Variables.AccountId and by the Db link name, asking
 * GetUpdate per segment whether that segment is included. The finished statement is counted and
 * run, and its party codes and amounts are pushed in batches of up to 50,000 through array-bound
 * calls to rmsc_getupdateDeposit. The shared Delete flag makes the first call that sees it set
 * truncate the table, so later calls append to it.
 */
using System;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using RMS.Global;
using System.Data;
using System.Configuration;
using RMS.Logs;
namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        /// <summary>
        /// Builds and runs the deposit query for one database name Db, which is spliced after '@'
        /// in every linked table reference. Nothing is written when no branch produces a statement.
        /// Oracle errors in a batch are logged and later batches still run; any other exception is
        /// logged and ends the method.
        /// </summary>
        private void UpdateDeposit(string Db)
        {
            OracleConnection dbcon = null;
            // TEPN holds an optional pledged-stock fragment ending in 'union all'; it stays empty
            // unless EPN is 'Y', and only the SHIL branches below splice it in.
            string TEPN = string.Empty;
            string OptColl = string.Empty;
            if (ConfigurationManager.AppSettings["EPN"] == "Y")
            {

                // Values each client's received quantity at average price from the previous NSEFO
                // business date's epnfile rows, for settlements whose pay-in date is still after
                // the current business date, and counts 80% of it; e.g. 100 shares at 250 gives
                // 20,000.
                TEPN = " select CLIENTCD, ((sum(nvl(recqty,0)*avgprice))*.8) DEP from epnfile a " +
                       "where epndate = '" + Variables.PrevBusinessDate["NSEFO"].Date.ToString("dd-MMM-yyyy") + "' and settno in (select settno from settfile b" +
                       " where b.settno = a.settno and payindate > '" + Variables.BusinessDate.Date.ToString("dd-MMM-yyyy") +
                       "') GROUP BY CLIENTCD union all ";

                // EPN100 replaces the fragment with the same query at full value, so the example
                // above yields 25,000.
                if (ConfigurationManager.AppSettings["EPN100"] == "Y")
                {
                    TEPN = " select CLIENTCD, ((sum(nvl(recqty,0)*avgprice))*1) DEP from epnfile a " +
                           "where epndate = '" + Variables.PrevBusinessDate["NSEFO"].Date.ToString("dd-MMM-yyyy") + "' and settno in (select settno from settfile b" +
                           " where b.settno = a.settno and payindate > '" + Variables.BusinessDate.Date.ToString("dd-MMM-yyyy") +
                           "') GROUP BY CLIENTCD union all ";
                }
                // Account 7814 overrides both variants with credits summed from partytrn_epn for
                // open settlements, whatever EPN100 says.
                if (Variables.AccountId == "7814")
                {
                    TEPN = "SELECT party_cd CLIENTCD, SUM(CREDIT) DEP FROM partytrn_epn " +
                                       " WHERE SETTNO IN" +
                                       "(select settno from settfile " +
                                       " where payindate > '" + Variables.BusinessDate.Date.ToString("dd-MMM-yyyy") + "') " +
                                       "  group by party_cd union all  ";
                }
            }
            // OptColl starts rather than ends with 'union all', because it is appended after a
            // complete SELECT; only account 11250 uses it.
            if (ConfigurationManager.AppSettings["OPTCOL"] == "Y")
            {
                OptColl = " union all SELECT CLIENTCD PARTY_CD, SUM(AMOUNT)  AS DEPOSIT FROM OPTCOLLSUMM@" + Db + "  GROUP BY CLIENTCD HAVING SUM(AMOUNT) <> 0 ";
            }

            int i = 0;
            int cnt = 0;
            DataAccess.OracleDataAccess.GetConnection(ref dbcon);
            try
            {
                // Delete is class state: it is cleared right after the truncate, so when
                // UpdateDeposit runs for several databases only the first call empties
                // rmsc_Deposit and the rest add to it.
                if (Delete == true)
                {
                    //DataBase is oracle so that Oracle table is hardcodded here, we can retrive if from database RMSPABAK Prameter Controller
                    new OracleCommand("truncate table rmsc_Deposit", dbcon).ExecuteNonQuery();
                    Delete = false;
                }
                // Statment is cleared so a branch that builds nothing leaves it empty and triggers
                // the early return after the switch.
                Statment = string.Empty;
                // Accounts other than 11250, 11670, 7814 and the literal 'def' match no case and
                // load nothing.
                switch (Variables.AccountId)
                {
                    case "11250":
                        // Plain capital-market databases: every name except the four listed ones
                        // and SHIL-prefixed ones, and only when GetUpdate allows CAP deposits.
                        if (Db != "COMDATA" && Db != "FXDATA" && Db != "COMPRO" && Db != "FXPRO" && Db.ToUpper().Substring(0, 4) != "SHIL" && GetUpdate(Db, "CAP", updtype.DEPOSIT))
                        {
                            // Net balance per party is credit minus debit; the second term adds
                            // back debit minus credit of F&OMAR rows with a debit at the latest
                            // FOMARGIN date, so credit 1,000 and an F&OMAR debit of 200 sum to
                            // 1,000 rather than 800, provided faupto keeps that row. faupto is
                            // spliced straight after the table name.
                            Statment = "select PARTY_CD,sum(DEPOSIT) as DEPOSIT  from(SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + " " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                                       "union all SELECT  PARTY_CD,SUM(NVL(DEBIT,0)-NVL(CREDIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "   WHERE WDATE=(SELECT MAX(WDATE) FROM FOMARGIN@" + Db + ") AND SCRIPCD='F&OMAR' and debit>0 GROUP BY PARTY_CD HAVING SUM(NVL(DEBIT,0)-NVL(CREDIT,0))<>0 " + OptColl + ")group by party_cd";
                        }
                        else if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                        {
                            // SHIL databases combine segment ledgers; each included part ends with
                            // 'union all', and the outer GROUP BY merges a party's amounts across
                            // segments.
                            Statment = "select PARTY_CD,sum(DEPOSIT) as DEPOSIT  from  ( ";
                            if (Variables.cSegmentInfo.ContainsKey("MCXCD") || Variables.cSegmentInfo.ContainsKey("NSECD"))
                            {
                                // The currency ledger FXPARTYTRN is read only when a currency
                                // segment is configured and GetUpdate allows CUR.
                                if (GetUpdate(Db, "CUR", updtype.DEPOSIT))
                                    Statment = Statment + "SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM FXPARTYTRN@" + Db + "  " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                                               "union all SELECT  PARTY_CD,SUM(NVL(DEBIT,0)-NVL(CREDIT,0))  AS  DEPOSIT   FROM FXPARTYTRN@" + Db + " where SCRIPCD='F&OMAR'   GROUP BY PARTY_CD HAVING SUM(NVL(DEBIT,0)-NVL(CREDIT,0))<>0  union all ";
                            }
                            if (Variables.cSegmentInfo.ContainsKey("MCX") || Variables.cSegmentInfo.ContainsKey("NCDEX"))
                            {
                                if (GetUpdate(Db, "COM", updtype.DEPOSIT))
                                    Statment = Statment + " SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM coPARTYTRN@" + Db + "  " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                                               "union all SELECT  PARTY_CD,SUM(NVL(DEBIT,0)-NVL(CREDIT,0))  AS  DEPOSIT   FROM coPARTYTRN@" + Db + " where SCRIPCD='F&OMAR'   GROUP BY PARTY_CD HAVING SUM(NVL(DEBIT,0)-NVL(CREDIT,0))<>0  union all ";
                            }
                            if (GetUpdate(Db, "CAP", updtype.DEPOSIT))
                                Statment = Statment + " SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "   " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                                           "union all SELECT  PARTY_CD,SUM(NVL(DEBIT,0)-NVL(CREDIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "   WHERE  SCRIPCD='F&OMAR'  GROUP BY PARTY_CD HAVING SUM(NVL(DEBIT,0)-NVL(CREDIT,0))<>0 " + OptColl + " union all ";

                            // The DUAL row closes the trailing 'union all' so the SQL stays valid
                            // even if no segment was added; its PARTY_CD is NULL in Oracle, so the
                            // row is skipped when filling the arrays.
                            Statment = Statment + TEPN + "select '' PARTY_CD,0 DEPOSIT FROM DUAL) group by party_cd ";
                            // loadCttMaster runs for every SHIL database once the statement is
                            // built, whether or not any segment was included.
                            Functions.loadCttMaster(Db);
                        }
                        else
                        {
                            // Remaining names, including COMDATA, FXDATA, COMPRO and FXPRO, use
                            // only PARTYTRN; Statment stays empty if GetUpdate refuses CAP.
                            if (GetUpdate(Db, "CAP", updtype.DEPOSIT))
                                Statment = "select PARTY_CD,sum(DEPOSIT) as DEPOSIT  from(SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "   " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                                           "union all SELECT  PARTY_CD,SUM(NVL(DEBIT,0)-NVL(CREDIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + " where upper(SCRIPCD)='F&OMAR'   GROUP BY PARTY_CD HAVING SUM(NVL(DEBIT,0)-NVL(CREDIT,0))<>0)group by party_cd";
                            // Of the remaining names only COMDATA triggers loadCttMaster.
                            if (Db.ToUpper() == "COMDATA")
                                Functions.loadCttMaster(Db);
                        }
                        break;
                    case "11670":
                        // Account 11670 uses the same database split as 11250 but without the
                        // F&OMAR add-back or option collateral.
                        if (Db != "COMDATA" && Db != "FXDATA" && Db != "COMPRO" && Db != "FXPRO" && Db.ToUpper().Substring(0, 4) != "SHIL" && GetUpdate(Db, "CAP", updtype.DEPOSIT))
                        {
                            Statment = "SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "  " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";
                        }
                        else if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                        {
                            Statment = "select PARTY_CD,sum(DEPOSIT) as DEPOSIT  from  ( ";
                            if (Variables.cSegmentInfo.ContainsKey("MCXCD") || Variables.cSegmentInfo.ContainsKey("NSECD"))
                            {
                                if (GetUpdate(Db, "CUR", updtype.DEPOSIT))
                                    Statment = Statment + " SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM FXPARTYTRN@" + Db + "   " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 union all ";
                            }
                            if (Variables.cSegmentInfo.ContainsKey("MCX") || Variables.cSegmentInfo.ContainsKey("NCDEX"))
                            {
                                if (GetUpdate(Db, "COM", updtype.DEPOSIT))
                                    Statment = Statment + " SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM coPARTYTRN@" + Db + "  " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 union all ";
                            }
                            if (GetUpdate(Db, "CAP", updtype.DEPOSIT))
                                Statment = Statment + " SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "   " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 union all ";

                            Statment = Statment + TEPN + "select '' PARTY_CD,0 DEPOSIT FROM DUAL) group by party_cd ";
                            Functions.loadCttMaster(Db);
                        }
                        else
                        {
                            // The outer GROUP BY with HAVING drops parties whose summed deposit is
                            // zero.
                            if (GetUpdate(Db, "CAP", updtype.DEPOSIT))
                                Statment = "select PARTY_CD,sum(DEPOSIT) as DEPOSIT  from(SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "   " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0) GROUP BY  PARTY_CD HAVING sum(DEPOSIT)<>0";
                            if (Db.ToUpper() == "COMDATA")
                                Functions.loadCttMaster(Db);
                        }
                        break;
                    // 7814 has no else branch: names such as COMDATA leave Statment empty, yet
                    // loadCttMaster still runs for every Db.
                    case "7814":
                        if (Db != "COMDATA" && Db != "FXDATA" && Db != "COMPRO" && Db != "FXPRO" && Db.ToUpper().Substring(0, 4) != "SHIL" && GetUpdate(Db, "CAP", updtype.DEPOSIT))
                        {
                            Statment = "SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "  " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";
                        }
                        else if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                        {
                            // Balances come from database functions called for each partymst party
                            // with a non-null ITAXNO, on the local connection rather than through
                            // the Db link; the three balances are added, NVL turning a missing one
                            // into 0, and zero totals are dropped.
                            Statment = "select party_cd,sum(deposit) deposit from (select par_code PARTY_CD, ason as DEPOSIT  FROM (select par_code, 0 full,nvl(getfinbal_ondate(par_code, '" + Variables.BusinessDate.Date.ToString("dd-MMM-yyyy") +
                                       "', 'N'), 0)+ NVL(fun_getbalance_co(par_code, '" + Variables.BusinessDate.Date.ToString("dd-MMM-yyyy") +
                                       "', 'MCX'), 0)+ NVL(fun_getbalance_FX(par_code, '" + Variables.BusinessDate.Date.ToString("dd-MMM-yyyy") +
                                       "', ''), 0) ason from partymst WHERE ITAXNO IS NOT NULL) WHERE FULL+ASON != 0 union all ";
                            Statment = Statment + TEPN + "select '' PARTY_CD,0 DEPOSIT FROM DUAL) group by party_cd ";
                        }
                        Functions.loadCttMaster(Db);
                        break;
                    // This case matches only when AccountId is literally the string 'def'.
                    case "def":
                        if (Db != "COMDATA" && Db != "FXDATA" && Db != "COMPRO" && Db != "FXPRO" && Db.ToUpper().Substring(0, 4) != "SHIL" && GetUpdate(Db, "CAP", updtype.DEPOSIT))
                        {
                            Statment = "SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "  " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";
                        }
                        else if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                        {
                            Statment = "select PARTY_CD,sum(DEPOSIT) as DEPOSIT  from  ( ";
                            // Unlike 11250 and 11670, BSECD also enables the currency ledger here.
                            if (Variables.cSegmentInfo.ContainsKey("MCXCD") || Variables.cSegmentInfo.ContainsKey("NSECD") || Variables.cSegmentInfo.ContainsKey("BSECD"))
                            {
                                if (GetUpdate(Db, "CUR", updtype.DEPOSIT))
                                    Statment = Statment + "SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM FXPARTYTRN@" + Db + "   " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 union all ";
                            }
                            if (Variables.cSegmentInfo.ContainsKey("MCX") || Variables.cSegmentInfo.ContainsKey("NCDEX"))
                            {
                                if (GetUpdate(Db, "COM", updtype.DEPOSIT))
                                    Statment = Statment + " SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM coPARTYTRN@" + Db + "  " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 union all ";
                            }
                            if (GetUpdate(Db, "CAP", updtype.DEPOSIT))
                                Statment = Statment + " SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "   " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 union all ";

                            Statment = Statment + TEPN + "select '' PARTY_CD,0 DEPOSIT FROM DUAL) group by party_cd ";
                            Functions.loadCttMaster(Db);
                        }
                        else
                        {
                            if (GetUpdate(Db, "CAP", updtype.DEPOSIT))
                                Statment = "select PARTY_CD,sum(DEPOSIT) as DEPOSIT  from(SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "   " + faupto + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0) GROUP BY  PARTY_CD HAVING sum(DEPOSIT)<>0";
                            if (Db.ToUpper() == "COMDATA")
                                Functions.loadCttMaster(Db);
                        }
                        break;
                    default:
                        break;
                }

                // Returns before any query runs when no branch built a statement.
                if (string.IsNullOrEmpty(Statment))
                    return;
                // The row count is fetched first so the two arrays can be sized; the foreach keeps
                // the value from the single count row.
                OracleCommand myCommad = new OracleCommand("select count(*)as noofrecord from(" + Statment + ")", dbcon);
                DataSet myDS = new DataSet();
                OracleDataAdapter clsOracleDBAccess1 = new OracleDataAdapter(myCommad);
                clsOracleDBAccess1.Fill(myDS);
                foreach (DataRow dr1 in myDS.Tables[0].Rows)
                {
                    cnt = Int32.Parse(dr1["noofrecord"].ToString());
                }
                // pca holds party codes and pala amounts as strings, index-aligned; i is the fill
                // position, and it only grows on rows of the same result that was counted.
                String[] pca = new string[cnt];
                String[] pala = new string[cnt];

                OracleCommand dCommand = new OracleCommand(Statment, dbcon);
                RMS.Logs.LogWriter.WriteLog(Statment);
                DataSet oDS = new DataSet();
                OracleDataAdapter clsOracleDBAccess = new OracleDataAdapter(dCommand);
                clsOracleDBAccess.Fill(oDS);
                foreach (DataRow myCDRow in oDS.Tables[0].Rows)
                {

                    // Rows with an empty or NULL PARTY_CD, such as the DUAL filler, are skipped
                    // and do not advance i.
                    if (myCDRow["PARTY_CD"].ToString() != String.Empty)
                    {
                        pca[i] = myCDRow["PARTY_CD"].ToString();
                        pala[i] = myCDRow["DEPOSIT"].ToString();
                        i++;
                    }
                    // Flushes every 50,000 stored rows: 120,000 rows send two batches here and
                    // 20,000 in the final block. The check also fires when i is 0 after a skipped
                    // row, which the i > 0 guard below turns into a no-op.
                    if (i % 50000 == 0)
                    {
                        using (var myCmd = dbcon.CreateCommand())
                        {
                            myCmd.CommandType = CommandType.Text;
                            myCmd.BindByName = true;
                            // Both whole arrays are bound, but ArrayBindCount = i makes one
                            // execution call rmsc_getupdateDeposit for the first i entries only.
                            // Values left past i from an earlier batch are therefore not sent.
                            myCmd.Parameters.Add("pdepCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = pca;
                            myCmd.Parameters.Add("pdepAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = pala;
                            myCmd.ArrayBindCount = i;
                            myCmd.CommandText = " begin rmsc_getupdateDeposit(:pdepCODE,:pdepAmt,0); end;";
                            try
                            {
                                if (i > 0)
                                {
                                    // The connection is fetched again through GetConnection and
                                    // attached to the command before executing.
                                    DataAccess.OracleDataAccess.GetConnection(ref dbcon);
                                    myCmd.Connection = dbcon;
                                    myCmd.ExecuteNonQuery();
                                }
                            }
                            catch (OracleException ex)
                            {
                                // A failed batch is logged and the loop continues with the next
                                // rows; the batch is not retried.
                                RMS.Logs.LogWriter.WriteLog(this, ex);
                            }
                        }
                        // Resetting i makes the next batch overwrite the arrays from index 0.
                        i = 0;
                    }
                }
                // Sends whatever is left after the loop; skipped when the last in-loop flush
                // already sent the final stored row or nothing was stored.
                using (var myCmd = dbcon.CreateCommand())
                {
                    myCmd.CommandType = CommandType.Text;
                    myCmd.BindByName = true;
                    myCmd.Parameters.Add("pdepCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = pca;
                    myCmd.Parameters.Add("pdepAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = pala;
                    myCmd.ArrayBindCount = i;
                    myCmd.CommandText = " begin rmsc_getupdateDeposit(:pdepCODE,:pdepAmt,0); end;";
                    try
                    {
                        if (i > 0)
                        {
                            DataAccess.OracleDataAccess.GetConnection(ref dbcon);
                            myCmd.Connection = dbcon;
                            myCmd.ExecuteNonQuery();
                        }
                    }
                    catch (OracleException ex)
                    {
                        RMS.Logs.LogWriter.WriteLog(this, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors outside the batch calls, such as a failing count or main query, are
                // logged and the method ends without loading.
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
        }
    }
}
