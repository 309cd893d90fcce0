/*
 * Copies per-party deposit balances, unreleased voucher balances and relationship-manager records
 * from tables reached through an Oracle database link named by Db into local stored procedures.
 * Each update method checks the link name with CheckDbLink and builds a query; the deposit methods
 * keep it in the shared Statment field, and UpdateRM builds its commands directly. The query runs
 * once wrapped in count(*) to size string arrays, then again to fill them. The arrays go to an
 * anonymous PL/SQL block through ODP.NET array binding; the three deposit methods send every
 * 50,000 rows and then the remainder. Oracle errors in those calls are logged and passed over,
 * while other failures inside a method's try are logged by its outer catch, which ends that
 * method's run.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Global;
using RMS.Logs;

namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        /// <summary>
        /// Accepts a name that starts with an ASCII letter, followed only by letters, digits,
        /// underscore, dollar, hash or dot. For example "COMPRO" matches, while "MY-LINK" fails on
        /// the hyphen.
        /// </summary>
        private static readonly Regex DbLinkPattern = new Regex(@"^[A-Za-z][A-Za-z0-9_$#.]*$");

        /// <summary>
        /// Throws ArgumentException for null or a non-matching name. Callers run it inside their
        /// try blocks, so a rejected name is logged by their catch and no query is built. The check
        /// matters because Db is concatenated after '@' into every SQL text below.
        /// </summary>
        private static void CheckDbLink(string Db)
        {
            if (Db == null || !DbLinkPattern.IsMatch(Db))
            {
                throw new ArgumentException("Invalid database link name.", "Db");
            }
        }

        #region Clentupdate_AccSummarypartywise
        /// <summary>
        /// Sends one net deposit amount per party code to rmsc_getupdateDeposit. The query chosen
        /// by the link name yields PAR_CODE and DEPOSIT columns. Rows whose net is zero are dropped
        /// by HAVING, so those parties get no call.
        /// </summary>
        private void UpdateMarginadjust(string Db)
        {
            OracleConnection connection = null;
            // By default the block passes the amount as the procedure's second argument and 0 as
            // the third. :pdepCODE and :pdepAmt are bound as arrays below, so the block runs once
            // per element.
            string PlSql = " begin rmsc_getupdateDeposit(:pdepCODE,:pdepAmt,0); end;";
            int rw = 0;
            int i = 0;
            OracleDataAccess.GetConnection(ref connection);

            // When Variables.AccountId equals "7814", the amount moves to the third argument and 0
            // takes the second. The comparison is an exact string match.
            if (Variables.AccountId == "7814")
            {
                PlSql = " begin rmsc_getupdateDeposit(:pdepCODE,0,:pdepAmt); end;";
            }


            try
            {
                CheckDbLink(Db);
                // For these four exact, case-sensitive link names, only PARTYTRN entries on the
                // cash-margin account are summed. Each entry joins partymst_fixes where its party
                // matches cashmarginaccountcode on the same exchange, and the net is grouped per
                // PARTY_CD.
                if (Db == "COMDATA" || Db == "FXDATA" || Db == "COMPRO" || Db == "FXPRO")  // Only Cash Margin Updated
                {
                    Statment = "SELECT  b.PARTY_CD par_code,sum(NVL(a.CREDIT,0)-NVL(a.DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + " a,partymst_fixes@" + Db + " b where a.party_cd=b.cashmarginaccountcode and a.exchange=b.exchange GROUP BY b.PARTY_CD HAVING SUM(NVL(a.CREDIT,0)-NVL(a.DEBIT,0))<>0";
                }
                else if (Db.Length >= 7 && Db.ToUpper().Substring(0, 7) == "PRILARO")
                {
                    // Used for links whose first seven characters, upper-cased, are PRILARO, such
                    // as "prilaro2"; the length check keeps Substring from throwing on shorter
                    // names. Three sources are combined: co- and FX tables on the cash-margin
                    // account, each netted per party and exchange, and partytrn_cap_view on
                    // MARGINACCOUNT with ADJUSTAMT added. The outer query sums across exchanges
                    // into one DEPOSIT per party.
                    Statment = " select par_code,sum(dep)DEPOSIT from "
                        + " (  SELECT  b.PARTY_CD par_code,a.EXCHANGE exch,sum(NVL(a.CREDIT,0)-NVL(a.DEBIT,0))  AS  DEP   FROM coPARTYTRN@" + Db + " a,copartymst_fixes@" + Db + " b where a.party_cd=b.cashmarginaccountcode and a.exchange=b.exchange GROUP BY b.PARTY_CD,a.exchange HAVING SUM(NVL(a.CREDIT,0)-NVL(a.DEBIT,0))<>0 "
                        + " UNION ALL   "
                        + " SELECT  b.PARTY_CD par_code,decode(a.EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',a.EXCHANGE) exch,sum(NVL(a.CREDIT,0)-NVL(a.DEBIT,0))  AS  DEP   FROM FXPARTYTRN@" + Db + " a,fxpartymst_fixes@" + Db + " b where a.party_cd=b.cashmarginaccountcode and a.exchange=b.exchange GROUP BY b.PARTY_CD,a.exchange HAVING SUM(NVL(a.CREDIT,0)-NVL(a.DEBIT,0))<>0 "
                        + " union all "
                        + " select b.par_code,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO','NSEEQ') exch, sum(NVL(a.credit,0)-NVL(a.debit,0)+NVL(b.ADJUSTAMT,0)) dep from partytrn_cap_view@" + Db + "  a ,partymst@" + Db + " b where a.party_cd=b.MARGINACCOUNT group by b.par_code,a.exch "
                        + " )"
                        + " group by par_code having sum(dep)<>0";
                }
                else
                {
                    // The default source is partytrn_cap_view joined to partymst on MARGINACCOUNT.
                    // ADJUSTAMT is added on every joined row before summing. For example, rows
                    // with credit/debit 100/0 and 0/30 and an ADJUSTAMT of 10 give 110 + (-20) =
                    // 90.
                    Statment = " select par_code,sum(dep) DEPOSIT from (" +
                                    "  select b.par_code,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO','NSEEQ') exch," +
                                    "  NVL(a.credit,0)-NVL(a.debit,0)+NVL(b.ADJUSTAMT,0) dep from partytrn_cap_view@" + Db + " a," +
                                    " partymst@" + Db + " b where  a.party_cd=b.MARGINACCOUNT" +
                                    ") group by par_code having sum(dep)<>0";
                }


                // Running the same statement under count(*) gives the row total used to size the
                // arrays, so the query is executed twice against the link.
                OracleCommand Cmd = new OracleCommand("select count(*)as noofrecord from(" + Statment + ")", connection);
                var thisds = new DataSet();
                new OracleDataAdapter(Cmd).Fill(thisds);
                foreach (DataRow thisDataRow in thisds.Tables[0].Rows)
                {
                    // count(*) returns exactly one row, so rw ends as that count. With a count of
                    // 0 the arrays are empty, i stays 0 and the final call is skipped.
                    rw = int.Parse(thisDataRow["noofrecord"].ToString());
                }
                var pdepCode = new string[rw];
                var pdepAmt = new string[rw];
                var pCashMargin = new string[rw];


                OracleCommand Cmd1 = new OracleCommand(Statment, connection);
                thisds = new DataSet();
                new OracleDataAdapter(Cmd1).Fill(thisds);
                foreach (DataRow thisDataRow in thisds.Tables[0].Rows)
                {
                    pdepCode[i] = thisDataRow["PAR_CODE"].ToString();
                    // Amounts are taken as their ToString text and sent as Varchar2 values.
                    pdepAmt[i] = thisDataRow["DEPOSIT"].ToString();

                    i++;
                    // At every 50,000th row, the filled part of the arrays is sent and i returns
                    // to 0, so later rows overwrite from index 0. With 120,000 rows the calls
                    // cover 50,000, then 50,000, then 20,000 in the final block. The arrays keep
                    // their full length, so ArrayBindCount limits each call to the first i
                    // elements.
                    if (i % 50000 == 0)
                    {
                        using (OracleCommand command = connection.CreateCommand())
                        {
                            command.CommandType = CommandType.Text;
                            command.BindByName = true;
                            command.Parameters.Add("pdepCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepCode;

                            command.Parameters.Add("pdepAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepAmt;

                            // ArrayBindCount makes ODP.NET execute the block once for each of
                            // elements 0 to i-1, in a single round trip.
                            command.ArrayBindCount = i;
                            command.CommandText = PlSql;
                            try
                            {
                                if (i > 0)
                                {
                                    command.ExecuteNonQuery();
                                }
                            }
                            catch (OracleException ex)
                            {
                                // An Oracle failure is logged and the loop carries on, so later
                                // batches are still sent. There is no retry for the failed batch.
                                LogWriter.WriteLog(this, ex);

                            }
                        }
                        i = 0;
                    }
                }

                using (OracleCommand command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.BindByName = true;
                    command.Parameters.Add("pdepCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepCode;

                    command.Parameters.Add("pdepAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepAmt;

                    // This call sends the rows left since the last flush. When the total is an
                    // exact multiple of 50,000, i is 0 here and the call is skipped.
                    command.ArrayBindCount = i;
                    command.CommandText = PlSql;
                    try
                    {
                        if (i > 0)
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                    catch (OracleException ex)
                    {
                        LogWriter.WriteLog(this, ex);

                    }
                }

            }
            catch (Exception ex)
            {
                // A rejected link name or a failed count or fill query ends the method here after
                // logging.
                LogWriter.WriteLog(this, ex);
            }

        }
        /// <summary>
        /// Works like UpdateMarginadjust but keeps the exchange: each row is a party, an exchange
        /// and an amount. Every batch is sent twice to RMSC_segmentwisedeposit, once under its own
        /// exchange and once under the literal 'CASHMARGIN' segment.
        /// </summary>
        private void UpdateMarginadjustSegment(string Db)
        {
            OracleConnection connection = null;
            int rw = 0;
            int i = 0;
            String Adjustamt = string.Empty;
            OracleDataAccess.GetConnection(ref connection);

            // The ADJUSTAMT term is added to the margin-account amounts only when this setting is
            // "Y". Otherwise the fragment stays empty and amounts are credit minus debit. The
            // cash-margin queries never use it.
            if (Variables.para["ADJUSTAMT"] == "Y")
            {
                Adjustamt = " + NVL(b.ADJUSTAMT,0) ";
            }

            try
            {
                CheckDbLink(Db);
                if (Db == "COMDATA" || Db == "FXDATA" || Db == "COMPRO" || Db == "FXPRO")  // Only Cash Margin Updated
                {
                    // Uses the same cash-margin source as UpdateMarginadjust, but grouped by party
                    // and exchange. A party with balances on two exchanges yields two rows.
                    Statment = "SELECT  b.PARTY_CD par_code,a.EXCHANGE exch,sum(NVL(a.CREDIT,0)-NVL(a.DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + " a,partymst_fixes@" + Db + " b where a.party_cd=b.cashmarginaccountcode and a.exchange=b.exchange GROUP BY b.PARTY_CD,a.exchange HAVING SUM(NVL(a.CREDIT,0)-NVL(a.DEBIT,0))<>0";
                }
                else if (Db.Length >= 7 && Db.ToUpper().Substring(0, 7) == "PRILARO")
                {
                    // Uses the same three-way union as UpdateMarginadjust, with two differences.
                    // Cap-view rows with scripcd 'MGNCOL' are excluded; a null scripcd becomes
                    // 'xx' and is kept. The outer query also groups by par_code and exch. FX
                    // exchanges NSE, MCXSE and BSE become NSECD, MCXCD and BSECD. Unlisted
                    // cap-view exchanges count as NSEEQ, so they merge into that row's sum.
                    Statment = " select par_code,exch,sum(dep)DEPOSIT from "
                          + " (  SELECT  b.PARTY_CD par_code,a.EXCHANGE exch,sum(NVL(a.CREDIT,0)-NVL(a.DEBIT,0))  AS  DEP   FROM coPARTYTRN@" + Db + " a,copartymst_fixes@" + Db + " b where a.party_cd=b.cashmarginaccountcode and a.exchange=b.exchange GROUP BY b.PARTY_CD,a.exchange HAVING SUM(NVL(a.CREDIT,0)-NVL(a.DEBIT,0))<>0 "
                          + " UNION ALL   "
                          + " SELECT  b.PARTY_CD par_code,decode(a.EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',a.EXCHANGE) exch,sum(NVL(a.CREDIT,0)-NVL(a.DEBIT,0))  AS  DEP   FROM FXPARTYTRN@" + Db + " a,fxpartymst_fixes@" + Db + " b where a.party_cd=b.cashmarginaccountcode and a.exchange=b.exchange GROUP BY b.PARTY_CD,a.exchange HAVING SUM(NVL(a.CREDIT,0)-NVL(a.DEBIT,0))<>0 "
                          + " union all "
                          + " select b.par_code,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO','NSEEQ') exch, sum(NVL(a.credit,0)-NVL(a.debit,0)" + Adjustamt + " ) dep from partytrn_cap_view@" + Db + "  a ,partymst@" + Db + " b where a.party_cd=b.MARGINACCOUNT and nvl(a.scripcd,'xx')!='MGNCOL' group by b.par_code,a.exch "
                          + " )"
                          + " group by par_code,exch having sum(dep)<>0";
                }
                else
                {
                    // Nets the default source per party and mapped exchange, with the same MGNCOL
                    // exclusion and the optional adjustment.
                    Statment = " select par_code,exch,sum(dep) DEPOSIT from (" +
                                   "  select b.par_code,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO','NSEEQ') exch," +
                                   "  NVL(a.credit,0)-NVL(a.debit,0)" + Adjustamt + " dep from partytrn_cap_view@" + Db + " a," +
                                   " partymst@" + Db + " b where  a.party_cd=b.MARGINACCOUNT and nvl(a.scripcd,'xx')!='MGNCOL') group by par_code,exch having sum(dep)<>0";
                }

                OracleCommand Cmd = new OracleCommand("select count(*)as noofrecord from(" + Statment + ")", connection);
                var thisds = new DataSet();
                new OracleDataAdapter(Cmd).Fill(thisds);
                foreach (DataRow thisDataRow in thisds.Tables[0].Rows)
                {
                    rw = int.Parse(thisDataRow["noofrecord"].ToString());
                }
                var pdepCode = new string[rw];
                var pdepAmt = new string[rw];
                // pExch is filled at the same positions as pdepCode and pdepAmt, so element k of
                // each array describes one row.
                var pExch = new string[rw];
                var pCashMargin = new string[rw];


                OracleCommand Cmd1 = new OracleCommand(Statment, connection);
                thisds = new DataSet();
                new OracleDataAdapter(Cmd1).Fill(thisds);
                foreach (DataRow thisDataRow in thisds.Tables[0].Rows)
                {
                    pdepCode[i] = thisDataRow["PAR_CODE"].ToString();
                    pExch[i] = thisDataRow["EXCH"].ToString();
                    pdepAmt[i] = thisDataRow["DEPOSIT"].ToString();

                    i++;
                    // At each 50,000-row boundary, both calls below go out before i resets. The
                    // exchange-wise send and the CASHMARGIN send therefore cover the same rows.
                    if (i % 50000 == 0)
                    {
                        using (OracleCommand command = connection.CreateCommand())
                        {
                            command.CommandType = CommandType.Text;
                            command.BindByName = true;
                            command.Parameters.Add("pdepCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepCode;
                            command.Parameters.Add("pEXCH", OracleDbType.Varchar2, ParameterDirection.Input).Value = pExch;
                            command.Parameters.Add("pdepAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepAmt;

                            command.ArrayBindCount = i;
                            // BindByName is set, so :pEXCH binds by name even though it was added
                            // second; the order in the parameter collection need not match the
                            // call text.
                            command.CommandText = " begin RMSC_segmentwisedeposit(:pEXCH,:pdepCODE,:pdepAmt,0); end;";
                            try
                            {
                                if (i > 0)
                                {
                                    // Before executing, the connection is fetched again through
                                    // OracleDataAccess and assigned to the command, which was
                                    // created from the earlier connection object.
                                    OracleDataAccess.GetConnection(ref connection);
                                    command.Connection = connection;

                                    command.ExecuteNonQuery();
                                }
                            }
                            catch (OracleException ex)
                            {
                                LogWriter.WriteLog(this, ex);

                            }
                        }

                        using (OracleCommand command = connection.CreateCommand())
                        {
                            command.CommandType = CommandType.Text;
                            command.BindByName = true;
                            command.Parameters.Add("pdepCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepCode;
                            command.Parameters.Add("pdepAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepAmt;

                            command.ArrayBindCount = i;
                            // The second call binds only codes and amounts, with the segment fixed
                            // in the text. Each party-exchange row is therefore sent again as a
                            // separate CASHMARGIN element.
                            command.CommandText = " begin RMSC_segmentwisedeposit('CASHMARGIN',:pdepCODE,:pdepAmt,0); end;";
                            try
                            {
                                if (i > 0)
                                {
                                    OracleDataAccess.GetConnection(ref connection);
                                    command.Connection = connection;

                                    command.ExecuteNonQuery();
                                }
                            }
                            catch (OracleException ex)
                            {
                                LogWriter.WriteLog(this, ex);

                            }
                        }
                        // The reset comes only after both calls, so the second call still uses the
                        // batch's count.
                        i = 0;
                    }
                }

                // The two final calls send the remainder in the same order as a batch,
                // exchange-wise first and then CASHMARGIN. Both are skipped when i is 0.
                using (OracleCommand command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.BindByName = true;
                    command.Parameters.Add("pdepCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepCode;
                    command.Parameters.Add("pEXCH", OracleDbType.Varchar2, ParameterDirection.Input).Value = pExch;
                    command.Parameters.Add("pdepAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepAmt;

                    command.ArrayBindCount = i;
                    command.CommandText = " begin RMSC_segmentwisedeposit(:pEXCH,:pdepCODE,:pdepAmt,0); end;";
                    try
                    {
                        if (i > 0)
                        {
                            OracleDataAccess.GetConnection(ref connection);
                            command.Connection = connection;

                            command.ExecuteNonQuery();
                        }
                    }
                    catch (OracleException ex)
                    {
                        LogWriter.WriteLog(this, ex);

                    }
                }

                using (OracleCommand command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.BindByName = true;
                    command.Parameters.Add("pdepCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepCode;

                    command.Parameters.Add("pdepAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepAmt;

                    command.ArrayBindCount = i;
                    command.CommandText = " begin RMSC_segmentwisedeposit('CASHMARGIN',:pdepCODE,:pdepAmt,0); end;";
                    try
                    {
                        if (i > 0)
                        {
                            OracleDataAccess.GetConnection(ref connection);
                            command.Connection = connection;

                            command.ExecuteNonQuery();
                        }
                    }
                    catch (OracleException ex)
                    {
                        LogWriter.WriteLog(this, ex);

                    }
                }

            }
            catch (Exception ex)
            {
                // A rejected link name or a failed query ends the method after logging. Procedure
                // errors were already logged and passed over above.
                LogWriter.WriteLog(this, ex);
            }

        }
        /// <summary>
        /// Sends per-client net balances of unreleased vouchers to RMSC_segmentwisedeposit under
        /// the segment 'UNREAL'. A voucher counts when its vouno begins with 'Un' and its status
        /// does not begin with 'Cance'. Oracle LIKE is case-sensitive, so 'UN01' is skipped. A null
        /// status becomes 'dd' and is kept.
        /// </summary>
        private void UpdateUnrleased(string Db)
        {
            OracleConnection connection = null;
            int rw = 0;
            int i = 0;
            OracleDataAccess.GetConnection(ref connection);
            try
            {
                CheckDbLink(Db);
                // Only the PRILARO prefix check applies here; the four cash-margin link names fall
                // through to the single-table query.
                if (Db.Length >= 7 && Db.ToUpper().Substring(0, 7) == "PRILARO")
                {
                    // The three voucher tables are joined by UNION ALL with no final GROUP BY. A
                    // client with balances in two tables therefore produces two rows and two
                    // elements in the procedure call.
                    Statment = "select CLIENTCODE PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0)) DEPOSIT from voufile@" + Db + " where vouno like 'Un%' and nvl(status,'dd') not like 'Cance%' GROUP BY CLIENTCODE having SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                               "UNION ALL " +
                               "select CLIENTCODE PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0)) DEPOSIT from FXvoufile@" + Db + " where vouno like 'Un%' and nvl(status,'dd') not like 'Cance%' GROUP BY CLIENTCODE having SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                               "UNION ALL " +
                               "select CLIENTCODE PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0)) DEPOSIT from covoufile@" + Db + " where vouno like 'Un%' and nvl(status,'dd') not like 'Cance%' GROUP BY CLIENTCODE having SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";

                }
                else
                {
                    Statment = "select CLIENTCODE PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0)) DEPOSIT from voufile@" + Db + " where vouno like 'Un%' and nvl(status,'dd') not like 'Cance%' GROUP BY CLIENTCODE having SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";
                }


                // The count wraps the whole union in a subquery, so it covers the rows from every
                // voucher table.
                OracleCommand Cmd = new OracleCommand("select count(*)as noofrecord from(" + Statment + ")", connection);
                var thisds = new DataSet();
                new OracleDataAdapter(Cmd).Fill(thisds);
                foreach (DataRow thisDataRow in thisds.Tables[0].Rows)
                {
                    rw = int.Parse(thisDataRow["noofrecord"].ToString());
                }
                var pdepCode = new string[rw];
                var pdepAmt = new string[rw];


                OracleCommand Cmd1 = new OracleCommand(Statment, connection);
                thisds = new DataSet();
                new OracleDataAdapter(Cmd1).Fill(thisds);
                foreach (DataRow thisDataRow in thisds.Tables[0].Rows)
                {
                    pdepCode[i] = thisDataRow["PAR_CODE"].ToString();
                    pdepAmt[i] = thisDataRow["DEPOSIT"].ToString();

                    i++;
                    // Batching matches the other deposit methods: one call every 50,000 rows, then
                    // the remainder below.
                    if (i % 50000 == 0)
                    {
                        using (OracleCommand command = connection.CreateCommand())
                        {
                            command.CommandType = CommandType.Text;
                            command.BindByName = true;
                            command.Parameters.Add("pdepCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepCode;

                            command.Parameters.Add("pdepAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepAmt;

                            command.ArrayBindCount = i;
                            command.CommandText = " begin RMSC_segmentwisedeposit('UNREAL',:pdepCODE,:pdepAmt,0); end;";
                            try
                            {
                                if (i > 0)
                                {
                                    OracleDataAccess.GetConnection(ref connection);
                                    command.Connection = connection;

                                    command.ExecuteNonQuery();
                                }
                            }
                            catch (OracleException ex)
                            {
                                LogWriter.WriteLog(this, ex);

                            }
                        }
                        i = 0;
                    }
                }

                // Remaining rows are sent here. When no voucher qualifies, i stays 0 and nothing
                // is executed.
                using (OracleCommand command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.BindByName = true;
                    command.Parameters.Add("pdepCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepCode;

                    command.Parameters.Add("pdepAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = pdepAmt;

                    command.ArrayBindCount = i;
                    command.CommandText = " begin RMSC_segmentwisedeposit('UNREAL',:pdepCODE,:pdepAmt,0); end;";
                    try
                    {
                        if (i > 0)
                        {
                            OracleDataAccess.GetConnection(ref connection);
                            command.Connection = connection;

                            command.ExecuteNonQuery();
                        }
                    }
                    catch (OracleException ex)
                    {
                        LogWriter.WriteLog(this, ex);

                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }

        }
        /// <summary>
        /// Loads relationship-manager code, name, email and mobile from rmmaster over the link into
        /// RMSC_RMSRMUPDATE, after optionally emptying rmsc_rmmaster. Unlike the deposit methods,
        /// it sends all rows in one array-bound call with no 50,000-row batching.
        /// </summary>
        private void UpdateRM(string Db)
        {

            OracleConnection connection = null;
            OracleCommand Cmd = null;
            int rw = 0;
            int i = 0;

            OracleDataAccess.GetConnection(ref connection);
            try
            {
                // When Delete is set, rmsc_rmmaster is truncated and the flag is cleared, so the
                // table is emptied once and later calls with other links add to it. This runs
                // before CheckDbLink, so truncation happens even if the name is then rejected.
                if (Delete)
                {
                    Cmd = new OracleCommand("truncate table rmsc_rmmaster", connection);
                    Cmd.ExecuteNonQuery();
                    Delete = false;
                }
                CheckDbLink(Db);
                // SHILPI and SHILPRO are compared after ToUpper, so any letter case matches. These
                // links add the CO and FX master tables through UNION ALL, which keeps duplicate
                // codes.
                if (Db.ToUpper() == "SHILPI" || Db.ToUpper() == "SHILPRO")
                {
                    Cmd = new OracleCommand("SELECT count(*)  noofrecord FROM(select  rmcode,nvl(rmdesc,RMCODE),nvl(emailno,'NOEMAIL'),nvl(mobileno,'NOMOBILE') " +
                           "from rmmaster@" + Db + " " +
                           "UNION ALL " +
                           "select  rmcode,nvl(rmdesc,RMCODE),nvl(emailno,'NOEMAIL'),nvl(mobileno,'NOMOBILE') from COrmmaster@" + Db + " " +
                           "UNION ALL " +
                           "select  rmcode,nvl(rmdesc,RMCODE),nvl(emailno,'NOEMAIL'),nvl(mobileno,'NOMOBILE') from FXrmmaster@" + Db + ")", connection);

                }
                else
                {
                    // For other links the count covers rmmaster alone, matching the single-table
                    // select below.
                    Cmd = new OracleCommand("select count(*)as noofrecord from" +
                                            "(select  rmcode,nvl(rmdesc,RMCODE),nvl(emailno,'NOEMAIL'),nvl(mobileno,'NOMOBILE') " +
                                            "from rmmaster@" + Db + ")", connection);
                }
                var thisds = new DataSet();
                new OracleDataAdapter(Cmd).Fill(thisds);
                foreach (DataRow thisDataRow in thisds.Tables[0].Rows)
                {
                    rw = int.Parse(thisDataRow["noofrecord"].ToString());
                }
                var pRMCODE = new string[rw];
                var pRMNAME = new string[rw];
                var pMOBILE = new string[rw];
                var pEMAIL = new string[rw];

                if (Db.ToUpper() == "SHILPI" || Db.ToUpper() == "SHILPRO")
                {
                    // In a UNION ALL the column names come from the first branch, so the aliases
                    // RMNAME, EMAIL and MOBILE name the columns for all three tables. A missing
                    // name falls back to the code, and missing contacts become 'NOEMAIL' and
                    // 'NOMOBILE'.
                    Cmd = new OracleCommand("select  rmcode,nvl(rmdesc,RMCODE) RMNAME,nvl(emailno,'NOEMAIL') EMAIL,nvl(mobileno,'NOMOBILE')MOBILE " +
                           "from rmmaster@" + Db + " " +
                           "UNION ALL " +
                           "select  rmcode,nvl(rmdesc,RMCODE),nvl(emailno,'NOEMAIL'),nvl(mobileno,'NOMOBILE') from COrmmaster@" + Db + " " +
                           "UNION ALL " +
                           "select  rmcode,nvl(rmdesc,RMCODE),nvl(emailno,'NOEMAIL'),nvl(mobileno,'NOMOBILE') from FXrmmaster@" + Db, connection);

                }
                else
                {
                    Cmd = new OracleCommand("select  rmcode,nvl(rmdesc,RMCODE) RMNAME,nvl(emailno,'NOEMAIL') EMAIL,nvl(mobileno,'NOMOBILE')MOBILE " +
                                            "from rmmaster@" + Db, connection);

                }


                thisds = new DataSet();
                new OracleDataAdapter(Cmd).Fill(thisds);
                foreach (DataRow thisDataRow in thisds.Tables[0].Rows)
                {
                    pRMCODE[i] = thisDataRow["RMCODE"].ToString();
                    pRMNAME[i] = thisDataRow["RMNAME"].ToString();
                    pMOBILE[i] = thisDataRow["MOBILE"].ToString();
                    pEMAIL[i] = thisDataRow["EMAIL"].ToString();
                    i++;
                }

                using (OracleCommand command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    // Binding by name lets the Add order, with mobile before email, differ from
                    // the call text, which passes email third and mobile fourth.
                    command.BindByName = true;
                    command.Parameters.Add("prmCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = pRMCODE;
                    command.Parameters.Add("prmNAME", OracleDbType.Varchar2, ParameterDirection.Input).Value = pRMNAME;
                    command.Parameters.Add("prmMOBILE", OracleDbType.Varchar2, ParameterDirection.Input).Value = pMOBILE;
                    command.Parameters.Add("prmEMAIL", OracleDbType.Varchar2, ParameterDirection.Input).Value = pEMAIL;

                    // All i rows go in one execution. When the source has no rows, i is 0 and the
                    // call is skipped.
                    command.ArrayBindCount = i;
                    command.CommandText = " begin RMSC_RMSRMUPDATE(:prmCODE,:prmNAME,:prmEMAIL,:prmMOBILE); end;";
                    try
                    {
                        if (i > 0)
                        {
                            OracleDataAccess.GetConnection(ref connection);
                            command.Connection = connection;
                            command.ExecuteNonQuery();
                        }
                    }
                    catch (OracleException ex)
                    {
                        LogWriter.WriteLog(this, ex);

                    }
                }




            }
            catch (Exception ex)
            {
                // Truncation, link-name and query failures are logged here and end the method.
                LogWriter.WriteLog(this, ex);
            }
        }
        #endregion
    }
}
