/*
 * Refreshes the local party master table rmsc_rmspartymst from a remote Oracle database link named
 * by Db. It first counts the matching party rows on the link, sizes parallel string buffers from
 * that count, then reads the rows into them and pushes them through the RMSPARTYMSTUPDATE
 * procedure in array-bound batches of up to 50000. Which remote tables are read, and the record
 * type tagged on each row, depend on the link name and on GetUpdate checks for the CAP, CUR and
 * COM segments. The instance flag Delete is consumed here, and Getexposuretime is called once the
 * fetch and the final flush finish. Oracle errors inside a flush are logged and the run goes on;
 * any other exception is logged and ends the method.
 */
using System;
using System.Data;

namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        /// <summary>
        /// Db is a database link name that is appended after '@' in every query, so it selects both
        /// the remote source and which query shapes are used.
        /// </summary>
        private void UpdatePartymst(string Db)
        {
            // Shared by the truncate, the count, the fetch and both flush blocks; it is passed by
            // ref so that GetConnection can set it.
            Oracle.ManagedDataAccess.Client.OracleConnection conn = null;
            Oracle.ManagedDataAccess.Client.OracleCommand cmd = null;
            // Row total from the count query, which sizes every buffer below; it stays 0 if no
            // count row comes back, giving zero-length arrays.
            int count = 0;
            // Next free slot in the buffers and, at flush time, the number of rows to bind; it
            // restarts at 0 after each 50000-row batch.
            int I = 0;
            DataAccess.OracleDataAccess.GetConnection(ref conn);

            // Record type literal for the COMDATA/FXDATA/COMPRO/FXPRO fetch, chosen from the first
            // two letters of the link name.
            string commaxdt = string.Empty;


            // NVL treats a null ACSTATUS as 'Enable', so only rows whose status starts with Enable
            // pass. disabledclient opens its own WHERE because it is the only condition inside the
            // PARTYMST_FIXES subqueries, while disabled starts with "and" because it is appended
            // to an existing WHERE.
            string disabledclient = "WHERE NVL(ACSTATUS,'Enable') LIKE 'Enable%'";
            string disabled = "and NVL(ACSTATUS,'Enable') LIKE 'Enable%'";

            string shilquery = string.Empty;
            // Setting DISABALEDCLIENT to Y blanks both filters so that disabled parties are
            // included too; the NSEPRO queries hard-code the status filter and ignore this
            // setting.
            if (System.Configuration.ConfigurationManager.AppSettings["DISABALEDCLIENT"] == "Y")
            {
                disabledclient = string.Empty;
                disabled = string.Empty;
            }

            try
            {
                // Delete is an instance flag: the first call that sees it set empties
                // rmsc_rmspartymst and clears the flag, so later calls on this instance add to the
                // table instead of truncating it again.
                if (Delete)
                {
                    cmd = new Oracle.ManagedDataAccess.Client.OracleCommand("truncate table rmsc_rmspartymst", conn);
                    cmd.ExecuteNonQuery();
                    Delete = false;
                }

                // Db is concatenated into SQL, so it is limited to letters, digits and the
                // characters _ $ # . and must not be empty. A null name becomes empty and fails
                // the pattern; the ArgumentException is then caught and logged by the outer
                // handler, and nothing is fetched.
                if (!System.Text.RegularExpressions.Regex.IsMatch(Db ?? string.Empty, @"^[A-Za-z0-9_$#.]+$"))
                {
                    throw new ArgumentException("Invalid database link name.", "Db");
                }

                // The count query follows the same link-name branches as the fetch further down,
                // and its result sizes the buffers.
                if (Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "COMPRO" || Db.ToUpper() == "FXPRO")
                {
                    // CODE(+)=BRANCHIND is an Oracle outer join, so parties whose BRANCHIND has no
                    // BRANCHMST row are still counted. The join to C counts only parties that have
                    // a row in PARTYMST_FIXES, with the enabled filter applied there unless it was
                    // blanked.
                    cmd = new Oracle.ManagedDataAccess.Client.OracleCommand("select count(*)as noofrecord from partymst@" + Db + ", (SELECT CODE ,REGIONCODE FROM BRANCHMST@" + Db + ") " +
                        "B,(SELECT  DISTINCT PARTY_CD,NVL(SHORTCODE,PARTY_CD)  SHORTCODE FROM  PARTYMST_FIXES@" + Db + " " + disabledclient + ") C  WHERE CODE(+)=BRANCHIND " +
                        "AND PARTY_CD=PAR_CODE and groupcode='Sundry Debtors/Creditors' and maincode is null", conn);

                }
                else if (Db.ToUpper() == "NSEPRO")
                {

                    // NSEPRO counts partymst alone, with no PARTYMST_FIXES join and no maincode
                    // condition, and always applies the enabled-status filter.
                    cmd = new Oracle.ManagedDataAccess.Client.OracleCommand("select count(*)as noofrecord from partymst@" + Db + ", " +
                        "(SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM BRANCHMST@" + Db + ") B WHERE CODE(+)=BRANCHIND and groupcode='Sundry Debtors/Creditors' and nvl(acstatus,'Enable') like 'Enable%'", conn);
                }
                else if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                {
                    // Link names longer than four characters that start with SHIL read
                    // co-prefixed, fx-prefixed and unprefixed tables. The three counts are
                    // combined with UNION ALL and summed into one noofrecord row, whatever
                    // GetUpdate later allows. Example: 10, 20 and 30 rows give a count of 60.
                    cmd = new Oracle.ManagedDataAccess.Client.OracleCommand("select sum(noofrecord)as noofrecord from  (select count(*)as noofrecord from copartymst@" + Db + ", " +
                    "(SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM coBRANCHMST@" + Db + ") B,(SELECT  DISTINCT PARTY_CD,NVL(SHORTCODE,PARTY_CD)  SHORTCODE FROM  coPARTYMST_FIXES@" + Db + " " + disabledclient + ") C  WHERE CODE(+)=BRANCHIND " +
                    "AND PARTY_CD=PAR_CODE and groupcode='Sundry Debtors/Creditors' and maincode is null " +
                    "UNION ALL  select count(*)as noofrecord from fxpartymst@" + Db + ", " +
                    "(SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM fxBRANCHMST@" + Db + ") B,(SELECT  DISTINCT PARTY_CD,NVL(SHORTCODE,PARTY_CD)  SHORTCODE FROM  fxPARTYMST_FIXES@" + Db + " " + disabledclient + ") C  WHERE CODE(+)=BRANCHIND " +
                    "AND PARTY_CD=PAR_CODE and groupcode='Sundry Debtors/Creditors' and maincode is null " +
                    "union all  select count(*)as noofrecord from partymst@" + Db + ", " +
                    "(SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM BRANCHMST@" + Db + ") B WHERE CODE(+)=BRANCHIND and groupcode='Sundry Debtors/Creditors' " + disabled + " and maincode is null ) ", conn);
                }
                else
                {
                    // Any other link counts only partymst outer-joined to BRANCHMST, with the
                    // status filter appended when it is active.
                    cmd = new Oracle.ManagedDataAccess.Client.OracleCommand("select count(*)as noofrecord from partymst@" + Db + ", (SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM BRANCHMST@" + Db + ") B WHERE CODE(+)=BRANCHIND and groupcode='Sundry Debtors/Creditors' " +
                        disabled + " and maincode is null", conn);
                }

                // The count query yields a single row; the loop keeps its noofrecord as count.
                DataSet ds = new DataSet();
                new Oracle.ManagedDataAccess.Client.OracleDataAdapter(cmd).Fill(ds);

                foreach (DataRow drow in ds.Tables[0].Rows)
                {
                    count = int.Parse(drow["noofrecord"].ToString());
                }

                // Parallel buffers: slot k of every array holds the same party, and each array is
                // later bound whole as one parameter of the batch call.
                string[] PARCODE = new string[count];
                string[] PARNAME = new string[count];
                string[] SHORTNM = new string[count];
                string[] ADD1 = new string[count];
                string[] ADD2 = new string[count];
                string[] ADD3 = new string[count];
                string[] ADD4 = new string[count];
                string[] PINCODE = new string[count];
                string[] PHNOS = new string[count];
                string[] MOBILENO = new string[count];
                string[] EMAILNO = new string[count];
                string[] BRANCHIND = new string[count];
                string[] SUBBRANCHIND = new string[count];
                string[] GROUPCLIENT = new string[count];
                string[] MOBILENOS = new string[count];
                string[] CATG = new string[count];
                string[] REGIONID = new string[count];
                string[] RMTLCODE = new string[count];
                string[] REMARKS = new string[count];
                string[] SMSSEND = new string[count];
                string[] RECTYPE = new string[count];
                // Cleared so that, when no fetch branch builds a command, the null check below
                // skips the fetch and nothing is written.
                cmd = null;


                // For these four links the fetch runs only when GetUpdate allows the COM segment;
                // otherwise cmd stays null. Unlike the count, this fetch inner-joins BRANCHMST
                // (CODE=BRANCHIND), so parties without a matching branch row are left out.
                if ((Db.ToUpper() == "COMDATA" || Db.ToUpper() == "FXDATA" || Db.ToUpper() == "COMPRO" || Db.ToUpper() == "FXPRO") && GetUpdate(Db, "COM", updtype.PARTYMST))
                {
                    // Names starting with CO (COMDATA, COMPRO) tag their rows with record type 3,
                    // and names starting with FX (FXDATA, FXPRO) with 2, matching the tags the
                    // SHIL branch gives its co and fx tables.
                    if (Db.Length > 2 && Db.Substring(0, 2) == "CO")
                    {
                        commaxdt = "3";
                    }
                    else if (Db.Length > 2 && Db.Substring(0, 2) == "FX")
                    {
                        commaxdt = "2";

                    }
                    // commaxdt is spliced in unquoted, so rectype comes back as a number; ToString
                    // later turns it into the text 3 or 2, the same as the quoted literals used
                    // elsewhere.
                    cmd = new Oracle.ManagedDataAccess.Client.OracleCommand("select " + commaxdt + " rectype,PAR_CODE,PAR_NAME,nvl(SHORTCODE,PAR_CODE)SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE, " +
                    "PHNOS,MOBILENO,EMAILNO,BRANCHIND,BRANCHIND_SUB SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,B.REGIONCODE REGIONID,RMTLCODE,REMARKS,NVL(SMSSEND,'N') SMSSEND from partymst@" + Db + ", (SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM BRANCHMST@" + Db + ") " +
                    "B,(SELECT  DISTINCT PARTY_CD,NVL(SHORTCODE,PARTY_CD)  SHORTCODE FROM  PARTYMST_FIXES@" + Db + " " + disabledclient + ") C  WHERE CODE=BRANCHIND AND PARTY_CD=PAR_CODE and groupcode='Sundry Debtors/Creditors' and maincode is null", conn);
                }
                else if (Db.ToUpper() == "NSEPRO")
                {
                    // NSEPRO rows are tagged 1 without any GetUpdate check. Oracle reads '' as
                    // null, so RMTLCODE and SMSSEND reach the buffers as empty strings through
                    // ToString, and the short name falls back to PAR_CODE.
                    cmd = new Oracle.ManagedDataAccess.Client.OracleCommand("select '1' rectype,PAR_CODE,PAR_NAME,nvl(SHORTNM,PAR_CODE)SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE, " +
                        "PHNOS,MOBILENO,EMAILNO,BRANCHIND,SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,B.REGIONCODE REGIONID,'' RMTLCODE,REMARKS,'' AS SMSSEND from partymst@" + Db + ", (SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM BRANCHMST@" + Db + ") B WHERE CODE=BRANCHIND and groupcode='Sundry Debtors/Creditors' and nvl(acstatus,'Enable') like 'Enable%' and maincode is null", conn);
                }
                else if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                {
                    // The SHIL fetch is built from up to three parts, each added only when
                    // GetUpdate allows its segment: CAP reads partymst as type 1, CUR reads the FX
                    // tables as type 2, and COM reads the CO tables as type 3.
                    if (GetUpdate(Db, "CAP", updtype.PARTYMST))
                    {
                        shilquery = "select '1' rectype, PAR_CODE,PAR_NAME,nvl(SHORTNM,PAR_CODE)SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE, " +
                      "PHNOS,MOBILENO,EMAILNO,BRANCHIND,SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,B.REGIONCODE REGIONID,RMTLCODE,REMARKS, NVL(SMSSEND,'N') SMSSEND from partymst@" + Db + ", " +
                      "(SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM BRANCHMST@" + Db + ") B WHERE CODE(+)=BRANCHIND and groupcode='Sundry Debtors/Creditors' " + disabled + " and maincode is null ";
                    }

                    if (GetUpdate(Db, "CUR", updtype.PARTYMST))
                    {
                        // UNION ALL is put in front only when an earlier part exists, so the query
                        // text never starts with a set operator.
                        if (shilquery != string.Empty)
                        {
                            shilquery += " UNION ALL ";
                            // The CUR part joins FXPARTYMST_FIXES, so only FX parties with a row
                            // there are read; the short name falls back to PAR_CODE.
                            shilquery = shilquery + " select '2' rectype,PAR_CODE,PAR_NAME,nvl(SHORTCODE,PAR_CODE)SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE, " +
                                       "PHNOS,MOBILENO,EMAILNO,BRANCHIND,BRANCHIND_SUB SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,B.REGIONCODE REGIONID,RMTLCODE,REMARKS,NVL(SMSSEND,'N') SMSSEND from FXpartymst@" + Db + ", " +
                                       "(SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM FXBRANCHMST@" + Db + ") B,(SELECT  DISTINCT PARTY_CD,NVL(SHORTCODE,PARTY_CD)  SHORTCODE FROM  FXPARTYMST_FIXES@" + Db + "  " + disabledclient + ") C  WHERE CODE(+)=BRANCHIND " +
                                       "AND PARTY_CD=PAR_CODE and groupcode='Sundry Debtors/Creditors' and maincode is null";
                        }
                        else
                        {
                            shilquery = " select '2' rectype,PAR_CODE,PAR_NAME,nvl(SHORTCODE,PAR_CODE)SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE, " +
                                       "PHNOS,MOBILENO,EMAILNO,BRANCHIND,BRANCHIND_SUB SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,B.REGIONCODE REGIONID,RMTLCODE,REMARKS,NVL(SMSSEND,'N') SMSSEND from FXpartymst@" + Db + ", " +
                                       "(SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM FXBRANCHMST@" + Db + ") B,(SELECT  DISTINCT PARTY_CD,NVL(SHORTCODE,PARTY_CD)  SHORTCODE FROM  FXPARTYMST_FIXES@" + Db + "  " + disabledclient + ") C  WHERE CODE(+)=BRANCHIND " +
                                       "AND PARTY_CD=PAR_CODE and groupcode='Sundry Debtors/Creditors' and maincode is null";
                        }
                    }

                    // The COM part follows the same rules for the CO tables, and its outer join
                    // keeps parties that have no COBRANCHMST row.
                    if (GetUpdate(Db, "COM", updtype.PARTYMST))
                    {
                        if (shilquery != string.Empty)
                        {
                            shilquery += " UNION ALL ";
                            shilquery = shilquery + " select '3' rectype,PAR_CODE,PAR_NAME,nvl(SHORTCODE,PAR_CODE)SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE, " +
                                      "PHNOS,MOBILENO,EMAILNO,BRANCHIND,BRANCHIND_SUB SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,B.REGIONCODE REGIONID,RMTLCODE,REMARKS,NVL(SMSSEND,'N') SMSSEND from COpartymst@" + Db + ", " +
                                      "(SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM COBRANCHMST@" + Db + ") B,(SELECT  DISTINCT PARTY_CD,NVL(SHORTCODE,PARTY_CD)  SHORTCODE FROM  COPARTYMST_FIXES@" + Db + "  " + disabledclient + ") C  WHERE CODE(+)=BRANCHIND " +
                                      "AND PARTY_CD=PAR_CODE and groupcode='Sundry Debtors/Creditors' and maincode is null";
                        }
                        else
                        {
                            shilquery = " select '3' rectype,PAR_CODE,PAR_NAME,nvl(SHORTCODE,PAR_CODE)SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE, " +
                                       "PHNOS,MOBILENO,EMAILNO,BRANCHIND,BRANCHIND_SUB SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,B.REGIONCODE REGIONID,RMTLCODE,REMARKS,NVL(SMSSEND,'N') SMSSEND from COpartymst@" + Db + ", " +
                                       "(SELECT CODE ,nvl(REGIONCODE,'NOREGION') REGIONCODE FROM COBRANCHMST@" + Db + ") B,(SELECT  DISTINCT PARTY_CD,NVL(SHORTCODE,PARTY_CD)  SHORTCODE FROM  COPARTYMST_FIXES@" + Db + "  " + disabledclient + ") C  WHERE CODE(+)=BRANCHIND " +
                                       "AND PARTY_CD=PAR_CODE and groupcode='Sundry Debtors/Creditors' and maincode is null";
                        }
                    }
                    // Example: with only CAP and COM allowed, the text is the type 1 query
                    // followed by UNION ALL and the type 3 query.
                    cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(shilquery, conn);
                }
                else
                {
                    // Other links use only the CAP segment; if GetUpdate denies it, cmd stays null
                    // and nothing is fetched. This fetch outer-joins BRANCHMST without the
                    // NOREGION default, so REGIONID can be empty.
                    if (GetUpdate(Db, "CAP", updtype.PARTYMST))
                    {
                        cmd = new Oracle.ManagedDataAccess.Client.OracleCommand("select '1' rectype,PAR_CODE,PAR_NAME,nvl(SHORTNM,PAR_CODE)SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE, " +
                       "PHNOS,MOBILENO,EMAILNO,BRANCHIND,SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,B.REGIONCODE REGIONID,RMTLCODE,REMARKS, NVL(SMSSEND,'N') SMSSEND from partymst@" + Db + ", (SELECT CODE ,REGIONCODE FROM BRANCHMST@" + Db + ") B " +
                       "WHERE CODE(+)=BRANCHIND and groupcode='Sundry Debtors/Creditors'  " + disabled + " and maincode is null", conn);
                    }
                }

                // A fresh DataSet: with no command it holds no tables, which the loop handles by
                // iterating an empty row array.
                ds = new DataSet();
                if (cmd != null)
                    new Oracle.ManagedDataAccess.Client.OracleDataAdapter(cmd).Fill(ds);

                foreach (DataRow drow in (ds.Tables.Count > 0 ? ds.Tables[0].Select() : new DataRow[0]))
                {
                    PARCODE[I] = drow["PAR_CODE"].ToString();
                    PARNAME[I] = drow["PAR_NAME"].ToString();
                    SHORTNM[I] = drow["SHORTNM"].ToString();
                    ADD1[I] = drow["PAR_ADD1"].ToString();
                    ADD2[I] = drow["PAR_ADD2"].ToString();
                    ADD3[I] = drow["PAR_ADD3"].ToString();
                    ADD4[I] = drow["PAR_ADD4"].ToString();
                    PINCODE[I] = drow["PINCODE"].ToString();
                    PHNOS[I] = drow["PHNOS"].ToString();
                    MOBILENO[I] = drow["MOBILENO"].ToString();
                    EMAILNO[I] = drow["EMAILNO"].ToString();
                    BRANCHIND[I] = drow["BRANCHIND"].ToString();
                    SUBBRANCHIND[I] = drow["SUBBRANCHIND"].ToString();
                    GROUPCLIENT[I] = drow["GROUPCLIENT"].ToString();
                    MOBILENOS[I] = drow["MOBILENOS"].ToString();
                    CATG[I] = drow["CATG"].ToString();
                    REGIONID[I] = drow["REGIONID"].ToString();
                    RMTLCODE[I] = drow["RMTLCODE"].ToString();
                    // Remarks are kept only when the ANALYSIS parameter is Y; otherwise an empty
                    // string is sent for every row.
                    if (Global.Variables.para["ANALYSIS"] == "Y")
                        REMARKS[I] = drow["REMARKS"].ToString();
                    else
                        REMARKS[I] = string.Empty;
                    SMSSEND[I] = drow["SMSSEND"].ToString();
                    RECTYPE[I] = drow["RECTYPE"].ToString();
                    I++;

                    // Every 50000 buffered rows are flushed in one array-bound call. Example: with
                    // 120000 rows, flushes happen after rows 50000 and 100000, and the final flush
                    // after the loop sends the remaining 20000.
                    if (I % 50000 == 0)
                    {
                        using (var command = conn.CreateCommand())
                        {
                            command.CommandType = System.Data.CommandType.Text;
                            // BindByName matches parameters to the :p placeholders by name rather
                            // than by the order in which they are added.
                            command.BindByName = true;
                            // Each parameter takes a whole buffer array as its value; with
                            // ArrayBindCount set, ODP.NET runs the block once per element in a
                            // single round trip.
                            command.Parameters.Add("pPAR_CODE",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = PARCODE;

                            command.Parameters.Add("pPAR_NAME",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = PARNAME;

                            command.Parameters.Add("pSHORTNM",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = SHORTNM;

                            command.Parameters.Add("pPAR_ADD1",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = ADD1;

                            command.Parameters.Add("pPAR_ADD2",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = ADD2;

                            command.Parameters.Add("pPAR_ADD3",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = ADD3;

                            command.Parameters.Add("pPAR_ADD4",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = ADD4;

                            command.Parameters.Add("pPINCODE",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = PINCODE;

                            command.Parameters.Add("pPHNOS",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = PHNOS;

                            command.Parameters.Add("pMOBILENO",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = MOBILENO;

                            command.Parameters.Add("pEMAILNO",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = EMAILNO;

                            command.Parameters.Add("pBRANCHIND",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = BRANCHIND;

                            command.Parameters.Add("pSUBBRANCHIND",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = SUBBRANCHIND;

                            command.Parameters.Add("pGROUPCLIENT",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = GROUPCLIENT;

                            command.Parameters.Add("pMOBILENOS",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = MOBILENOS;

                            command.Parameters.Add("pCATG",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = CATG;

                            command.Parameters.Add("pREGIONID",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = REGIONID;

                            command.Parameters.Add("pRMTLCODE",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = RMTLCODE;

                            command.Parameters.Add("pREMARKS",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = REMARKS;

                            command.Parameters.Add("pSMSSEND",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = SMSSEND;

                            command.Parameters.Add("pRECTYPE",
                                Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                                System.Data.ParameterDirection.Input).Value = RECTYPE;

                            command.ArrayBindCount = I;

                            // Calls RMSPARTYMSTUPDATE once per bound row, passing the 21 values
                            // held in that row's slot.
                            command.CommandText = "begin RMSPARTYMSTUPDATE(:pPAR_CODE,:pPAR_NAME,:pSHORTNM,:pPAR_ADD1,:pPAR_ADD2,:pPAR_ADD3,:pPAR_ADD4,:pPINCODE," +
                                                ":pPHNOS,:pMOBILENO,:pEMAILNO,:pBRANCHIND,:pSUBBRANCHIND,:pGROUPCLIENT,:pMOBILENOS,:pCATG,:pREGIONID,:pRMTLCODE,:pREMARKS,:pSMSSEND,:pRECTYPE); end;";

                            try
                            {
                                if (I > 0)
                                {
                                    // The connection is obtained again through GetConnection and
                                    // attached to the command just before executing.
                                    DataAccess.OracleDataAccess.GetConnection(ref conn);
                                    command.Connection = conn;
                                    command.ExecuteNonQuery();
                                }
                            }
                            catch (Oracle.ManagedDataAccess.Client.OracleException OraEx)
                            {
                                // An OracleException is logged and swallowed, so this batch is not
                                // retried and the loop goes on filling the next batch.
                                Logs.LogWriter.WriteLog(this, OraEx);
                            }
                        }
                        // Restarting at 0 makes the following rows overwrite the buffers from slot
                        // 0 onward.
                        I = 0; // Reset for the next batch
                    }
                }

                // Final flush of the rows left after the last full batch; its setup repeats the
                // batch block exactly.
                using (var command = conn.CreateCommand())
                {
                    command.CommandType = System.Data.CommandType.Text;
                    command.BindByName = true;
                    command.Parameters.Add("pPAR_CODE",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = PARCODE;

                    command.Parameters.Add("pPAR_NAME",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = PARNAME;

                    command.Parameters.Add("pSHORTNM",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = SHORTNM;

                    command.Parameters.Add("pPAR_ADD1",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = ADD1;

                    command.Parameters.Add("pPAR_ADD2",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = ADD2;

                    command.Parameters.Add("pPAR_ADD3",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = ADD3;

                    command.Parameters.Add("pPAR_ADD4",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = ADD4;

                    command.Parameters.Add("pPINCODE",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = PINCODE;

                    command.Parameters.Add("pPHNOS",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = PHNOS;

                    command.Parameters.Add("pMOBILENO",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = MOBILENO;

                    command.Parameters.Add("pEMAILNO",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = EMAILNO;

                    command.Parameters.Add("pBRANCHIND",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = BRANCHIND;

                    command.Parameters.Add("pSUBBRANCHIND",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = SUBBRANCHIND;

                    command.Parameters.Add("pGROUPCLIENT",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = GROUPCLIENT;

                    command.Parameters.Add("pMOBILENOS",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = MOBILENOS;

                    command.Parameters.Add("pCATG",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = CATG;

                    command.Parameters.Add("pREGIONID",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = REGIONID;

                    command.Parameters.Add("pRMTLCODE",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = RMTLCODE;

                    command.Parameters.Add("pREMARKS",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = REMARKS;

                    command.Parameters.Add("pSMSSEND",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = SMSSEND;

                    command.Parameters.Add("pRECTYPE",
                        Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2,
                        System.Data.ParameterDirection.Input).Value = RECTYPE;

                    command.ArrayBindCount = I;

                    command.CommandText = "begin RMSPARTYMSTUPDATE(:pPAR_CODE,:pPAR_NAME,:pSHORTNM,:pPAR_ADD1,:pPAR_ADD2,:pPAR_ADD3,:pPAR_ADD4,:pPINCODE," +
                                        ":pPHNOS,:pMOBILENO,:pEMAILNO,:pBRANCHIND,:pSUBBRANCHIND,:pGROUPCLIENT,:pMOBILENOS,:pCATG,:pREGIONID,:pRMTLCODE,:pREMARKS,:pSMSSEND,:pRECTYPE); end;";

                    try
                    {
                        if (I > 0)
                        {
                            DataAccess.OracleDataAccess.GetConnection(ref conn);
                            command.Connection = conn;
                            command.ExecuteNonQuery();
                        }
                    }
                    catch (Oracle.ManagedDataAccess.Client.OracleException OraEx)
                    {
                        // Logged the same way as batch errors, and the method still goes on to
                        // Getexposuretime.
                        Logs.LogWriter.WriteLog(this, OraEx);
                    }

                }

                // Runs only after the fetch and the flushes; it is skipped when any exception
                // other than a flush-time OracleException reaches the outer catch.
                Getexposuretime(Db);
            }
            catch (Exception ex)
            {
                // Every exception that escapes ends the method here after logging, without
                // rethrowing. This includes the link-name ArgumentException and errors from the
                // truncate, count or fetch.
                Logs.LogWriter.WriteLog(this, ex);
            }
        }
    }
}
