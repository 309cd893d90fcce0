/*
 * Loads client holding rows into RMSC_RMSBENHOLDING by running INSERT ... SELECT statements
 * against tables reached through the database link named by Db. Both methods share the Delete
 * flag: whichever runs first while it is set truncates the table and clears the flag, so later
 * calls in the same run append rows. UpdateDpandBen builds optional SQL fragments from app
 * settings and Variables.para flags, then inserts ledger-based holdings, or arbitrage positions
 * when Db is the configured arbitrage database. UpdateDpandBenarb inserts only arbitrage
 * positions. Each ends by rewriting BSEEQ symbols from the local nodfile, and errors inside their
 * try blocks are logged, not rethrown.
 */
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Global;
using RMS.Logs;
using System;
using System.Configuration;

namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        #region Load Holding_Balance data
        /// <summary>
        /// Inserts one set of holding rows per source for the link in Db. Rows for the same client
        /// and scrip are not merged, so one pair can appear once per source.
        /// </summary>
        private void UpdateDpandBen(string Db)
        {
            OracleConnection con = null;
            OracleCommand cmd = null;
            // This call sits outside the try, so a failure to connect reaches the caller instead
            // of being logged here.
            OracleDataAccess.GetConnection(ref con);
            // Each fragment stays empty unless its option is on, so a disabled option simply drops
            // out of the concatenated SQL.
            string cond = string.Empty;
            string condAsondate = string.Empty;
            string Condcltoclt = string.Empty;
            string condpledgable = string.Empty;
            string Condcltoclt1 = string.Empty;
            try
            {
                LogWriter.UpdateStatusMessage("holding Master Start Loading");
                // The table is truncated only once per run; later calls for other databases must
                // append, so the flag is cleared straight after.
                if (Delete)
                {
                    cmd = new OracleCommand("truncate table RMSC_RMSBENHOLDING", con);
                    cmd.ExecuteNonQuery();
                    Delete = false;
                }
                // The named databases are skipped without calling GetUpdate, because && stops at
                // the first false test.
                if (Db != "COMDATA" && Db != "FXDATA" && Db != "COMPRO" && Db != "FXPRO" && GetUpdate(Db, "CAP", updtype.DPBEN))
                {
                    string Arbitdb = System.Configuration.ConfigurationManager.AppSettings["ARBITDATACM"];
                    string consetup = ConfigurationManager.AppSettings["BENHOLDINGASONDATE"];
                    // Always built: ledger entries dated after the business date feed the POP
                    // column. For a business date of 10-Jan, an entry on 11-Jan counts as POP.
                    condAsondate = " and ddate > '" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' ";
                    // With BENHOLDINGASONDATE set to Y, the BEN_HOLDING sums keep only entries up
                    // to the business date, so the 11-Jan entry is left out of them.
                    if (consetup == "Y")
                    {
                        cond = " and ddate <= '" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' ";
                    }
                    if (ConfigurationManager.AppSettings["DPHOLDING"] == "Y")
                    {
                        // Adds HOLDINGMST_CTCL rows, split by the POA flag, with a null flag read
                        // as N. A holding of 100 with POA null gives NONPOA_DPHOLDING 100 and
                        // POA_DPHOLDING 0.
                        Condcltoclt = "union all select PARTY_CODE,SCRIP_CODE,HOLDING qty,0 AS VALUE,0 BEN_HOLDING,DECODE(NVL(POA,'N'),'N',HOLDING,0) NONPOA_DPHOLDING,DECODE(NVL(POA,'N'),'Y',HOLDING,0) POA_DPHOLDING ,0 POP, 0 UNPAID_HOLD  from HOLDINGMST_CTCL@"+ Db + "  WHERE PARTY_CODE IS NOT NULL";
                    }
                    if (Variables.para["ADDCOLATRALTOBENF"] == "Y")
                    {
                        // Adds the net securitydeposit quantity, PQTYCREDIT plus DQTYCREDIT minus
                        // both debits, as QTY and BEN_HOLDING for marginid other than BENCUSPA. A
                        // null marginid counts as N, so it is included. The second branch maps
                        // margin trading codes to par_code.
                        Condcltoclt1 = "UNION all select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)" +
                            "  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty ,0 value,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-" +
                             "nvl(DQTYDEBIT,0)) BEN_HOLDING,0 NONPOA_DPHOLDING,0 POA_DPHOLDING,0 POP,0 UNPAID_HOLD from securitydeposit@"+ Db + " where nvl(marginid,'N')<>'BENCUSPA' group by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0 UNION all select  par_code clientcd,s.scripcd ,sum(nvl(s.PQTYCREDIT,0)+nvl(s.DQTYCREDIT,0)  - nvl(s.PQTYDEBIT,0)-" +
                             "nvl(s.DQTYDEBIT,0)) qty ,0 value,sum(nvl(s.PQTYCREDIT,0)+nvl(s.DQTYCREDIT,0)  - nvl(s.PQTYDEBIT,0)-nvl(s.DQTYDEBIT,0)) BEN_HOLDING,0 NONPOA_DPHOLDING,0 POA_DPHOLDING,0 POP,0" +
                             " UNPAID_HOLD from securitydeposit@" + Db + " s,partymst@" + Db + " p where s.clientcd=p.margintradingcode " +
                             " and nvl(s.marginid,'N')<>'BENCUSPA'  group by p.par_code,s.scripcd " +
                             "having sum(nvl(s.PQTYCREDIT,0)+nvl(s.DQTYCREDIT,0)  - nvl(s.PQTYDEBIT,0)-nvl(s.DQTYDEBIT,0))<>0";
                    }

                    // Same deposit sums, but only for rows whose marginid is BENCUSPA.
                    if (Variables.para["ADDCOLATRALTOBENFCUSPA"] == "Y")
                    {
                        Condcltoclt1 = "UNION all select  clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0) " +
                            " - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty ,0 value,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0) " +
                            " - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) BEN_HOLDING,0 NONPOA_DPHOLDING,0 POA_DPHOLDING,0 POP,0 UNPAID_HOLD from securitydeposit@" + Db + " where nvl(marginid,'N')='BENCUSPA' group " +
                            "by clientcd,scripcd having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0) " +
                            " - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0 UNION all select  par_code clientcd,s.scripcd ,sum(nvl(s.PQTYCREDIT,0)+nvl(s.DQTYCREDIT,0)  - nvl(s.PQTYDEBIT,0)-" +
                            "nvl(s.DQTYDEBIT,0)) qty ,0 value,sum(nvl(s.PQTYCREDIT,0)+nvl(s.DQTYCREDIT,0)  - nvl(s.PQTYDEBIT,0)-nvl(s.DQTYDEBIT,0)) BEN_HOLDING,0 NONPOA_DPHOLDING," +
                            "0 POA_DPHOLDING,0 POP,0 UNPAID_HOLD from securitydeposit@" + Db + " s,partymst@" + Db + " p where s.clientcd=p.margintradingcode " +
                            " and nvl(s.marginid,'N')='BENCUSPA'  group by p.par_code,s.scripcd " +
                            "having sum(nvl(s.PQTYCREDIT,0)+nvl(s.DQTYCREDIT,0)  - nvl(s.PQTYDEBIT,0)-nvl(s.DQTYDEBIT,0))<>0";
                    }

                    if (Variables.para["PLEDGEABLEHOLDING"] == "Y" && Variables.cSegmentInfo.ContainsKey("NSEEQ"))
                    {
                        // Keeps only scrips whose ISIN has a varmarg row dated the previous NSEEQ
                        // business date with vpledgeable Y. TRIM on both sides lets padded ISIN
                        // codes still match.
                        condpledgable = " and exists(select 1 from varmarg v where v.vdate = '" + Variables.PrevBusinessDate["NSEEQ"].ToString("dd-MMM-yyyy") + "' and trim(v.isincd) = " +
                            "trim(isincode) and nvl(vpledgeable, 'N') = 'Y') ";
                    }
                      // Db is compared with the upper-cased setting, so ARBITDATACM must be
                      // present. For the arbitrage database this insert is skipped and the
                      // position insert below is used.
                      if (Db != Arbitdb.ToUpper())
                        {
                          // The inner union holds one branch per column. Ledger credits minus
                          // debits (TRXTYPE C) give QTY and BEN_HOLDING for direct clients and for
                          // margin trading codes. Later-dated credits give POP. BENUNPAID debits
                          // give UNPAID_HOLD for clientto. Scrips missing from the mapping block
                          // drop out through the sh_code join.
                          cmd = new OracleCommand("insert into RMSC_RMSBENHOLDING( CLIENTCD,SEGMENT, SYMBOL,series, QTY,BEN_HOLDING,NONPOA_DPHOLDING,POA_DPHOLDING,POP,UNPAID_HOLD, VALUE,NSESYMBOL,NSESERIES,BSESYMBOL,MCXSYMBOL,MCXSERIES,ISINCODE) " +
                              "SELECT  CLIENTCD,DECODE(STN,'N','NSEEQ','B','BSEEQ','A','MCXEQ') EXCHANGE, DECODE(STN,'N',NSESYMBOL,'B',BSESYMBOL,'A',MCXSYMBOL) SYMBOL,DECODE(STN,'N',NSESERIES,'B','BO','A',MCXSERIES)  SERIES,"+
                              "QTY,BEN_HOLDING,NONPOA_DPHOLDING,POA_DPHOLDING,POP,UNPAID_HOLD, qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'"+ settno[2] + "','"+  settno[0] + "','"+  settno[1] + "','','') ,0) value , " +
                              "NSESYMBOL,NSESERIES,BSESYMBOL,MCXSYMBOL,MCXSERIES,ISINCODE FROM  " +
                              "(SELECT d.CLIENTCD,d.SCRIPCD,SUM(NVL(d.CREDIT,0)-NVL(d.DEBIT,0)) QTY,0 value,SUM(NVL(d.CREDIT,0)-NVL(d.DEBIT,0)) " +
                              "BEN_HOLDING,0 NONPOA_DPHOLDING,0 POA_DPHOLDING,0 POP, 0 UNPAID_HOLD  FROM  DEMATLGR@"+ Db + " d,partymst@"+ Db + " p WHERE " +
                              " d.clientcd=p.par_code and d.TRXTYPE='C' " + cond + "  GROUP BY  d.CLIENTCD,d.SCRIPCD  Having SUM(NVL(d.CREDIT,0)-NVL(d.DEBIT,0))<>0 " +
                              " union all SELECT p.par_code CLIENTCD,d.SCRIPCD,SUM(NVL(d.CREDIT,0)-NVL(d.DEBIT,0)) QTY,0 value,SUM(NVL(d.CREDIT,0)-NVL(d.DEBIT,0)) " +
                              "BEN_HOLDING,0 NONPOA_DPHOLDING,0 POA_DPHOLDING,0 POP, 0 UNPAID_HOLD   FROM  DEMATLGR@"+ Db + " d,partymst@"+ Db + " p WHERE " +
                              " d.clientcd=p.margintradingcode and d.TRXTYPE='C' " + cond + "  GROUP BY  p.par_code,d.SCRIPCD  " +
                              "Having SUM(NVL(d.CREDIT,0)-NVL(d.DEBIT,0))<>0 " + Condcltoclt1 +
                              " union all SELECT d.CLIENTCD,d.SCRIPCD,0 QTY,0 value,0 BEN_HOLDING,0 NONPOA_DPHOLDING,0 POA_DPHOLDING,SUM(NVL(d.CREDIT,0)-NVL(d.DEBIT,0))" +
                              " POP  ,0 UNPAID_HOLD   FROM  DEMATLGR@"+ Db + " d,partymst@"+ Db + " p   WHERE  d.clientcd=p.par_code  " +
                              "and d.TRXTYPE='C' " + condAsondate + "  GROUP BY  d.CLIENTCD,d.SCRIPCD  " +
                              "Having SUM(NVL(d.CREDIT,0)-NVL(d.DEBIT,0))>0 " +
                              "union all SELECT p.par_code CLIENTCD,d.SCRIPCD,0 QTY,0 value,0 BEN_HOLDING,0 NONPOA_DPHOLDING,0 POA_DPHOLDING,SUM(NVL(d.CREDIT,0)-NVL(d.DEBIT,0)) POP,  0 UNPAID_HOLD   FROM  DEMATLGR@"+ Db + " d,partymst@"+ Db + " p   WHERE  d.clientcd=p.margintradingcode " +
                              " and d.TRXTYPE='C' " + condAsondate + "  GROUP BY  p.par_code,d.SCRIPCD " +
                              " Having SUM(NVL(d.CREDIT,0)-NVL(d.DEBIT,0))>0 " +
                              "union all SELECT d.clientto,d.SCRIPCD,0 QTY,0 value,0 BEN_HOLDING,0 NONPOA_DPHOLDING,0 POP, 0 POA_DPHOLDING,SUM(NVL(d.DEBIT,0)-NVL(d.CREDIT,0))" +
                              "  UNPAID_HOLD    FROM  DEMATLGR@"+ Db + " d,partymst@"+ Db + " p   WHERE d.clientcd='BENUNPAID' and d.clientto=p.par_code " +
                              " and d.TRXTYPE='B'  GROUP BY  d.clientto,d.SCRIPCD  Having SUM(NVL(d.DEBIT,0)-NVL(d.CREDIT,0))>0 " +
                              Condcltoclt + "),  " +
                              "   (   select sh_code ,max(nsesymbol) NSESYMBOL,max(nseseries) NSESERIES ,max(mcxsymbol) " +
                              "MCXSYMBOL,max(mcxseries) MCXSERIES,max(bsesymbol) BSESYMBOL,MAX(STN) STN,MAX(ISINCODE) ISINCODE from  " +
                              "( select sh_code,sh_symbol nsesymbol,sh_series nseseries ,'' mcxsymbol,'' mcxseries,'' bsesymbol, 'N' STN, ISINCODE from sharemst@"+ Db + " where sh_symbol is not null  " +
                              "union all  select scripcd sh_code,'' nsesymbol ,'' nseseries,symbol mcxsymbol,series mcxseries,'' bsesymbol,STNCODE,'' ISINCODE from nodfile@"+ Db + "  where stncode='A' and symbol is not null " +
                              "union all  select scripcd sh_code,'' nsesymbol ,'' nseseries,'' mcxsymbol,'' mcxseries,symbol bsesymbol,STNCODE,'' ISINCODE from nodfile@"+ Db + "  where stncode='B' and symbol is not null  ) " +
                              "group by sh_code) where   sh_code=scripcd " + condpledgable, con);
                          // Logs the full statement before running it, so the SQL can be checked
                          // even if execution fails.
                          LogWriter.WriteLog(cmd.CommandText);
                          cmd.ExecuteNonQuery(); 
                        }

                    // The setting comparison ignores case on both sides. An empty ARBITDATACM
                    // never matches.
                    if (ConfigurationManager.AppSettings["ARBITPOSITION"] == "Y" && Arbitdb != string.Empty && Arbitdb.ToUpper() == Db.ToUpper())
                    {
                        // Nets brought-forward positions on LastArbitclgDate with trades from that
                        // date through the previous NSEFO business date. It leaves out type X
                        // trades at rate 0 and keeps only clients with arbitragereq Y. BSEEQ keeps
                        // the scrip code as its symbol, NSEEQ takes sh_symbol or falls back to the
                        // code, and any other exchange gets a null symbol.
                        cmd = new OracleCommand("insert into rmsc_rmsbenholding(segment,clientcd,symbol,qty,series,ben_holding)" +
                          " select exchange,trn_clientcd,decode(exchange,'BSEEQ',TRN_SCRIP,'NSEEQ',SYMBOL) SYMBOL,sum(netqty),series,sum(netqty) from (" +
                          " select DECODE(Exchange,'N','NSEEQ','B','BSEEQ','M','MCXEQ','') exchange,TRN_CLIENTCD,TRN_SCRIP, nvl(sh_symbol,trn_scrip) symbol,SH_SERIES series,trn_qty netqty " +
                          " from bftrnmast@"+ Arbitdb + ",sharemst@"+ Arbitdb + " WHERE trn_scrip=sh_code(+) AND EXCHANGE IN('N','B') AND SEGMENTTYPE='CAP' AND trn_date= '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") + "' "+
                          " and status='BF' " +
                          " union all select DECODE(substr(nvl(trn_delvsettno,''),1,1),'N','NSEEQ','B','BSEEQ','M','MCXEQ','') EXCHANGE ,trn_clientcd,trn_scrip, nvl(sh_symbol,trn_scrip) symbol, "+
                          " SH_SERIES series,trn_qty netqty from trnmast@" + Arbitdb + ", sharemst@" + Arbitdb + " "+
                          " where trn_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") + "' and '" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "' and NOT "+
                          " (trn_trntype='X' and trn_mktrate=0) and trn_scrip=sh_code(+)) where trn_clientcd in(select par_code from partymst@" + Arbitdb + " where "+
                          " nvl(arbitragereq,'N')='Y') group by " +
                          "  exchange,trn_scrip, symbol, trn_clientcd, series having sum(nvl(netqty,0))!= 0", con);
                        // A failed position insert is logged here so the BSEEQ symbol update below
                        // still runs.
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            LogWriter.Log(ex);
                        }
                        // Posts the statement text as the status message, whether or not the
                        // insert succeeded.
                        LogWriter.UpdateStatusMessage(cmd.CommandText);
                    }
                }
                // Runs on every call, even when Db was skipped, and covers the whole table,
                // including rows from earlier calls. It reads the local nodfile with no link. A
                // BSEEQ row with no nodfile match gets a null symbol, because the subquery returns
                // no row.
                cmd = new OracleCommand("update rmsc_rmsbenholding A set A.SYMBOL = " +
                  "(select  B.SYMBOL from nodfile B where B.stnCODE = 'B' AND B.scripcd = A.SYMBOL AND ROWNUM = 1) " +
                  "where A.segment = 'BSEEQ' AND FUN_GETCHECKVALIDNUMBER(A.SYMBOL)IS NULL", con);
                cmd.ExecuteNonQuery();
                LogWriter.UpdateStatusMessage("holding Master Start Loading end");
            }
            catch (Exception ex)
            {
                // Any failure after the connection is opened ends the load for this Db, is logged,
                // and lets the caller carry on.
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Loads only arbitrage positions from the link in Db, using the same statement as the
        /// arbitrage branch of UpdateDpandBen, without the ARBITPOSITION check.
        /// </summary>
        private void UpdateDpandBenarb(string Db)
        {
            OracleConnection con = null;
            OracleCommand cmd = null;
            OracleDataAccess.GetConnection(ref con);
            try
            {
                // Shares the once-per-run truncate with UpdateDpandBen, so the order of calls
                // decides which one clears the table.
                if (Delete)
                {
                    cmd = new OracleCommand("truncate table RMSC_RMSBENHOLDING", con);
                    cmd.ExecuteNonQuery();
                    Delete = false;
                }
                // An empty Db skips the insert, but the symbol update below still runs.
                if (Db != string.Empty)
                {
                    // Position totals come from bftrnmast and trnmast between LastArbitclgDate and
                    // the previous NSEFO business date, grouped per client, scrip and series. Net
                    // zero totals are dropped.
                    cmd = new OracleCommand("insert into rmsc_rmsbenholding(segment,clientcd,symbol,qty,series,ben_holding)" +
                      " select exchange,trn_clientcd,decode(exchange,'BSEEQ',TRN_SCRIP,'NSEEQ',SYMBOL) SYMBOL,sum(netqty),series,sum(netqty) from (" +
                      " select DECODE(Exchange,'N','NSEEQ','B','BSEEQ','M','MCXEQ','') exchange,TRN_CLIENTCD,TRN_SCRIP, nvl(sh_symbol,trn_scrip) symbol,SH_SERIES series,trn_qty netqty " +
                      " from bftrnmast@" + Db + ",sharemst@" + Db + " WHERE trn_scrip=sh_code(+) AND EXCHANGE IN('N','B') AND SEGMENTTYPE='CAP' AND trn_date= '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") + "' " +
                      " and status='BF' " +
                      " union all select DECODE(substr(nvl(trn_delvsettno,''),1,1),'N','NSEEQ','B','BSEEQ','M','MCXEQ','') EXCHANGE ,trn_clientcd,trn_scrip, nvl(sh_symbol,trn_scrip) symbol, " +
                      " SH_SERIES series,trn_qty netqty from trnmast@" + Db + ", sharemst@" + Db + " " +
                      " where trn_date between '" + RMS.Global.Variables.LastArbitclgDate.ToString("dd-MMM-yyyy") + "' and '" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "' and NOT " +
                      " (trn_trntype='X' and trn_mktrate=0) and trn_scrip=sh_code(+)) where trn_clientcd in(select par_code from partymst@" + Db + " where " +
                      " nvl(arbitragereq,'N')='Y') group by " +
                      "  exchange,trn_scrip, symbol, trn_clientcd, series having sum(nvl(netqty,0))!= 0", con);
                    cmd.ExecuteNonQuery();
                }
                // The BSE symbol rewrite runs after the insert, so scrip codes stored as BSEEQ
                // symbols are replaced with nodfile symbols.
                cmd = new OracleCommand("update rmsc_rmsbenholding A set A.SYMBOL = " +
                  "(select  B.SYMBOL from nodfile B where B.stnCODE = 'B' AND B.scripcd = A.SYMBOL AND ROWNUM = 1) " +
                  "where A.segment = 'BSEEQ' AND FUN_GETCHECKVALIDNUMBER(A.SYMBOL)IS NULL", con);
                LogWriter.WriteLog(cmd.CommandText);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller gets no sign that the load
                // failed.
                LogWriter.WriteLog(this, ex);
            }
        }
        #endregion   
    }
}
