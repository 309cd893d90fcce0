/*
 * Copies branch master and branch-file rows from a remote Oracle database, named by a database
 * link, into local tables. Both methods share the class's Delete flag: whichever runs first while
 * it is set clears its own target and resets it, so a later call in the same run does not clear
 * again. After checking the link name, each method counts the remote rows, sizes string arrays to
 * that count and fills them from a select. It then sends every row in one array-bound call to a
 * stored procedure, except for NSEPRO, which is copied by a single INSERT ... SELECT. Failures are
 * logged, not rethrown.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Logs;

namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        /// <summary>
        /// Loads branch master rows from the link Db into the procedure BRANCHUPDATE. Names
        /// starting with SHIL (longer than four characters) read BRANCHMST, COBRANCHMST and
        /// FXBRANCHMST; any other name reads BRANCHMST alone.
        /// </summary>
        private void UpdateBranch(string Db)
        {
            OracleConnection oOracleConnection = null;
            OracleCommand oOracleCommand = null;
            int N = 0;
            int i = 0;
            OracleDataAccess.GetConnection(ref oOracleConnection);
            try
            {
                if (Delete)
                {
                    // Truncate removes every row of rmsc_RMSBRANCHMST. Resetting Delete right
                    // after means only the first call that sees the flag set clears the table.
                    oOracleCommand = new OracleCommand("truncate table rmsc_RMSBRANCHMST", oOracleConnection);
                    oOracleCommand.ExecuteNonQuery();
                    Delete = false;
                }
                // Db is spliced straight into the SQL text after '@', so it must consist only of
                // these characters. Otherwise the method logs and returns before any remote query
                // runs.
                if (!Regex.IsMatch(Db, @"^[A-Za-z0-9_$#.@]+$"))
                {
                    LogWriter.WriteLog("Invalid database link name");
                    return;
                }
                // Length > 4 is checked before Substring, so a name of exactly "SHIL" takes the
                // single-table path. For example, "shilprod" upper-cases to SHILPROD and takes the
                // three-table path.
                if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                {
                    oOracleCommand = new OracleCommand("SELECT SUM(noofrecord) noofrecord FROM(select count(*)as noofrecord from   COBRANCHMST@" + Db + " UNION ALL select count(*)as noofrecord from   FXBRANCHMST@" + Db + " UNION ALL select count(*)as noofrecord from   BRANCHMST@" + Db + ")", oOracleConnection);
                }
                else { oOracleCommand = new OracleCommand("select count(*)as noofrecord from   BRANCHMST@" + Db, oOracleConnection); }
                DataSet Bra = new DataSet();
                OracleDataAdapter BranCount = new OracleDataAdapter(oOracleCommand);
                BranCount.Fill(Bra);
                // The count query returns one row, so N ends up as that row's value and becomes
                // the length of every array below.
                foreach (DataRow Braa in Bra.Tables[0].Rows)
                {
                    N = int.Parse(Braa["noofrecord"].ToString());
                }
                // If the select returns more rows than were counted, writing index N throws. The
                // outer catch then logs it, and nothing is sent. If it returns fewer rows, the
                // unused tail stays null and is not sent, because ArrayBindCount is set to i.
                string[] Code = new string[N];
                string[] Name = new string[N];
                string[] add1 = new string[N];
                string[] add2 = new string[N];
                string[] add3 = new string[N];
                string[] add4 = new string[N];
                string[] PHNOS = new string[N];
                string[] email = new string[N];
                string[] stamp = new string[N];
                if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                {
                    oOracleCommand = new OracleCommand("SELECT CODE,NAME,ADD1,ADD2,ADD3,ADD4,PHNOS,STAMP,EMAIL FROM  BRANCHMST@" + Db + " union all SELECT CODE,NAME,ADD1,ADD2,ADD3,ADD4,PHNOS,STAMP,EMAIL FROM  coBRANCHMST@" + Db + " union all SELECT CODE,NAME,ADD1,ADD2,ADD3,ADD4,PHNOS,STAMP,EMAIL FROM  fxBRANCHMST@" + Db, oOracleConnection);

                }
                else
                {
                    oOracleCommand = new OracleCommand("SELECT CODE,NAME,ADD1,ADD2,ADD3,ADD4,PHNOS,STAMP,EMAIL FROM  BRANCHMST@" + Db, oOracleConnection);
                }
                Bra = new DataSet();
                OracleDataAdapter oOraDApt1 = new OracleDataAdapter(oOracleCommand);
                oOraDApt1.Fill(Bra);
                // i counts the rows actually read and is the number of array elements bound below.
                // The column order here must match the parameter order of the call.
                foreach (DataRow dr1 in Bra.Tables[0].Rows)
                {

                    Code[i] = dr1["CODE"].ToString();
                    Name[i] = dr1["NAME"].ToString();
                    add1[i] = dr1["ADD1"].ToString();
                    add2[i] = dr1["ADD2"].ToString();
                    add3[i] = dr1["ADD3"].ToString();
                    add4[i] = dr1["ADD4"].ToString();
                    PHNOS[i] = dr1["PHNOS"].ToString();
                    email[i] = dr1["EMAIL"].ToString();
                    i++;
                }



                using (OracleCommand oOracleCommand1 = oOracleConnection.CreateCommand())
                {
                    oOracleCommand1.CommandType = CommandType.Text;
                    // With BindByName, the parameters are matched to :pCODE and the others by name
                    // rather than by the order they are added.
                    oOracleCommand1.BindByName = true;
                    oOracleCommand1.Parameters.Add("pCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = Code;
                    oOracleCommand1.Parameters.Add("pNAME", OracleDbType.Varchar2, ParameterDirection.Input).Value = Name;
                    oOracleCommand1.Parameters.Add("pADD1", OracleDbType.Varchar2, ParameterDirection.Input).Value = add1;
                    oOracleCommand1.Parameters.Add("pADD2", OracleDbType.Varchar2, ParameterDirection.Input).Value = add2;
                    oOracleCommand1.Parameters.Add("pADD3", OracleDbType.Varchar2, ParameterDirection.Input).Value = add3;
                    oOracleCommand1.Parameters.Add("pADD4", OracleDbType.Varchar2, ParameterDirection.Input).Value = add4;
                    oOracleCommand1.Parameters.Add("pPHNOS", OracleDbType.Varchar2, ParameterDirection.Input).Value = PHNOS;
                    oOracleCommand1.Parameters.Add("pEMAIL", OracleDbType.Varchar2, ParameterDirection.Input).Value = email;


                    // Array binding runs the PL/SQL block once per element index, from 0 to i-1,
                    // in a single round trip. For example, if i is 3, BRANCHUPDATE is called three
                    // times with Code[0..2], Name[0..2] and so on.
                    oOracleCommand1.ArrayBindCount = i;
                    oOracleCommand1.CommandText = " begin BRANCHUPDATE(:pCODE,:pNAME,:pADD1,:pADD2,:pADD3,:pADD4,:pPHNOS,:pEMAIL); end;";

                    try
                    {
                        // When the remote tables are empty, i is 0 and the call is skipped
                        // entirely.
                        if (i > 0)
                        {
                            // The connection is fetched again through the same helper and attached
                            // to the command before executing. The command was created from the
                            // earlier connection object.
                            OracleDataAccess.GetConnection(ref oOracleConnection);
                            oOracleCommand1.Connection = oOracleConnection;
                            oOracleCommand1.ExecuteNonQuery();

                        }

                    }
                    catch (Oracle.ManagedDataAccess.Client.OracleException e)
                    {
                        LogWriter.WriteLog(this, e);

                    }
                }

            }
            catch (Exception err)
            {
                LogWriter.WriteLog(this, err);

            }
        }

        /// <summary>
        /// Loads branch-file rows from the link Db into RMSC_BRANCHFILE. NSEPRO is copied by a
        /// server-side INSERT. COMDATA, FXDATA, COMPRO and FXPRO read only CObranchfile.
        /// SHIL-prefixed names union four tables. All other names union branchfile and
        /// FObranchfile. Every path except NSEPRO goes through the procedure BRANCHFILEUPDATE.
        /// </summary>
        private void UpdateBranchfile(string Db)
        {
            OracleConnection oOracleConnection = null;
            OracleCommand oOracleCommand = null;
            int N = 0;
            int i = 0;

            OracleDataAccess.GetConnection(ref oOracleConnection);

            try
            {
                if (Delete)
                {
                    // Only rows whose RECORDTYPE is not X or A are removed. A null RECORDTYPE
                    // counts as A through NVL, so such rows are kept.
                    oOracleCommand = new OracleCommand("DELETE FROM RMSC_BRANCHFILE WHERE NVL(RECORDTYPE,'A') NOT IN('X','A')", oOracleConnection);
                    oOracleCommand.ExecuteNonQuery();
                    Delete = false;
                }
                if (!Regex.IsMatch(Db, @"^[A-Za-z0-9_$#.@]+$"))
                {
                    LogWriter.WriteLog("Invalid database link name");
                    return;
                }
                if (Db.ToUpper() == "NSEPRO")
                {
                    // RECORDTYPE becomes 'F' when any of CTCLID, PREFIX or FIXEDPREFIX is
                    // non-blank after trimming, and NULL otherwise. For example, CTCLID null,
                    // PREFIX ' ' and FIXEDPREFIX 'X1' give 'F', because Oracle's TRIM of a blank
                    // string yields NULL and NVL falls through to 'X1'. STATION letters N, B and M
                    // map to NSEEQ, BSEEQ and MCXEQ, and any other letter maps to NULL. FO
                    // exchanges MFO, NFO and BFO map to MCXFO, NSEFO and BSEFO.
                    oOracleCommand = new OracleCommand("INSERT INTO  RMSC_BRANCHFILE select USERID,bRANCHCODE CLIENTID,DECODE(NVL(NVL(TRIM(CTCLID), NVL(TRIM(PREFIX), TRIM(FIXEDPREFIX))),'#'),'#',NULL,'F')  RECORDTYPE,DECODE(STATION,'N','NSEEQ','B', 'BSEEQ','M','MCXEQ') STATION, PROCLIENT,NVL(PREFIX,FIXEDPREFIX)FIXEDPREFIX,CTCLID from branchfile@" + Db + "   UNION ALL  SELECT bRANCHCODE USERID, CLIENTID,DECODE(NVL(NVL(TRIM(CTCLID), NVL(TRIM(PREFIX), TRIM(FIXEDPREFIX))),'#'),'#',NULL,'F')  RECORDTYPE,DECODE(EXCHANGE,'MFO','MCXFO','NFO','NSEFO','BFO','BSEFO'),PROCLIENT,NVL(PREFIX,FIXEDPREFIX)FIXEDPREFIX,CTCLID FROM FObranchfile@" + Db + "", oOracleConnection);
                    oOracleCommand.ExecuteNonQuery();
                    // N is still 0 on this path, so the log line reads, for example, "0NSEPRO".
                    LogWriter.WriteLog(N+Db.ToUpper());

                }

                else
                {
                    // These four link names read only CObranchfile, so the count here must cover
                    // the same single table as the select below.
                    if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "COMPRO" || Db.ToUpper() == "FXPRO")
                    {
                        oOracleCommand = new OracleCommand("SELECT count(*) as noofrecord FROM CObranchfile@" + Db + "", oOracleConnection);
                    }
                    else if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                    {
                        oOracleCommand = new OracleCommand("SELECT SUM(noofrecord)noofrecord FROM (SELECT count(*) as noofrecord FROM CObranchfile@" + Db + " UNION ALL SELECT count(*) as noofrecord FROM FXbranchfile@" + Db + " UNION ALL select count(*) as noofrecord from branchfile@" + Db + " UNION ALL SELECT count(*) as noofrecord FROM FObranchfile@" + Db + ")", oOracleConnection);
                    }
                    else
                    {
                        // The count wraps the same union that the else branch selects below, so
                        // that N matches the row count of that select.
                        oOracleCommand = new OracleCommand("select count(*) as noofrecord from(select USERID,bRANCHCODE CLIENTID,RECORDTYPE,DECODE(STATION,'N','NSEEQ','B', 'BSEEQ','M','MCXEQ') STATION, PROCLIENT,FIXEDPREFIX,CTCLID from branchfile@" + Db + " UNION ALL SELECT bRANCHCODE USERID, CLIENTID,RECORDTYPE,DECODE(STATION,'N','NSEFO','B', 'BSEFO','M','MCXFO') STATION,PROCLIENT,FIXEDPREFIX,CTCLID FROM FObranchfile@" + Db + ")", oOracleConnection);
                    }
                    DataSet Bra = new DataSet();
                    OracleDataAdapter BranCount = new OracleDataAdapter(oOracleCommand);
                    BranCount.Fill(Bra);
                    foreach (DataRow Braa in Bra.Tables[0].Rows)
                    {
                        N = int.Parse(Braa["noofrecord"].ToString());
                    }
                    string[] branchcode = new string[N];
                    string[] clientid = new string[N];
                    string[] recordtype = new string[N];
                    string[] station = new string[N];
                    string[] proclient = new string[N];
                    string[] fixedprefix = new string[N];
                    string[] ctclid = new string[N];
                    if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "COMPRO" || Db.ToUpper() == "FXPRO")
                    {
                        // Exchange codes NSE, MCXSE and BSE become NSECD, MCXCD and BSECD, and any
                        // other code passes through unchanged as the DECODE default. A null
                        // RECORDTYPE is stored as 'B'.
                        oOracleCommand = new OracleCommand("SELECT bRANCHCODE USERID, CLIENTID,NVL(RECORDTYPE,'B')RECORDTYPE,DECODE(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) STATION,PROCLIENT,FIXEDPREFIX,CTCLID FROM CObranchfile@" + Db + "", oOracleConnection);
                    }
                    else if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                    {
                        // The CObranchfile part maps BSE like FXbranchfile does. So a BSE row from
                        // CO is stored as BSECD.
                        oOracleCommand = new OracleCommand("SELECT bRANCHCODE USERID, CLIENTID,NVL(RECORDTYPE,'B')RECORDTYPE,DECODE(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) STATION,PROCLIENT,FIXEDPREFIX,CTCLID FROM CObranchfile@" + Db + " UNION ALL SELECT bRANCHCODE USERID, CLIENTID,NVL(RECORDTYPE,'B')RECORDTYPE,DECODE(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) STATION,PROCLIENT,FIXEDPREFIX,CTCLID FROM FXbranchfile@" + Db + " UNION ALL select USERID,bRANCHCODE CLIENTID,NVL(RECORDTYPE,'B')RECORDTYPE,DECODE(STATION,'N','NSEEQ','B', 'BSEEQ','M','MCXEQ') STATION, PROCLIENT,FIXEDPREFIX,CTCLID from branchfile@" + Db + "  UNION ALL SELECT bRANCHCODE USERID, CLIENTID,NVL(RECORDTYPE,'B')RECORDTYPE,DECODE(STATION,'N','NSEFO','B', 'BSEFO','M','MCXFO') STATION,PROCLIENT,FIXEDPREFIX,CTCLID FROM FObranchfile@" + Db + "", oOracleConnection);
                    }
                    else
                    {
                        // In branchfile, USERID is kept and BRANCHCODE becomes CLIENTID, while in
                        // FObranchfile BRANCHCODE becomes USERID. Stations with no DECODE match
                        // become NULL because no default is given.
                        oOracleCommand = new OracleCommand("select USERID,bRANCHCODE CLIENTID,NVL(RECORDTYPE,'B')RECORDTYPE,DECODE(STATION,'N','NSEEQ','B', 'BSEEQ','M','MCXEQ') STATION, PROCLIENT,FIXEDPREFIX,CTCLID from branchfile@" + Db + "  UNION ALL SELECT bRANCHCODE USERID, CLIENTID,NVL(RECORDTYPE,'B')RECORDTYPE,DECODE(STATION,'N','NSEFO','B', 'BSEFO','M','MCXFO') STATION,PROCLIENT,FIXEDPREFIX,CTCLID FROM FObranchfile@" + Db + "", oOracleConnection);
                    }
                    Bra = new DataSet();
                    OracleDataAdapter oOraDApt1 = new OracleDataAdapter(oOracleCommand);
                    oOraDApt1.Fill(Bra);
                    foreach (DataRow dr1 in Bra.Tables[0].Rows)
                    {

                        // The array named branchcode holds the USERID column and is bound as
                        // pUSERID.
                        branchcode[i] = dr1["USERID"].ToString();
                        clientid[i] = dr1["CLIENTID"].ToString();
                        recordtype[i] = dr1["RECORDTYPE"].ToString();
                        station[i] = dr1["STATION"].ToString();
                        proclient[i] = dr1["PROCLIENT"].ToString();
                        fixedprefix[i] = dr1["FIXEDPREFIX"].ToString();
                        ctclid[i] = dr1["CTCLID"].ToString();
                        i++;
                    }

                    // This logs the counted N, not the number of rows read into i.
                    LogWriter.WriteLog("OUT1" + N + Db.ToUpper());
                    using (OracleCommand oOracleCommand1 = oOracleConnection.CreateCommand())
                    {
                        oOracleCommand1.CommandType = CommandType.Text;
                        oOracleCommand1.BindByName = true;
                        oOracleCommand1.Parameters.Add("pUSERID", OracleDbType.Varchar2, ParameterDirection.Input).Value = branchcode;
                        oOracleCommand1.Parameters.Add("pCLIENTID", OracleDbType.Varchar2, ParameterDirection.Input).Value = clientid;
                        oOracleCommand1.Parameters.Add("pRECORDTYPE", OracleDbType.Varchar2, ParameterDirection.Input).Value = recordtype;
                        oOracleCommand1.Parameters.Add("pSTATION", OracleDbType.Varchar2, ParameterDirection.Input).Value = station;
                        oOracleCommand1.Parameters.Add("pPROCLIENT", OracleDbType.Varchar2, ParameterDirection.Input).Value = proclient;
                        oOracleCommand1.Parameters.Add("pFIXEDPREFIX", OracleDbType.Varchar2, ParameterDirection.Input).Value = fixedprefix;
                        oOracleCommand1.Parameters.Add("pCTCLID", OracleDbType.Varchar2, ParameterDirection.Input).Value = ctclid;
                        // Only the first i elements of each array are sent, one BRANCHFILEUPDATE
                        // call per element. The call is skipped when i is 0.
                        oOracleCommand1.ArrayBindCount = i;
                        oOracleCommand1.CommandText = "begin BRANCHFILEUPDATE(:pUSERID,:pCLIENTID,:pRECORDTYPE,:pSTATION,:pPROCLIENT,:pFIXEDPREFIX,:pCTCLID); end;";
                        try
                        {
                            if (i > 0)
                            {
                                // As in UpdateBranch, the connection is fetched again and attached
                                // to the command before the bulk call.
                                OracleDataAccess.GetConnection(ref oOracleConnection);
                                oOracleCommand1.Connection = oOracleConnection;
                                oOracleCommand1.ExecuteNonQuery();

                            }

                        }
                        catch (OracleException e)
                        {
                            // Oracle errors from the bulk call are logged here. Any other
                            // exception in the method, such as a parse failure on the count, is
                            // logged by the outer catch.
                            LogWriter.WriteLog(this, e);

                        }
                    }

                }
            }
            catch (Exception err)
            {
                LogWriter.WriteLog(this, err);

            }
        }
    }
}
