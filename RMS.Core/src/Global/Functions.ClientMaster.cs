/*
 * Rebuilds the in-memory client master from Oracle, filling two concurrent dictionaries: one keyed
 * by client code and one keyed by trading code. Before reading anything, it runs a fixed series of
 * statements against the database. These turn null deposit and collateral amounts into zero, add
 * placeholder parties for client ids that appear only in the branch file, remove duplicate rows,
 * and can recompute the total deposit and collateral from the per-segment columns. One joined
 * query then returns a row per party, and each row becomes a ClientDetail that both dictionaries
 * share. Failures on a single row are logged and loading moves on, while a failure of the whole
 * load is logged and shown in a message box, and CustomClientMaping runs in either case.
 */
using System;
using System.Data;
using System.Configuration;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Collections.Concurrent;
using RMS.Masters;
using RMS.Logs;
using RMS.DataAccess;
using Oracle.ManagedDataAccess.Client;

namespace RMS.Global
{
    public partial class Functions
    {
        public static void LoadClientMaster()
        {
            OracleConnection otmpCon = null;
            OracleCommand otmpCmd = null;
            ClientDetail oClient = null;
            int iSec = 1;
            // Both dictionaries are replaced with new empty instances before any query runs, so
            // whatever the last load held is dropped. Until the loop below adds rows, readers see
            // empty maps.
            Variables.cClientMaster = new ConcurrentDictionary<string, ClientDetail>();
            Variables.cTradingClientMaster = new ConcurrentDictionary<string, ClientDetail>();
            // This call sits outside the try block, so an exception here goes to the caller, and
            // neither the message box nor CustomClientMaping runs.
            OracleDataAccess.GetConnection(ref otmpCon);
            try
            {
                LogWriter.UpdateStatusMessage("Client Mater Start Loading");
                LogWriter.WriteLog("Client Mater Start Loading");
                // Writes zero into every null amount column on every deposit row, in the table
                // itself. Totals recomputed later and values read by the select then start from
                // numbers rather than nulls.
                otmpCmd = new OracleCommand("UPDATE  RMSC_DEPOSIT SET DEPOSIT=NVL(DEPOSIT,0),COLLATERAL=NVL(COLLATERAL,0),DEPOSIT_NSEEQ=NVL(DEPOSIT_NSEEQ,0),COLLATERAL_NSEEQ=NVL(COLLATERAL_NSEEQ,0),DEPOSIT_BSEEQ=NVL(DEPOSIT_BSEEQ,0),COLLATERAL_BSEEQ=NVL(COLLATERAL_BSEEQ,0),DEPOSIT_MCXEQ=NVL(DEPOSIT_MCXEQ,0),COLLATERAL_MCXEQ=NVL(COLLATERAL_MCXEQ,0),DEPOSIT_BSEFO=NVL(DEPOSIT_BSEFO,0),COLLATERAL_BSEFO=NVL(COLLATERAL_BSEFO,0),DEPOSIT_NSEFO=NVL(DEPOSIT_NSEFO,0),COLLATERAL_NSEFO=NVL(COLLATERAL_NSEFO,0),DEPOSIT_MCXFO=NVL(DEPOSIT_MCXFO,0),COLLATERAL_MCXFO=NVL(COLLATERAL_MCXFO,0),DEPOSIT_MCX=NVL(DEPOSIT_MCX,0),COLLATERAL_MCX=NVL(COLLATERAL_MCX,0),DEPOSIT_NCDEX=NVL(DEPOSIT_NCDEX,0),COLLATERAL_NCDEX=NVL(COLLATERAL_NCDEX,0), DEPOSIT_NSECD=NVL(DEPOSIT_NSECD,0),COLLATERAL_NSECD=NVL(COLLATERAL_NSECD,0),DEPOSIT_MCXCD=NVL(DEPOSIT_MCXCD,0),COLLATERAL_MCXCD=NVL(COLLATERAL_MCXCD,0),DEPOSIT_BSECD=NVL(DEPOSIT_BSECD,0),COLLATERAL_BSECD=NVL(COLLATERAL_BSECD,0),deposit_unreal=NVL(deposit_unreal,0),DEPOSIT_DGCX=NVL(DEPOSIT_DGCX,0),COLLATERAL_DGCX=NVL(COLLATERAL_DGCX,0),DEPOSIT_BSECOM=NVL(DEPOSIT_BSECOM,0),COLLATERAL_BSECOM=NVL(COLLATERAL_BSECOM,0),DEPOSIT_NSECOM=NVL(DEPOSIT_NSECOM,0),COLLATERAL_NSECOM=NVL(COLLATERAL_NSECOM,0)",otmpCon);
                otmpCmd.ExecuteNonQuery();
                // Adds a placeholder party for each distinct non-null id found in either the
                // clientid or proclient column of the branch file that has no party row yet. The
                // id is used as code, name and short name, with 'HO', '*GROUP', '*REGION' and
                // '*RM' as defaults. MINUS skips ids already present, so running this twice adds
                // nothing the second time.
                otmpCmd = new OracleCommand("INSERT INTO RMSC_RMSPARTYMST(PAR_CODE,PAR_NAME,SHORTNM,BRANCHIND,GROUPCLIENT,REGIONID,RMTLCODE) select  clientid,clientid,clientid,'HO','*GROUP','*REGION','*RM'  from (select  distinct  clientid  from  (select  clientid  from rmsc_branchfile union all  select proclient  from rmsc_branchfile ) minus select par_code from rmsc_rmspartymst) WHERE CLIENTID IS NOT NULL", otmpCon);
                otmpCmd.ExecuteNonQuery();
                // Each run deletes only the highest ROWID in each CLIENTCD group that has more
                // than one row, so the loop below repeats it until a run affects no rows. For a
                // client with three rows: the first pass leaves 2, the second leaves 1, and the
                // third deletes 0, which ends the loop.
                otmpCmd = new OracleCommand("DELETE FROM RMSC_DEPOSIT WHERE ROWID IN(SELECT MAX(ROWID) FROM rmsc_deposit GROUP BY CLIENTCD HAVING COUNT(*)>1)", otmpCon);
                // iSec starts at 1 only so the loop body runs at least once.
                while (iSec > 0)
                {
                    iSec = otmpCmd.ExecuteNonQuery();
                }
                // When segment-wise deposits are on, the DEPOSIT and COLLATERAL totals are
                // rewritten from the per-segment columns, chosen by AccountId. Any other AccountId
                // keeps the stored totals.
                if (Variables.SegmentWiseDeposit == "Y")
                {
                    switch (Variables.AccountId)
                    {
                        case "11250":
                            // Sums fourteen deposit columns into DEPOSIT and fourteen collateral
                            // columns into COLLATERAL. It also writes zero into the null P_
                            // columns, which only this branch touches.
                            otmpCmd = new OracleCommand("update rmsc_deposit set depoSit=nvl(deposit_nseeq,0)+nvl(deposit_bseeq,0)+nvl(deposit_mcxeq,0)+nvl(deposit_nsefo,0)+nvl(deposit_bsefo,0)+nvl(deposit_mcx,0)+nvl(deposit_ncdex,0)+nvl(deposit_mcxcd,0)+nvl(deposit_nsecd,0)+nvl(deposit_bsecd,0)+nvl(deposit_mcxfo,0)+NVL(DEPOSIT_DGCX,0)+NVL(DEPOSIT_BSECOM,0)+NVL(DEPOSIT_NSECOM,0),collateral=nvl(collateral_nseeq,0)+nvl(collateral_bseeq,0)+nvl(collateral_mcxeq,0)+nvl(collateral_nsefo,0)+nvl(collateral_bsefo,0)+nvl(collateral_mcx,0)+nvl(collateral_ncdex,0)+nvl(collateral_mcxcd,0)+nvl(collateral_nsecd,0)+nvl(collateral_bsecd,0)+nvl(collateral_mcxfo,0)+NVL(COLLATERAL_DGCX,0)+NVL(COLLATERAL_BSECOM,0)+NVL(COLLATERAL_NSECOM,0),P_CASHMARGIN=NVL(P_CASHMARGIN,0),P_FO=NVL(P_FO,0),P_CM=NVL(P_CM,0),P_FX=NVL(P_FX,0),P_MCX=NVL(P_MCX,0),P_NCDEX=NVL(P_NCDEX,0)",otmpCon);
                            otmpCmd.ExecuteNonQuery();
                            break;
                        case "9649":
                            // Recomputes only COLLATERAL, from eleven segment columns that leave
                            // out DGCX, BSECOM and NSECOM, and leaves DEPOSIT as stored.
                            otmpCmd = new OracleCommand("update rmsc_deposit set collateral=nvl(collateral_nseeq,0)+nvl(collateral_bseeq,0)+nvl(collateral_mcxeq,0)+nvl(collateral_nsefo,0)+nvl(collateral_bsefo,0)+nvl(collateral_mcx,0)+nvl(collateral_ncdex,0)+nvl(collateral_mcxcd,0)+nvl(collateral_nsecd,0)+nvl(collateral_bsecd,0)+nvl(collateral_mcxfo,0)",otmpCon);
                            otmpCmd.ExecuteNonQuery();
                            break;
                        case "11670":
                            // Same totals as the first case, without touching the P_ columns.
                            otmpCmd = new OracleCommand("update rmsc_deposit set depoSit=nvl(deposit_nseeq,0)+nvl(deposit_bseeq,0)+nvl(deposit_mcxeq,0)+nvl(deposit_nsefo,0)+nvl(deposit_bsefo,0)+nvl(deposit_mcx,0)+nvl(deposit_ncdex,0)+nvl(deposit_mcxcd,0)+nvl(deposit_nsecd,0)+nvl(deposit_bsecd,0)+nvl(deposit_mcxfo,0)+NVL(DEPOSIT_DGCX,0)+NVL(DEPOSIT_BSECOM,0)+NVL(DEPOSIT_NSECOM,0),collateral=nvl(collateral_nseeq,0)+nvl(collateral_bseeq,0)+nvl(collateral_mcxeq,0)+nvl(collateral_nsefo,0)+nvl(collateral_bsefo,0)+nvl(collateral_mcx,0)+nvl(collateral_ncdex,0)+nvl(collateral_mcxcd,0)+nvl(collateral_nsecd,0)+nvl(collateral_bsecd,0)+nvl(collateral_mcxfo,0)+NVL(COLLATERAL_DGCX,0)+NVL(COLLATERAL_BSECOM,0)+NVL(COLLATERAL_NSECOM,0)",otmpCon);
                            otmpCmd.ExecuteNonQuery();
                            break;
                        case "def":
                            // Same totals as the previous case, applied when AccountId is the
                            // literal "def".
                            otmpCmd = new OracleCommand("update rmsc_deposit set depoSit=nvl(deposit_nseeq,0)+nvl(deposit_bseeq,0)+nvl(deposit_mcxeq,0)+nvl(deposit_nsefo,0)+nvl(deposit_bsefo,0)+nvl(deposit_mcx,0)+nvl(deposit_ncdex,0)+nvl(deposit_mcxcd,0)+nvl(deposit_nsecd,0)+nvl(deposit_bsecd,0)+nvl(deposit_mcxfo,0)+NVL(DEPOSIT_DGCX,0)+NVL(DEPOSIT_BSECOM,0)+NVL(DEPOSIT_NSECOM,0),collateral=nvl(collateral_nseeq,0)+nvl(collateral_bseeq,0)+nvl(collateral_mcxeq,0)+nvl(collateral_nsefo,0)+nvl(collateral_bsefo,0)+nvl(collateral_mcx,0)+nvl(collateral_ncdex,0)+nvl(collateral_mcxcd,0)+nvl(collateral_nsecd,0)+nvl(collateral_bsecd,0)+nvl(collateral_mcxfo,0)+NVL(COLLATERAL_DGCX,0)+NVL(COLLATERAL_BSECOM,0)+NVL(COLLATERAL_NSECOM,0)",otmpCon);
                            otmpCmd.ExecuteNonQuery();
                            break;
                        default:
                            break;
                    }
                }
                // For each SHORTNM held by more than one party row, this looks only at the rows
                // with the highest RECTYPE and deletes the one with the highest rowid among them.
                // It runs once, so each execution removes at most one row per duplicated short
                // name.
                otmpCmd = new OracleCommand("DELETE FROM  RMSC_RMSPARTYMST WHERE rowid IN (SELECT MAX(A.rowid) FROM RMSC_RMSPARTYMST A,(SELECT SHORTNM, MAX(RECTYPE) RECTYPE  FROM RMSC_RMSPARTYMST WHERE SHORTNM IN (SELECT SHORTNM FROM RMSC_RMSPARTYMST GROUP BY SHORTNM HAVING COUNT(*)>1) GROUP BY SHORTNM) B WHERE A.shortnm=B.SHORTNM AND A.rectype=B.RECTYPE GROUP BY A.shortnm)", otmpCon);
                otmpCmd.ExecuteNonQuery();
                // Outer joins (+) keep parties that have no deposit or template mapping row, and
                // NVL then gives them zero amounts and a 'CLIENT ALERT' alert. The email
                // subqueries return 'BRMAIL' when an email column is null and DBNull when no
                // master row matches. EXPTIMES falls back to 1. Rows come back in par_code order,
                // which the first-wins inserts below depend on.
                OracleCommand otmpCmd1 = new OracleCommand("select PAR_CODE,PAR_NAME,nvl(SHORTNM,PAR_CODE)SHORTNM,nvl(PAR_ADD1,'')PAR_ADD1,nvl(PAR_ADD2,'')PAR_ADD2,nvl(PAR_ADD3,'') PAR_ADD3,nvl(PAR_ADD4,'')pAR_ADD4,PINCODE, PHNOS,MOBILENO,NVL(EMAILNO,' ')EMAILNO,BRANCHIND,nvl(SUBBRANCHIND,'NOSUB')SUBBRANCHIND,NVL(GROUPCLIENT,'NOGROUP')GROUPCLIENT ,NVL(d.DEPOSIT,0) DEPOSIT,NVL(d.COLLATERAL,0)COLLATERAL,RMSREQ,NVL(MOBILENOS,'') MOBILENOS,CATG,NVL(REGIONID,'NOREGION')REGIONID,NVL(RMTLCODE,'NORMCODE')RMTLCODE,REMARKS,nvl(DEPOSIT_NSEEQ,0)DEPOSIT_NSEEQ,nvl(COLLATERAL_NSEEQ,0)COLLATERAL_NSEEQ,nvl(DEPOSIT_BSEEQ,0)DEPOSIT_BSEEQ,nvl(COLLATERAL_BSEEQ,0)COLLATERAL_BSEEQ,nvl(DEPOSIT_MCXEQ,0)DEPOSIT_MCXEQ,nvl(COLLATERAL_MCXEQ,0)COLLATERAL_MCXEQ,nvl(DEPOSIT_BSEFO,0)DEPOSIT_BSEFO,nvl(COLLATERAL_BSEFO,0)COLLATERAL_BSEFO,nvl(DEPOSIT_NSEFO,0)DEPOSIT_NSEFO,nvl(COLLATERAL_NSEFO,0)COLLATERAL_NSEFO,nvl(DEPOSIT_MCXFO,0)DEPOSIT_MCXFO,nvl(COLLATERAL_MCXFO,0)COLLATERAL_MCXFO,nvl(DEPOSIT_MCX,0)DEPOSIT_MCX,nvl(COLLATERAL_MCX,0)COLLATERAL_MCX,nvl(DEPOSIT_NCDEX,0)DEPOSIT_NCDEX,nvl(COLLATERAL_NCDEX,0)COLLATERAL_NCDEX,nvl(DEPOSIT_NSECD,0)DEPOSIT_NSECD,nvl(COLLATERAL_NSECD,0)COLLATERAL_NSECD,nvl(DEPOSIT_MCXCD,0)DEPOSIT_MCXCD,nvl(COLLATERAL_MCXCD,0)COLLATERAL_MCXCD,nvl(DEPOSIT_BSECD,0)DEPOSIT_BSECD,nvl(COLLATERAL_BSECD,0)COLLATERAL_BSECD,NVL(t.OPENPOSALLOWED,0) OPENPOSALLOWED,NVL(t.LOSSALLOWED,0) LOSSALLOWED,nvl(t.alert,'CLIENT ALERT') ALERT,upper(NVL(P.SMSSEND,'N')) SMSSEND,NVL(deposit_unreal,0) UNREAL,NVL(DEP1,0) DEP1,NVL(DEP2,0) DEP2,NVL(DEP3,0) DEP3,NVL(DEP4,0) DEP4,NVL(DEP5,0) DEP5,nvl(CASHMARGIN,0) CASHMARGIN,(select max(nvl(email,'BRMAIL')) from rmsc_rmsbranchmst where code=BRANCHIND) bremail,(select max(nvl(emailno,'BRMAIL')) from rmsc_rmmaster where RM_CODE=RMTLCODE) RMEMAIL,(select max(nvl(emailno,'BRMAIL')) from rmsc_SUBmaster where SUB_CODE=SUBBRANCHIND) SUBEMAIL, nvl((select max(nvl(EXPTIMES,1)) from RMSC_EXPTIMES b where b.code=par_code),1) EXPTIMES,NVL(DEPOSIT_DGCX,0) DEPOSIT_DGCX,NVL(DEPOSIT_BSECOM,0) DEPOSIT_BSECOM,NVL(DEPOSIT_NSECOM,0)DEPOSIT_NSECOM,NVL(COLLATERAL_DGCX,0) COLLATERAL_DGCX,NVL(COLLATERAL_BSECOM,0) COLLATERAL_BSECOM,NVL(COLLATERAL_NSECOM,0) COLLATERAL_NSECOM from RMSC_RMSpartymst p,rmsc_deposit d,RMSC_TEMPATEMAPPINg t where par_code=d.clientcd(+) and par_code=t.clientcd(+) order by par_code", otmpCon);
                DataSet otmpDs = new DataSet();
                new OracleDataAdapter(otmpCmd1).Fill(otmpDs);
                foreach (DataRow otmpDr in otmpDs.Tables[0].Rows)
                {
                    oClient = new ClientDetail();
                    // Fields are set in order, so a conversion that throws part way leaves the
                    // later fields at their defaults. Because the dictionary inserts sit outside
                    // this try, that partly filled object is still added.
                    try
                    {
                        oClient.ClientCode = otmpDr["PAR_CODE"].ToString();
                        oClient.ClientName = otmpDr["PAR_NAME"].ToString();
                        oClient.TradingCode = otmpDr["SHORTNM"].ToString();
                        oClient.Address1 = otmpDr["PAR_ADD1"].ToString();
                        oClient.Address2 = otmpDr["PAR_ADD2"].ToString();
                        oClient.Address3 = otmpDr["PAR_ADD3"].ToString();
                        oClient.Address4 = otmpDr["PAR_ADD4"].ToString();
                        oClient.PinCode = otmpDr["PINCODE"].ToString();
                        oClient.PhoneNumber = otmpDr["PHNOS"].ToString();
                        // Mobile is read from the MOBILENOS column, not MOBILENO.
                        oClient.Mobile = otmpDr["MOBILENOS"].ToString();
                        oClient.EmailID = otmpDr["EMAILNO"].ToString();
                        oClient.BranchCode = otmpDr["BRANCHIND"].ToString();
                        oClient.SubBranchCode = otmpDr["SUBBRANCHIND"].ToString();
                        oClient.GroupClient = otmpDr["GROUPCLIENT"].ToString();
                        oClient.Deposit = Convert.ToDouble(otmpDr["DEPOSIT"]);
                        oClient.Collateral = Convert.ToDouble(otmpDr["COLLATERAL"]);
                        oClient.RMSRequired = otmpDr["RMSREQ"].ToString();
                        oClient.Category = otmpDr["CATG"].ToString();
                        oClient.Region = otmpDr["REGIONID"].ToString();
                        oClient.RMCode = otmpDr["RMTLCODE"].ToString();
                        oClient.Remarks = otmpDr["REMARKS"].ToString();
                        oClient.Deposit_Nseeq = Convert.ToDouble(otmpDr["DEPOSIT_NSEEQ"]);
                        oClient.Collateral_Nseeq = Convert.ToDouble(otmpDr["COLLATERAL_NSEEQ"]);
                        oClient.Deposit_Bseeq = Convert.ToDouble(otmpDr["DEPOSIT_BSEEQ"]);
                        oClient.Collateral_Bseeq = Convert.ToDouble(otmpDr["COLLATERAL_BSEEQ"]);
                        oClient.Deposit_Mcxeq = Convert.ToDouble(otmpDr["DEPOSIT_MCXEQ"]);
                        oClient.Collateral_Mcxeq = Convert.ToDouble(otmpDr["COLLATERAL_MCXEQ"]);
                        oClient.Deposit_Bsefo = Convert.ToDouble(otmpDr["DEPOSIT_BSEFO"]);
                        oClient.Collateral_Bsefo = Convert.ToDouble(otmpDr["COLLATERAL_BSEFO"]);
                        oClient.Deposit_Nsefo = Convert.ToDouble(otmpDr["DEPOSIT_NSEFO"]);
                        oClient.Collateral_Nsefo = Convert.ToDouble(otmpDr["COLLATERAL_NSEFO"]);
                        oClient.Deposit_Mcxfo = Convert.ToDouble(otmpDr["DEPOSIT_MCXFO"]);
                        oClient.Collateral_Mcxfo = Convert.ToDouble(otmpDr["COLLATERAL_MCXFO"]);
                        oClient.Deposit_Mcx = Convert.ToDouble(otmpDr["DEPOSIT_MCX"]);
                        oClient.Collateral_Mcx = Convert.ToDouble(otmpDr["COLLATERAL_MCX"]);
                        oClient.Deposit_Ncdex = Convert.ToDouble(otmpDr["DEPOSIT_NCDEX"]);
                        oClient.Collateral_Ncdex = Convert.ToDouble(otmpDr["COLLATERAL_NCDEX"]);
                        oClient.Deposit_Nsecd = Convert.ToDouble(otmpDr["DEPOSIT_NSECD"]);
                        oClient.Collateral_Nsecd = Convert.ToDouble(otmpDr["COLLATERAL_NSECD"]);
                        oClient.Deposit_Mcxcd = Convert.ToDouble(otmpDr["DEPOSIT_MCXCD"]);
                        oClient.Collateral_Mcxcd = Convert.ToDouble(otmpDr["COLLATERAL_MCXCD"]);
                        oClient.Deposit_Bsecd = Convert.ToDouble(otmpDr["DEPOSIT_BSECD"]);
                        oClient.Collateral_Bsecd = Convert.ToDouble(otmpDr["COLLATERAL_BSECD"]);
                        oClient.DEPOSIT_DGCX = Convert.ToDouble(otmpDr["DEPOSIT_DGCX"]);
                        oClient.COLLATERAL_DGCX = Convert.ToDouble(otmpDr["COLLATERAL_DGCX"]);
                        oClient.DEPOSIT_NSECOM = Convert.ToDouble(otmpDr["DEPOSIT_NSECOM"]);
                        oClient.COLLATERAL_NSECOM = Convert.ToDouble(otmpDr["COLLATERAL_NSECOM"]);
                        oClient.DEPOSIT_BSECOM = Convert.ToDouble(otmpDr["DEPOSIT_BSECOM"]);
                        oClient.COLLATERAL_BSECOM = Convert.ToDouble(otmpDr["COLLATERAL_BSECOM"]);
                        oClient.LossAllowed = Convert.ToDouble(otmpDr["LOSSALLOWED"]);
                        oClient.OpenPositionAllowed = Convert.ToDouble(otmpDr["OPENPOSALLOWED"]);
                        oClient.UNREAL = Convert.ToDouble(otmpDr["UNREAL"]);
                        oClient.CashMargin = Convert.ToDouble(otmpDr["CASHMARGIN"]);
                        // Oracle treats '' as null, so NVL(...,'') still yields DBNull, and
                        // ToString turns that into an empty string. Blank mobile and email values
                        // are stored as a single space instead.
                        if (oClient.Mobile == null || oClient.Mobile == string.Empty)
                        {
                            oClient.Mobile = " ";
                        }
                        if (oClient.EmailID == null || oClient.EmailID == string.Empty)
                        {
                            oClient.EmailID = " ";
                        }
                        oClient.RMS_ALERT = otmpDr["ALERT"].ToString().Trim();
                        // Both the SMS flag and the email flag take the same SMSSEND value,
                        // upper-cased, with 'N' when it is null.
                        oClient.SMSREQ = otmpDr["SMSSEND"].ToString();
                        oClient.EMAILREQ = otmpDr["SMSSEND"].ToString();
                        oClient.DEP1 = Convert.ToDouble(otmpDr["DEP1"]);
                        oClient.DEP2 = Convert.ToDouble(otmpDr["DEP2"]);
                        oClient.DEP3 = Convert.ToDouble(otmpDr["DEP3"]);
                        oClient.DEP4 = Convert.ToDouble(otmpDr["DEP4"]);
                        oClient.DEP5 = Convert.ToDouble(otmpDr["DEP5"]);
                        oClient.alert = false;
                        // With the CM parameter set to "Y", a client whose trading code differs
                        // from its client code gets the trading code in front of its name. Trading
                        // code "A1", client code "C100" and name "X" give "A1-X".
                        if (Variables.para["CM"] == "Y" && oClient.TradingCode != oClient.ClientCode)
                        {
                            oClient.ClientName = oClient.TradingCode + "-" + oClient.ClientName;
                        }
                        // 'BRMAIL' is the sentinel the query uses for a missing email, so BrEmail
                        // is set only from a real branch value and otherwise stays as ClientDetail
                        // initialises it.
                        if (otmpDr["BREMAIL"] != DBNull.Value && otmpDr["BREMAIL"].ToString() != "BRMAIL")
                        {
                            oClient.BrEmail = otmpDr["BREMAIL"].ToString();
                        }
                        // With EmailBCCToBranch set to "Y", the RM and sub-branch emails are added
                        // to BrEmail, separated by commas, in that order.
                        if (ConfigurationManager.AppSettings["EmailBCCToBranch"] == "Y")
                        {
                            if (otmpDr["RMEMAIL"] != DBNull.Value && otmpDr["RMEMAIL"].ToString() != "BRMAIL")
                            {
                                if (oClient.BrEmail != null && oClient.BrEmail.Length > 3)
                                {
                                    oClient.BrEmail = oClient.BrEmail + "," + otmpDr["RMEMAIL"].ToString();
                                }
                                else
                                {
                                    oClient.BrEmail = otmpDr["RMEMAIL"].ToString();
                                }
                            }
                            if (otmpDr["SUBEMAIL"] != DBNull.Value && otmpDr["SUBEMAIL"].ToString() != "BRMAIL")
                            {
                                // Uses the same rule as the RM email, so the sub-branch address is
                                // appended after any branch and RM addresses already collected.
                                if (oClient.BrEmail != null && oClient.BrEmail.Length > 3)
                                {
                                    oClient.BrEmail = oClient.BrEmail + "," + otmpDr["SUBEMAIL"].ToString();
                                }
                                else
                                {
                                    oClient.BrEmail = otmpDr["SUBEMAIL"].ToString();
                                }
                            }
                        }
                        // ExpTimes is 1 when RMSC_EXPTIMES has no row for the party or holds null
                        // there.
                        oClient.ExpTimes = Convert.ToDouble(otmpDr["EXPTIMES"]);

                    }
                    catch (Exception exp)
                    {
                        // Only the row is abandoned, and processing continues with the next row.
                        LogWriter.Log(exp);
                    }
                    try
                    {
                        // The first row for a key is kept and later duplicates are skipped.
                        // Because rows come in par_code order, the lowest par_code holding a key
                        // is the one that stays.
                        if (!Variables.cClientMaster.ContainsKey(oClient.ClientCode))
                        {
                            Variables.cClientMaster.TryAdd(oClient.ClientCode, oClient);
                        }
                    }
                    catch (Exception exp)
                    {
                        LogWriter.Log(exp);
                    }
                    try
                    {
                        // Both dictionaries hold the same ClientDetail instance, so a change made
                        // through one map shows in the other. When several parties share a trading
                        // code, only the first in par_code order is reachable by trading code.
                        if (!Variables.cTradingClientMaster.ContainsKey(oClient.TradingCode))
                        {
                            Variables.cTradingClientMaster.TryAdd(oClient.TradingCode, oClient);
                        }
                    }
                    catch (Exception exp)
                    {
                        LogWriter.Log(exp);
                    }
                }
                // The connection is closed here only on the success path.
                otmpCon.Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                // Any failure in the cleanup statements or the select ends up here, and this shows
                // a modal dialog on the calling thread.
                MessageBox.Show("Failed to load Client Master due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs after both the success and the failure path, over whatever the dictionaries
            // hold at this point, and the status message that follows is written in both cases.
            CustomClientMaping();
            LogWriter.UpdateStatusMessage("Client Mater Sucessfully Loaded");
        }
    }
}
