/*
 * Loads per-segment collateral amounts from Oracle database links into the local deposit table,
 * one client and segment per row, through the stored procedure RMSC_segmentwisedeposit. One method
 * values security deposits, and the other takes repledge totals from ccmargin. Both build a SQL
 * statement and first run it wrapped in a count query to size the parameter arrays. They then run
 * it again to fill the arrays and pass them in a single array-bound call. The valuation depends on
 * class state set elsewhere: the Delete flag, GetUpdate, ConsiderPleagebleStock, varfromsharmst,
 * settno and VarRate.
 */
using System;
using System.Linq;
using RMS.Global;
using System.Xml.XPath;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using RMS.DataAccess;
using RMS.Logs;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;

namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        /// <summary>
        /// Values each client's net security deposit per exchange segment from the database link
        /// named by Db and writes it through RMSC_segmentwisedeposit. Db picks the tables and price
        /// functions: COMDATA/COMPRO and FXDATA/FXPRO read one source each, names starting with
        /// SHIL may join several sources, and any other name uses the CAP tables. Errors are logged
        /// rather than thrown, except those from the first GetConnection call.
        /// </summary>
        private void UpdateCollateralsegmentwise(string Db)
        {
            OracleConnection con = null;
            OracleCommand oraCmd = null;
            string SQLStatement = string.Empty;
            // count sizes the arrays from the count query, and i is both the fill index and the
            // number of rows actually bound.
            int count = 0; int i = 0;
            // This runs before the try, so an exception from GetConnection reaches the caller
            // instead of being logged here.
            DataAccess.OracleDataAccess.GetConnection(ref con);
            try
            {
                LogWriter.UpdateStatusMessage("collateral Master Start Loading");
                // The reset runs only while the shared Delete flag is set. Clearing the flag means
                // later calls in the same run skip it and keep the values earlier calls wrote.
                if (Delete)
                {
                    // Zeroes the total and every per-segment collateral column for all rows, so
                    // segments absent from this load do not keep old values.
                    oraCmd = new OracleCommand("update rmsc_Deposit set COLLATERAL=0,COLLATERAL_NSEEQ=0,COLLATERAL_BSEEQ=0,COLLATERAL_MCXEQ=0,COLLATERAL_BSEFO=0,COLLATERAL_NSEFO=0,COLLATERAL_MCXFO=0,COLLATERAL_MCX=0,COLLATERAL_NCDEX=0,COLLATERAL_NSECD=0,COLLATERAL_MCXCD=0,COLLATERAL_BSECD=0", con);
                    oraCmd.ExecuteNonQuery();
                    Delete = false;
                }
                SQLStatement = string.Empty;


                // Each branch runs only when GetUpdate allows a collateral update for that Db and
                // source. If no branch matches, SQLStatement stays empty.
                if ((Db.ToUpper() == "COMDATA" || Db.ToUpper() == "COMPRO") && GetUpdate(Db, "COM", updtype.COLLATRAL))
                {
                    // Net quantity per client, scrip and exchange is credits minus debits with
                    // nulls as 0, for example 100+20-30-0 = 90. The amount is qty × close price ×
                    // VARIANCE/100, so 90 × 250 × 20/100 = 4500. A missing price counts as 0 and a
                    // missing VARIANCE counts as 100. The decode renames NSE, MCXSE and BSE to
                    // their CD segments and keeps other exchanges as they are. Zero totals are
                    // dropped, and a null client becomes 'CLIENT'.
                    SQLStatement = "select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) EXCH,clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.exchange,d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,d.CLOSPRICE  from sharemst@" + Db + " s,(select  EXCHANGE,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate@" + Db + "('" + Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from securitydeposit@" + Db + " group by clientcd,scripcd,EXCHANGE) d where d.scripcd=s.sh_code) group by clientcd,EXCHANGE) where amt<>0 ";
                }
                else if ((Db.ToUpper() == "FXDATA" || Db.ToUpper() == "FXPRO") && GetUpdate(Db, "CUR", updtype.COLLATRAL))
                {
                    // Same valuation as the COM branch, with the currency update check. The prices
                    // are taken for the previous NSEFO business date.
                    SQLStatement = "select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) EXCH,clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.exchange,d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,d.CLOSPRICE  from sharemst@" + Db + " s,(select  EXCHANGE,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate@" + Db + "('" + Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from securitydeposit@" + Db + " group by clientcd,scripcd,EXCHANGE) d where d.scripcd=s.sh_code) group by clientcd,EXCHANGE) where amt<>0 ";
                }
                else if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                {
                    // Each enabled source appends a SELECT. The COM and CUR parts end with UNION
                    // ALL, so the next part can follow them directly.
                    SQLStatement = string.Empty;
                    if (GetUpdate(Db, "COM", updtype.COLLATRAL))
                    {
                        // Uses the co-prefixed tables and price function. Unlike the plain COM
                        // branch, the HAVING clause drops scrips whose net quantity is zero before
                        // they are priced.
                        SQLStatement = SQLStatement + " select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) EXCH,clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.exchange,d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,d.CLOSPRICE  from cosharemst@" + Db + " s,(select  EXCHANGE,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate_co@" + Db + "('" + Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from cosecuritydeposit@" + Db + " group by clientcd,scripcd,EXCHANGE having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d where d.scripcd=s.sh_code) group by clientcd,EXCHANGE) where amt<>0 UNION ALL ";
                    }
                    if (GetUpdate(Db, "CUR", updtype.COLLATRAL))
                    {
                        // Uses the fx-prefixed tables and price function, with the same
                        // net-quantity filter as the co part.
                        SQLStatement = SQLStatement + " select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) EXCH,clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.exchange,d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,d.CLOSPRICE  from fxsharemst@" + Db + " s,(select  EXCHANGE,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate_fx@" + Db + "('" + Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from fxsecuritydeposit@" + Db + " group by clientcd,scripcd,EXCHANGE having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d where d.scripcd=s.sh_code) group by clientcd,EXCHANGE) where amt<>0  UNION ALL ";
                    }
                    // The CAP part is appended last and carries no trailing UNION ALL.
                    if (GetUpdate(Db, "CAP", updtype.COLLATRAL))
                    {
                        // With ConsiderPleagebleStock, only scrips whose sharemst pledgeable flag
                        // is 'Y' are counted. A null flag counts as 'N'.
                        if (ConsiderPleagebleStock)
                        { 
                        // varfromsharmst chooses the haircut source. True takes VARIANCE from
                        // sharemst, and false calls f_getTotalvarper for the previous NSEFO date
                        // with VarRate.
                        if (varfromsharmst==true)
                          {
                              // The second half of the UNION ALL repeats holdings of margin
                              // accounts under the owning party's par_code, found where clientcd
                              // equals partymst.marginaccount. A margin-account holding therefore
                              // appears once under its own code and once under par_code.
                              // max(VARIANCE) carries a single variance per group.
                              string Query = "select  mkttype,clientcd,scripcd, max(VARIANCE) VARIANCE,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty   from securitydeposit@" + Db + " ,sharemst@" + Db + " where scripcd = sh_code and NVL(pledgeable,'N')= 'Y'  group by mkttype,clientcd,scripcd having sum(nvl(PQTYCREDIT, 0) + nvl(DQTYCREDIT, 0) - nvl(PQTYDEBIT, 0) - nvl(DQTYDEBIT, 0)) <> 0  union all  select mkttype,par_code clientcd,scripcd, max(VARIANCE) VARIANCE,sum(nvl(PQTYCREDIT, 0) + nvl(DQTYCREDIT, 0) - nvl(PQTYDEBIT, 0) - nvl(DQTYDEBIT, 0)) qty  from securitydeposit@" + Db + " ,sharemst@" + Db + ",partymst@" + Db + "  where clientcd = marginaccount and scripcd = sh_code and NVL(pledgeable,'N')= 'Y'  group by mkttype,par_code,scripcd having sum(nvl(PQTYCREDIT, 0) + nvl(DQTYCREDIT, 0) - nvl(PQTYDEBIT, 0) - nvl(DQTYDEBIT, 0)) <> 0";
                              // The MKTTYPE decode maps F&O, MFO, BFO, MCX, BSE, CDMCXSE, CDNSE
                              // and COMCX to segment names, and any other value to NSEEQ. Prices
                              // come from fun_getclosrateNew with settno[2], settno[0] and
                              // settno[1], so settno needs at least three entries. This variant
                              // has no clientcd IS NOT NULL filter, so null codes end up as
                              // 'CLIENT'.
                              SQLStatement += " select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'"+settno[2]+"','"+settno[0]+"','"+settno[1]+"','','') ,0)*nvl( VARIANCE ,100)/100)  as amt from (" + Query + ") group by clientcd,mkttype)where amt<>0";
                          }
                          else
                          {
                              // This query takes no VARIANCE, because the outer query gets the
                              // percentage from f_getTotalvarper per scrip.
                              string Query = " select  mkttype,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty   from securitydeposit@" + Db + " ,sharemst@" + Db + "  where scripcd=sh_code and NVL(pledgeable,'N')='Y'  group by mkttype,clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0  union all  select  mkttype,par_code clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty    from securitydeposit@" + Db + " ,sharemst@" + Db + ",partymst@" + Db + "   where clientcd=marginaccount and scripcd=sh_code and NVL(pledgeable,'N')='Y'  group by mkttype,par_code,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0";
                              // Rows with a null clientcd are dropped before grouping.
                              SQLStatement += " select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@"+ Db + "(scripcd,'"+settno[2]+"','"+settno[0]+"','"+settno[1]+"','','') ,0)*nvl( f_getTotalvarper@"+ Db + "('" + Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd,'"+VarRate+"') ,100)/100)  as amt from (" + Query + ")  where clientcd is not null group by clientcd,mkttype)where amt<>0";
                          }
                        }
                        else
                        {
                            // Without the pledgeable filter, every deposited scrip is counted, and
                            // sharemst is not joined here.
                            string Query = " select  mkttype,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + "    group by mkttype,clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0  union all  select  mkttype,par_code clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty    from securitydeposit@" + Db + " ,partymst@" + Db + " where clientcd=marginaccount  group by mkttype,par_code,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0";
                            if (varfromsharmst == true)
                            {
                                // Joins sharemst afterwards only to obtain VARIANCE. Scrips
                                // missing from sharemst drop out of the inner join.
                                SQLStatement += " select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'"+settno[2]+"','"+settno[0]+"','"+settno[1]+"','','') ,0)*nvl(VARIANCE ,100)/100)  as amt from (select  d.clientcd,d.scripcd,d.mkttype,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE  from sharemst@" + Db + " s,(" + Query + ") d where d.scripcd=s.sh_code) where clientcd is not null group by clientcd,mkttype)where amt<>0";
                            }
                            else
                            {
                                // Same sum as the other f_getTotalvarper variant, over all
                                // deposited scrips.
                                SQLStatement += " select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( f_getTotalvarper@" + Db + "('" + Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" + Query + ") where clientcd is not null  group by clientcd,mkttype)where amt<>0";

                            }
                        }
                    }
                    // Removes a dangling UNION ALL left when CAP is disabled. 9 is the length of
                    // "UNION ALL", so "…amt<>0  UNION ALL " trims to "…amt<>0". If no part was
                    // added, the string stays empty.
                    if (SQLStatement.TrimEnd().EndsWith("UNION ALL"))
                        SQLStatement = SQLStatement.TrimEnd().Substring(0, SQLStatement.TrimEnd().Length - 9);
                }
                else if (GetUpdate(Db, "CAP", updtype.COLLATRAL))
                {
                    // Non-SHIL databases get the same four CAP variants as the SHIL branch, but
                    // the result replaces SQLStatement instead of being appended.
                    if (ConsiderPleagebleStock)
                    {
                        if (varfromsharmst == true)
                        {
                            string Query = "select  MKTTYPE,clientcd,scripcd, max(VARIANCE) VARIANCE,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty   from securitydeposit@" + Db + " ,sharemst@" + Db + " where scripcd = sh_code and NVL(pledgeable,'N')= 'Y'  group by MKTTYPE,clientcd,scripcd having sum(nvl(PQTYCREDIT, 0) + nvl(DQTYCREDIT, 0) - nvl(PQTYDEBIT, 0) - nvl(DQTYDEBIT, 0)) <> 0  union all  select MKTTYPE,par_code clientcd,scripcd, max(VARIANCE) VARIANCE,sum(nvl(PQTYCREDIT, 0) + nvl(DQTYCREDIT, 0) - nvl(PQTYDEBIT, 0) - nvl(DQTYDEBIT, 0)) qty  from securitydeposit@" + Db + " ,sharemst@" + Db + ",partymst@" + Db + "  where clientcd = marginaccount and scripcd = sh_code and NVL(pledgeable,'N')= 'Y'  group by MKTTYPE,par_code,scripcd having sum(nvl(PQTYCREDIT, 0) + nvl(DQTYCREDIT, 0) - nvl(PQTYDEBIT, 0) - nvl(DQTYDEBIT, 0)) <> 0";
                            SQLStatement = "select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( VARIANCE ,100)/100)  as amt from (" + Query + ") group by clientcd,mkttype)where amt<>0";
                        }
                        else
                        {
                            string Query = " select  MKTTYPE,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty   from securitydeposit@" + Db + " ,sharemst@" + Db + "  where scripcd=sh_code and NVL(pledgeable,'N')='Y'  group by MKTTYPE,clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0  union all  select  MKTTYPE,par_code clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty    from securitydeposit@" + Db + " ,sharemst@" + Db + ",partymst@" + Db + "   where clientcd=marginaccount and scripcd=sh_code and NVL(pledgeable,'N')='Y'  group by MKTTYPE,par_code,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0";
                            SQLStatement = "select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( f_getTotalvarper@" + Db + "('" + Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" + Query + ") where clientcd is not null group by clientcd,mkttype)where amt<>0";
                        }
                    }
                    else
                    {
                        // The unfiltered CAP source, including the margin-account rows repeated
                        // under par_code.
                        string Query = " select  mkttype,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" + Db + "    group by mkttype,clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0  union all  select mkttype, par_code clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty    from securitydeposit@" + Db + " ,partymst@" + Db + " where clientcd=marginaccount  group by mkttype,par_code,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0";
                        if (varfromsharmst == true)
                        {
                            SQLStatement = "select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( VARIANCE ,100)/100)  as amt from (select  d.clientcd,d.scripcd,d.mkttype,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE  from sharemst@" + Db + " s,(" + Query + ") d where d.scripcd=s.sh_code) where clientcd is not null group by clientcd,mkttype)where amt<>0";
                        }
                        else
                        {
                            SQLStatement = "select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( f_getTotalvarper@" + Db + "('" + Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd,'" + VarRate + "') ,100)/100)  as amt from (" + Query + ") where clientcd is not null group by clientcd,mkttype)where amt<>0";
                        }
                    }
                }
                // Wraps the valuation query in COUNT(*), so the arrays can be sized before the
                // rows are read.
                if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "COMPRO" || Db.ToUpper() == "FXPRO")
                {
                    oraCmd = new OracleCommand("select count(*)as noofrecord from(" + SQLStatement + ")", con);
                }
                else
                {
                    oraCmd = new OracleCommand("select count(*)as noofrecord from(" + SQLStatement + ")", con);
                }
                DataSet ds = new DataSet();
                OracleDataAdapter oraDataAdapter = new OracleDataAdapter(oraCmd);
                oraDataAdapter.Fill(ds);
                // The count query returns one row. Any further row would overwrite count.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    count = int.Parse(row["noofrecord"].ToString());

                }
                // The arrays hold strings because they are bound as Varchar2 arrays, with amounts
                // passed as text.
                string[] clientcd = new string[count];
                string[] amt = new string[count];
                string[] Segment = new string[count];
                string[] NetDeficit = new string[count];
                // Runs the same statement again for the actual rows. i counts them and later sets
                // the bind count.
                oraCmd = new OracleCommand(SQLStatement, con);
                ds = new DataSet();
                oraDataAdapter = new OracleDataAdapter(oraCmd);
                oraDataAdapter.Fill(ds);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // DataRow column lookup falls back to case-insensitive matching, so "CLIENTCD"
                    // and "AMT" find the lowercase aliases, which Oracle reports in upper case.
                    clientcd[i] = row["CLIENTCD"].ToString();
                    Segment[i] = row["EXCH"].ToString();
                    amt[i] = row["AMT"].ToString();                
                    i++;
                }

                using (OracleCommand cmd = (OracleCommand)con.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Binding by name matches parameters to the placeholders. The Add order (code,
                    // segment, amount) differs from the placeholder order in the call.
                    cmd.BindByName = true;
                    cmd.Parameters.Add("pcolCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = clientcd;
                    cmd.Parameters.Add("pcolSeg", OracleDbType.Varchar2, ParameterDirection.Input).Value = Segment;
                    cmd.Parameters.Add("pcolAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = amt;
                    // With ArrayBindCount, the PL/SQL block runs once per element, so row k passes
                    // Segment[k], clientcd[k] and amt[k]. The third argument is always the literal
                    // 0.
                    cmd.ArrayBindCount = i;
                    cmd.CommandText = " begin RMSC_segmentwisedeposit(:pcolSeg,:pcolCODE,0,:pcolAmt); end;";
                    try
                    {
                        // Skips the call when nothing was read, so an array bind with no elements
                        // is never attempted.
                        if (i > 0)
                        {
                            // The connection is fetched again and reassigned to the command right
                            // before execution. The command was created from the earlier con.
                            DataAccess.OracleDataAccess.GetConnection(ref con);
                            cmd.Connection = con;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch (OracleException Ex)
                    {
                        // Oracle errors from the procedure are only logged, and execution
                        // continues to the end status message.
                        LogWriter.WriteLog(this, Ex);
                    }
                }
                LogWriter.UpdateStatusMessage("collateral Master Start Loading end");
            }
            catch (Exception ex)
            {
                // Logs the SQL built so far before the exception, so a failing query can be seen
                // in the log.
                LogWriter.WriteLog(SQLStatement);
                LogWriter.WriteLog(this, ex);
            }
        }
        /// <summary>
        /// Writes each client's repledge total per segment from the linked ccmargin table, for the
        /// current business date, through the same procedure and array binding as
        /// UpdateCollateralsegmentwise. This method has no zeroing step and no GetUpdate check. Any
        /// exception, including one from GetConnection, is logged here.
        /// </summary>
        private void updatecollateralsegmentccmargin(string Db)
        {
            OracleConnection con = null;
            string SQLStatement = string.Empty;
            int count = 0; int i = 0;
            try
            {
                DataAccess.OracleDataAccess.GetConnection(ref con);
                
                    SQLStatement = string.Empty;
                    // Matches margindate by comparing it with the current business date formatted
                    // as dd-MMM-yyyy. Repledge and cashcomp are summed per client and segment, and
                    // a null repledge counts as 0.
                    SQLStatement = "select clientcd, segment,sum(nvl(repledge,0))amt, sum(nvl(cashcomp,0))cashcomp from ccmargin@" + Db + " where margindate='" + Global.Variables.BusinessDate.Date.ToString("dd-MMM-yyyy") + "' group by clientcd, segment";
                    // The count query sizes the arrays, following the same two-pass pattern as the
                    // deposit loader.
                    OracleCommand oraCmd = new OracleCommand("select count(*)as noofrecord from(" + SQLStatement + ")", con);
                    DataSet ds = new DataSet();
                    OracleDataAdapter oraDataAdapter = new OracleDataAdapter(oraCmd);
                    oraDataAdapter.Fill(ds);
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        count = int.Parse(row["noofrecord"].ToString());

                    }
                    string[] clientcd = new string[count];
                    string[] amt = new string[count];
                    string[] Segment = new string[count];
                    string[] NetDeficit = new string[count];
                    oraCmd = new OracleCommand(SQLStatement, con);
                    ds = new DataSet();
                    oraDataAdapter = new OracleDataAdapter(oraCmd);
                    oraDataAdapter.Fill(ds);
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        clientcd[i] = row["CLIENTCD"].ToString();
                        // The segment column is passed through as stored, with no decode mapping.
                        Segment[i] = row["segment"].ToString();
                        // Only the repledge sum (AMT) is bound. cashcomp is read by the query but
                        // not copied into any array.
                        amt[i] = row["AMT"].ToString();
                        i++;
                    }

                    using (OracleCommand cmd = (OracleCommand)con.CreateCommand())
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.BindByName = true;
                        cmd.Parameters.Add("pcolCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = clientcd;
                        cmd.Parameters.Add("pcolSeg", OracleDbType.Varchar2, ParameterDirection.Input).Value = Segment;
                        cmd.Parameters.Add("pcolAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = amt;
                        // One procedure call per row read. The third argument is 0, as in the
                        // deposit loader.
                        cmd.ArrayBindCount = i;
                        cmd.CommandText = " begin RMSC_segmentwisedeposit(:pcolSeg,:pcolCODE,0,:pcolAmt); end;";
                        try
                        {
                            // Calls the procedure only when at least one ccmargin row exists for
                            // the date.
                            if (i > 0)
                            {
                                DataAccess.OracleDataAccess.GetConnection(ref con);
                                cmd.Connection = con;
                                cmd.ExecuteNonQuery();
                            }
                        }
                        catch (OracleException Ex)
                        {
                            LogWriter.WriteLog(this, Ex);
                        }
                    }
            }
            catch (Exception ex)
            {
                // Logs the ccmargin query text before the exception details.
                LogWriter.WriteLog(SQLStatement);
                LogWriter.WriteLog(this, ex);
            }
        }

    }
}
