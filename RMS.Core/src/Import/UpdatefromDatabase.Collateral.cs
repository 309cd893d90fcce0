/*
 * Values each client's deposited securities from tables and functions reached through the Oracle
 * database link named by Db, and writes one collateral amount per client into the local deposit
 * data. UpdateCollateral first picks or builds a single SELECT from the link name, the GetUpdate
 * checks, and the class fields ConsiderPleagebleStock, varfromsharmst, settno and VarRate. It then
 * counts that SELECT's rows to size its arrays, runs the SELECT, and array-binds the client codes
 * and amounts into one call of rmsc_getupdateDeposit. The Delete field, shared with the rest of
 * the class, makes the first run zero every COLLATERAL value before any amounts arrive.
 */
using RMS.DataAccess;
using RMS.Global;
using RMS.Logs;
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Configuration;

namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        /// <summary>
        /// Db is placed after every '@', so it picks the link for each table and function.
        /// COMDATA/COMPRO select the commodity query, FXDATA/FXPRO the currency query, and names
        /// starting with SHIL combine commodity, currency and capital pieces. Any other name gets
        /// only the capital query, and only when no earlier branch set one.
        /// </summary>
        private void UpdateCollateral(string Db)
        { 
            OracleConnection con = null;
            string query = string.Empty, whr = string.Empty, whr1=string.Empty; string[] arrcollateralsCODE; string[] arrcollateralsAMT; string[] arrlog_del_modify;
            int y = 0, recordcount = 0;
            bool querySet = false;
            query = string.Empty;
            // The connection comes back through the ref argument and is used for every command
            // until the array call re-fetches it.
            OracleDataAccess.GetConnection(ref con);
            try
            {

                // With the setting "N", rows whose mkttype is MRGNTRD are left out, and a null
                // mkttype counts as 'F&O' so it stays in. whr starts with " and " because it is
                // appended to an existing WHERE. whr1 starts with WHERE for the query that has
                // none.
                if (ConfigurationManager.AppSettings["MRGNTRD"] == "N")
                {
                    whr = " and nvl(mkttype,'F&O')!='MRGNTRD' ";
                    whr1 = " WHERE  nvl(mkttype,'F&O')!='MRGNTRD' ";
                }
                else
                    whr1 = " WHERE 1=1 ";
                // Every rmsc_Deposit row gets COLLATERAL 0 before the new amounts are sent, so a
                // client the query no longer returns keeps 0 from this pass. Resetting Delete
                // means later calls skip the wipe until something sets the flag again.
                if (Delete)
                {
                    OracleCommand cmdchek = new OracleCommand("update rmsc_Deposit set COLLATERAL=0", con);
                    cmdchek.ExecuteNonQuery();
                    Delete = false;
                }
                query = string.Empty;
                DataSet dscollaterals;
               
               
                // querySet records that a commodity or currency query was chosen, so the capital
                // branch in the final else cannot overwrite it.
                if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "COMPRO" )
                {
                    if (GetUpdate(Db, "COM",updtype.COLLATRAL))
                    {
                        // Per client, amount = sum of net quantity × closing price × VARIANCE/100.
                        // Net quantity is PQTYCREDIT + DQTYCREDIT − PQTYDEBIT − DQTYDEBIT, and the
                        // price comes from Fun_GetClosRate for the previous NSEFO business date.
                        // Example: 200 units at 50 with VARIANCE 80 gives 200×50×80/100 = 8000. A
                        // null price counts as 0 and a null VARIANCE as 100. The HAVING clause
                        // drops scrips whose net quantity is zero.
                        query = "select clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,CLOSPRICE  from sharemst@" + Db + " s, " +
                            "(select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate@" + Db + "('" + Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from securitydeposit@" + Db + "  group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d where d.scripcd=s.sh_code ) group by clientcd";
                        querySet = true;
                    }
                }
                if (Db.ToUpper() == "FXDATA" || Db.ToUpper() == "FXPRO")
                {
                    if (GetUpdate(Db, "CUR",updtype.COLLATRAL))
                    {
                        // Same valuation as the commodity query, except that deposit rows with
                        // marginid BENCUSPA are excluded before grouping.
                        query = "select clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,CLOSPRICE  from sharemst@" + Db + " s, " +
                            "(select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate@" + Db + "('" + Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from securitydeposit@" + Db + "  where nvl(marginid,'N')<>'BENCUSPA' group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d where d.scripcd=s.sh_code ) group by clientcd";
                        querySet = true;
                    }
                }
                // Length > 4 keeps Substring from throwing on short names. Each COM and CUR piece
                // below ends in UNION ALL, so the CAP piece appended after them is what completes
                // the statement, or the trailing UNION ALL is trimmed when CAP is not updated.
                if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                {
                    // The commodity piece reads the co-prefixed master and deposit tables and
                    // prices through Fun_GetClosRate_co.
                    if (GetUpdate(Db, "COM",updtype.COLLATRAL))
                        query = query + "select clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,CLOSPRICE  from cosharemst@" + Db + " s, " +
                            "(select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate_co@" + Db + "('" + Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from cosecuritydeposit@" + Db + "  group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d where d.scripcd=s.sh_code ) group by clientcd UNION ALL ";
                    // The currency piece uses the fx-prefixed tables and Fun_GetClosRate_fx and
                    // has no BENCUSPA filter.
                    if (GetUpdate(Db, "CUR",updtype.COLLATRAL))
                        query = query + " select clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,CLOSPRICE  from fxsharemst@" + Db + " s, " +
                          "(select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate_fx@" + Db + "('" + Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from fxsecuritydeposit@" + Db + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d where d.scripcd=s.sh_code ) group by clientcd UNION ALL ";
                    // The capital piece has no trailing UNION ALL, so it closes the chain built by
                    // the commodity and currency pieces.
                    if (GetUpdate(Db, "CAP",updtype.COLLATRAL))
                    {
                        // When pledgeable stock is considered, the sharemst join keeps only scrips
                        // with pledgeable = 'Y'.
                        if (ConsiderPleagebleStock == true)
                        {
                            if (varfromsharmst == true)
                            {
                                // The second half rolls holdings kept in margin accounts up to the
                                // owning party. partymst links clientcd to marginaccount and
                                // reports the row under par_code, so one client can get two rows
                                // that the outer GROUP BY adds together. whr filters only the
                                // first half. VARIANCE is the per-scrip max carried up for the
                                // outer haircut.
                                string q = "select  clientcd,scripcd, max(VARIANCE) VARIANCE,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty " +
                                    "  from securitydeposit@" + Db + " ,sharemst@" + Db + " where scripcd = sh_code and   nvl(marginid,'N')<>'BENCUSPA' and NVL(pledgeable,'N')= 'Y' " + whr + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT, 0) + nvl(DQTYCREDIT, 0) - nvl(PQTYDEBIT, 0) - nvl(DQTYDEBIT, 0)) <> 0 " +
                                    " union all " +
                                    " select par_code clientcd,scripcd, max(VARIANCE) VARIANCE,sum(nvl(PQTYCREDIT, 0) + nvl(DQTYCREDIT, 0) - nvl(PQTYDEBIT, 0) - nvl(DQTYDEBIT, 0)) qty " +
                                    " from securitydeposit@" + Db + " ,sharemst@" + Db + ",partymst@" + Db + "  where clientcd = marginaccount and scripcd = sh_code and   nvl(marginid,'N')<>'BENCUSPA' and NVL(pledgeable,'N')= 'Y'  group by par_code,scripcd having sum(nvl(PQTYCREDIT, 0) + nvl(DQTYCREDIT, 0) - nvl(PQTYDEBIT, 0) - nvl(DQTYDEBIT, 0)) <> 0";
                                // The price comes from fun_getclosrateNew, given the scrip and
                                // settno[2], settno[0], settno[1] in that order; the haircut is
                                // the sharemst VARIANCE carried in q.
                                query = query + " select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl(VARIANCE,100)/100)  as amt from (" + q + ") group by clientcd";
                            }
                            else
                            {
                                // This is the same two-part holding query as above, without a
                                // VARIANCE column, because the haircut is looked up per scrip in
                                // the outer select.
                                string q = " select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty " +
                                    "  from securitydeposit@" + Db + " ,sharemst@" + Db + "  where scripcd=sh_code and   nvl(marginid,'N')<>'BENCUSPA'and NVL(pledgeable,'N')='Y' " + whr + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0 " +
                                    " union all " +
                                    " select  par_code clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty " +
                                    "   from securitydeposit@" + Db + " ,sharemst@" + Db + ",partymst@" + Db + "   where clientcd=marginaccount and scripcd=sh_code and   nvl(marginid,'N')<>'BENCUSPA' and NVL(pledgeable,'N')='Y'  group by par_code,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0";

                                // The haircut percent comes from f_getTotalvarper for the previous
                                // NSEFO business date, the scrip and VarRate, and defaults to 100
                                // when null.
                                query = query + " select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( f_getTotalvarper@" + Db + "('" + Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" + q + ") group by clientcd";

                            }
                        }
                        else
                        {
                            // Without the pledgeable filter, q needs no sharemst join. whr1
                            // supplies the WHERE and the optional market-type filter for the first
                            // half only.
                            string q = " select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty " +
                                " from securitydeposit@" + Db + "   " + whr1 + " and   nvl(marginid,'N')<>'BENCUSPA' group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0 " +
                                " union all " +
                                " select  par_code clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty " +
                                "   from securitydeposit@" + Db + " ,partymst@" + Db + " where clientcd=marginaccount  and   nvl(marginid,'N')<>'BENCUSPA' group by par_code,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0";
                            if (varfromsharmst == true)
                            {
                              // sharemst is joined here only to supply VARIANCE for the haircut;
                              // the other columns it adds are not used by the outer sum.
                              query = query + " select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( VARIANCE,100)/100)  as amt from (select  d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE  from sharemst@" + Db + " s," +
                                   "(" + q + ")" +
                                   "  d  where d.scripcd=s.sh_code )group by clientcd";
                            }
                            else
                            {
                                // As above, f_getTotalvarper supplies the haircut instead of
                                // sharemst.
                                query = query + " select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( f_getTotalvarper@" + Db + "('" + Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") +"',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" + q + ") group by clientcd";
                            }
                        }
                    }
                    else if (query.EndsWith("UNION ALL "))
                        query = query.Substring(0, query.Length - "UNION ALL ".Length);
                }
                else 
                {

                    // For a COMDATA/COMPRO/FXDATA/FXPRO link that already set a query, this branch
                    // is skipped. For any other name the capital query is assigned outright rather
                    // than appended.
                    if (!querySet && GetUpdate(Db, "CAP",updtype.COLLATRAL))
                    {
                        if (ConsiderPleagebleStock == true)
                        {
                            if (varfromsharmst == true)
                            {
                                // The pledgeable, sharemst-variance form matches the SHIL capital
                                // piece, with the same margin-account roll-up to par_code.
                                string q = "select  clientcd,scripcd, max(VARIANCE) VARIANCE,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty " +
                                    "  from securitydeposit@" + Db + " ,sharemst@" + Db + " where scripcd = sh_code and NVL(pledgeable,'N')= 'Y' and   nvl(marginid,'N')<>'BENCUSPA' " + whr + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT, 0) + nvl(DQTYCREDIT, 0) - nvl(PQTYDEBIT, 0) - nvl(DQTYDEBIT, 0)) <> 0 " +
                                    " union all " +
                                    " select par_code clientcd,scripcd, max(VARIANCE) VARIANCE,sum(nvl(PQTYCREDIT, 0) + nvl(DQTYCREDIT, 0) - nvl(PQTYDEBIT, 0) - nvl(DQTYDEBIT, 0)) qty " +
                                    " from securitydeposit@" + Db + " ,sharemst@" + Db + ",partymst@" + Db + "  where clientcd = marginaccount and scripcd = sh_code and NVL(pledgeable,'N')= 'Y'  and   nvl(marginid,'N')<>'BENCUSPA' group by par_code,scripcd having sum(nvl(PQTYCREDIT, 0) + nvl(DQTYCREDIT, 0) - nvl(PQTYDEBIT, 0) - nvl(DQTYDEBIT, 0)) <> 0";
                                query = "select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl(VARIANCE ,100)/100)  as amt from (" + q + ") group by clientcd";
                            }
                            else
                            {
                                string q = " select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty " +
                                    "  from securitydeposit@" + Db + " ,sharemst@" + Db + "  where scripcd=sh_code and NVL(pledgeable,'N')='Y' and   nvl(marginid,'N')<>'BENCUSPA' " + whr + " group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0 " +
                                    " union all " +
                                    " select  par_code clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty " +
                                    "   from securitydeposit@" + Db + " ,sharemst@" + Db + ",partymst@" + Db + "   where clientcd=marginaccount and scripcd=sh_code and NVL(pledgeable,'N')='Y' and   nvl(marginid,'N')<>'BENCUSPA' group by par_code,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0";
                                // The haircut is looked up through f_getTotalvarper as in the SHIL
                                // branch.
                                query = "select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( f_getTotalvarper@" + Db + "('" + Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" + q + ") group by clientcd";
                            }
                        }
                        else
                        {
                            // This non-pledgeable holding query matches the SHIL one. Only the
                            // first half takes the whr1 filter.
                            string q = " select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty " +
                                " from securitydeposit@" + Db + "   " + whr1 + " and   nvl(marginid,'N')<>'BENCUSPA' group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0 " +
                                " union all " +
                                " select  par_code clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty " +
                                "   from securitydeposit@" + Db + " ,partymst@" + Db + " where clientcd=marginaccount and   nvl(marginid,'N')<>'BENCUSPA' group by par_code,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0";
                            if (varfromsharmst == true)
                            {
                                query = "select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( VARIANCE,100)/100)  as amt from(select  d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE  from sharemst@" + Db + " s," +
                                   "(" + q + ")" +
                                   " d  where d.scripcd=s.sh_code ) group by clientcd";
                            }
                            else
                            {
                                query = "select clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( f_getTotalvarper@" + Db + "('" + Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") +"',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" + q + ") group by clientcd";
                            }
                        }
                    }
                }
                // Wrapping the chosen query in count(*) gives the row count used to size the bind
                // arrays before the query itself runs.
                OracleCommand cmdcoll = new OracleCommand("select count(*) noofrecord from(" + query + ")", con);
                dscollaterals = new DataSet();
                new OracleDataAdapter(cmdcoll).Fill(dscollaterals);
                foreach (DataRow dr in dscollaterals.Tables[0].Rows)
                {
                    // The count query returns a single row, so recordcount ends up as that count.
                    recordcount = int.Parse(dr["noofrecord"].ToString());
                }
                 // All three arrays are sized by the count. Only the code and amount arrays are
                 // filled and bound below.
                 arrcollateralsCODE = new string[recordcount]; arrcollateralsAMT = new string[recordcount]; arrlog_del_modify = new string[recordcount];
                // The same query text runs a second time, now for its rows.
                OracleCommand cmdcollaterals = new OracleCommand(query, con);
                dscollaterals = new DataSet();
                new OracleDataAdapter(cmdcollaterals).Fill(dscollaterals);
                foreach (DataRow dr in dscollaterals.Tables[0].Rows)
                {
                    // Rows with an empty client code are skipped, so y can end below recordcount
                    // and leave trailing null slots unfilled.
                    if (dr["CLIENTCD"].ToString() != string.Empty)
                    {
                        // Codes and amounts are kept as strings from ToString and sent to the
                        // procedure as Varchar2.
                        arrcollateralsCODE[y] = dr["CLIENTCD"].ToString();
                        arrcollateralsAMT[y] = dr["AMT"].ToString();
                        y++;
                    }

                }
                using (OracleCommand com = con.CreateCommand())
                {
                    com.CommandType = CommandType.Text;
                    // Binding by name ties :pcolCODE and :pcolAmt to these parameters regardless
                    // of the order they were added.
                    com.BindByName = true;
                    com.Parameters.Add("pcolCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = arrcollateralsCODE;
                    com.Parameters.Add("pcolAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = arrcollateralsAMT;
                    // Array binding makes one ExecuteNonQuery run the block y times, each with the
                    // next code and amount pair. Example: y = 3 runs it for elements 0, 1 and 2,
                    // and any unfilled trailing slots are never sent.
                    com.ArrayBindCount = y;
                 

                    // Each execution passes the client code, a literal 0, and the amount to
                    // rmsc_getupdateDeposit.
                    com.CommandText = " begin rmsc_getupdateDeposit(:pcolCODE,0,:pcolAmt); end;";
                    try
                    {
                        // With no client rows the procedure is never called, so the zeroing above
                        // is the only change this run makes.
                        if (y > 0)
                        {
                            // The connection is fetched again and attached to the command just
                            // before the array call.
                            OracleDataAccess.GetConnection(ref con);
                            com.Connection = con;
                            com.ExecuteNonQuery();
                        }
                    }
                    catch (OracleException Exin)
                    {
                        // A failure in the array call is only logged, and the method returns
                        // normally.
                        LogWriter.WriteLog(this, Exin);
                    }
                }

              

            }

            catch (Exception ex)
            {
                // The query text is logged after the exception so the SQL built for this Db can be
                // checked.
                LogWriter.WriteLog(this, ex);
                LogWriter.WriteLog(query);
            }
           
        }
    }
}
