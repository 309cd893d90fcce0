/*
 * Refreshes in-memory client margin figures from Oracle tables. UpdateCOLLATERAL and UpdateDeposit
 * run the same database steps in the same order. First they replace nulls in RMSC_DEPOSIT with
 * zero. Next they add any branch-file client codes that are missing from the party master, then
 * delete duplicate deposit rows until none remain. If segment-wise deposits are enabled, they
 * recompute the totals from the per-segment columns. Last, they read a party/deposit/template join
 * and copy figures into Variables.cClientMaster entries that already exist. One method copies
 * collateral values and the other copies deposit and UNREAL values. Both can push the total to
 * Variables.cTmCode, and both end by calling CustomClientMaping.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;
using System.ServiceModel;
using System.Data.Odbc;
using System.Security.AccessControl;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using RMS.Masters;
using System.Data.OleDb;
using RMS.DataAccess;
using RMS.Logs;
using System.Security.Cryptography;

namespace RMS.Global
{
    public partial class Functions
    {



        /// <summary>
        /// Updates only the collateral fields of cached ClientDetail objects. Deposit fields are
        /// left alone, even though the same SQL steps (null-to-zero, party insert, duplicate
        /// delete, optional recompute) also rewrite the DEPOSIT column in the table.
        /// </summary>
        public static void UpdateCOLLATERAL()
        {
            OracleConnection con = null;
            OracleCommand cmd = null;
            // n starts at 1 so the duplicate-delete loop below always runs at least once.
            Int32 n = 1;

            // Creates an empty dictionary when none exists. Rows are only applied to keys already
            // present, so with a new empty dictionary the copy loop changes nothing.
            if (Variables.cClientMaster == null)
            {
                Variables.cClientMaster = new ConcurrentDictionary<string, Masters.ClientDetail>();
            }
            // The connection is obtained before the try block, so an exception here goes straight
            // to the caller. In that case it is not logged or shown, and CustomClientMaping is not
            // called.
            OracleDataAccess.GetConnection(ref con);
            try
            {
                LogWriter.UpdateStatusMessage("Update Colateral Start Loading");
                LogWriter.WriteLog("Update Colateral Start Loading");
                // Writes 0 in place of NULL in every deposit and collateral column, segment
                // columns included, plus deposit_unreal. This runs for every row of RMSC_DEPOSIT,
                // so the later segment sums add numbers instead of nulls.
                cmd = new OracleCommand("UPDATE  RMSC_DEPOSIT SET DEPOSIT=NVL(DEPOSIT,0),COLLATERAL=NVL(COLLATERAL,0),DEPOSIT_NSEEQ=NVL(DEPOSIT_NSEEQ,0),COLLATERAL_NSEEQ=NVL(COLLATERAL_NSEEQ,0),DEPOSIT_BSEEQ=NVL(DEPOSIT_BSEEQ,0),COLLATERAL_BSEEQ=NVL(COLLATERAL_BSEEQ,0),DEPOSIT_MCXEQ=NVL(DEPOSIT_MCXEQ,0),COLLATERAL_MCXEQ=NVL(COLLATERAL_MCXEQ,0),DEPOSIT_BSEFO=NVL(DEPOSIT_BSEFO,0),COLLATERAL_BSEFO=NVL(COLLATERAL_BSEFO,0),DEPOSIT_NSEFO=NVL(DEPOSIT_NSEFO,0),COLLATERAL_NSEFO=NVL(COLLATERAL_NSEFO,0),DEPOSIT_MCXFO=NVL(DEPOSIT_MCXFO,0),COLLATERAL_MCXFO=NVL(COLLATERAL_MCXFO,0),DEPOSIT_MCX=NVL(DEPOSIT_MCX,0),COLLATERAL_MCX=NVL(COLLATERAL_MCX,0),DEPOSIT_NCDEX=NVL(DEPOSIT_NCDEX,0),COLLATERAL_NCDEX=NVL(COLLATERAL_NCDEX,0), DEPOSIT_NSECD=NVL(DEPOSIT_NSECD,0),                           COLLATERAL_NSECD=NVL(COLLATERAL_NSECD,0),                        DEPOSIT_MCXCD=NVL(DEPOSIT_MCXCD,0),COLLATERAL_MCXCD=NVL(COLLATERAL_MCXCD,0),DEPOSIT_BSECD=NVL(DEPOSIT_BSECD,0),COLLATERAL_BSECD=NVL(COLLATERAL_BSECD,0),deposit_unreal=NVL(deposit_unreal,0)", con);
                cmd.ExecuteNonQuery();
                //start 08/08/2018 Auto insert data in PARTY MASTER
                cmd = new OracleCommand("INSERT INTO RMSC_RMSPARTYMST(PAR_CODE,PAR_NAME,SHORTNM,BRANCHIND,GROUPCLIENT,REGIONID,RMTLCODE) select  clientid,clientid,clientid,'HO','*GROUP','*REGION','*RM'  from (select  distinct  clientid  from  (select  clientid  from rmsc_branchfile union all  select proclient  from rmsc_branchfile) minus select par_code from rmsc_rmspartymst) WHERE CLIENTID IS NOT NULL", con);
                // Collects client codes from both the clientid and proclient columns of
                // rmsc_branchfile and removes codes already in the party master with MINUS. Each
                // remaining code gets a row whose code, name and short name are all the code
                // itself, plus fixed branch, group, region and RM values. Running it again inserts
                // nothing for codes already added.
                cmd.ExecuteNonQuery();
                //end                
                //start 10/12/2018 Delete Double entry in rmsc_deposit                
                cmd = new OracleCommand("DELETE FROM RMSC_DEPOSIT WHERE ROWID IN(SELECT MAX(ROWID) FROM rmsc_deposit GROUP BY CLIENTCD HAVING COUNT(*)>1)", con);
                // Each execution removes only the single row with the highest ROWID from every
                // CLIENTCD that has more than one row. The loop repeats until a pass deletes
                // nothing. For example, a client with 3 rows loses one row on pass 1 and one on
                // pass 2, pass 3 deletes 0 rows, and the loop stops with one row left.
                while (n > 0)
                {
                    n = cmd.ExecuteNonQuery();
                }
                //end

                if (Variables.SegmentWiseDeposit == "Y")
                {
                    // The account id picks the recompute. "11250", "11670" and "def" rebuild both
                    // DEPOSIT and COLLATERAL. "9649" rebuilds only COLLATERAL and keeps the stored
                    // DEPOSIT. Any other id leaves both totals as they are.
                    switch (Variables.AccountId)
                    {
                        case "11250":
                            // Each total becomes the sum of the eleven segment columns. For
                            // example, deposit_nseeq 100 plus deposit_nsefo 50 with all other
                            // segments 0 gives DEPOSIT 150, replacing whatever DEPOSIT held
                            // before.
                            cmd = new OracleCommand("update rmsc_deposit set depoSit=nvl(deposit_nseeq,0)+nvl(deposit_bseeq,0)+nvl(deposit_mcxeq,0)+nvl(deposit_nsefo,0)+nvl(deposit_bsefo,0)+nvl(deposit_mcx,0)+" +
                                                        "nvl(deposit_ncdex,0)+nvl(deposit_mcxcd,0)+nvl(deposit_nsecd,0)+nvl(deposit_bsecd,0)+nvl(deposit_mcxfo,0),collateral=" +
                                                        "nvl(collateral_nseeq,0)+nvl(collateral_bseeq,0)+nvl(collateral_mcxeq,0)+nvl(collateral_nsefo,0)+nvl(collateral_bsefo,0)+" +
                                                        "nvl(collateral_mcx,0)+nvl(collateral_ncdex,0)+nvl(collateral_mcxcd,0)+nvl(collateral_nsecd,0)+nvl(collateral_bsecd,0)+nvl(collateral_mcxfo,0)", con);
                            cmd.ExecuteNonQuery();
                            break;
                        case "9649":
                            // Only COLLATERAL is summed here. DEPOSIT keeps the value already
                            // stored in the table.
                            cmd = new OracleCommand("update rmsc_deposit set collateral=nvl(collateral_nseeq,0)+nvl(collateral_bseeq,0)+nvl(collateral_mcxeq,0)+nvl(collateral_nsefo,0)+nvl(collateral_bsefo,0)+" +
                                                        "nvl(collateral_mcx,0)+nvl(collateral_ncdex,0)+nvl(collateral_mcxcd,0)+nvl(collateral_nsecd,0)+nvl(collateral_bsecd,0)+nvl(collateral_mcxfo,0)", con);
                            cmd.ExecuteNonQuery();
                            break;
                        case "11670":
                            cmd = new OracleCommand("update rmsc_deposit set depoSit=nvl(deposit_nseeq,0)+nvl(deposit_bseeq,0)+nvl(deposit_mcxeq,0)+nvl(deposit_nsefo,0)+nvl(deposit_bsefo,0)+nvl(deposit_mcx,0)+" +
                                                        "nvl(deposit_ncdex,0)+nvl(deposit_mcxcd,0)+nvl(deposit_nsecd,0)+nvl(deposit_bsecd,0)+nvl(deposit_mcxfo,0),collateral=" +
                                                        "nvl(collateral_nseeq,0)+nvl(collateral_bseeq,0)+nvl(collateral_mcxeq,0)+nvl(collateral_nsefo,0)+nvl(collateral_bsefo,0)+" +
                                                        "nvl(collateral_mcx,0)+nvl(collateral_ncdex,0)+nvl(collateral_mcxcd,0)+nvl(collateral_nsecd,0)+nvl(collateral_bsecd,0)+nvl(collateral_mcxfo,0)", con);
                            cmd.ExecuteNonQuery();
                            break;
                        case "def":
                            cmd = new OracleCommand("update rmsc_deposit set depoSit=nvl(deposit_nseeq,0)+nvl(deposit_bseeq,0)+nvl(deposit_mcxeq,0)+nvl(deposit_nsefo,0)+nvl(deposit_bsefo,0)+nvl(deposit_mcx,0)+" +
                                                        "nvl(deposit_ncdex,0)+nvl(deposit_mcxcd,0)+nvl(deposit_nsecd,0)+nvl(deposit_bsecd,0)+nvl(deposit_mcxfo,0),collateral=" +
                                                        "nvl(collateral_nseeq,0)+nvl(collateral_bseeq,0)+nvl(collateral_mcxeq,0)+nvl(collateral_nsefo,0)+nvl(collateral_bsefo,0)+" +
                                                        "nvl(collateral_mcx,0)+nvl(collateral_ncdex,0)+nvl(collateral_mcxcd,0)+nvl(collateral_nsecd,0)+nvl(collateral_bsecd,0)+nvl(collateral_mcxfo,0)", con);
                            cmd.ExecuteNonQuery();
                            break;
                        default:
                            break;
                    }
                }

                OracleCommand cmdParty = new OracleCommand("select " + "PAR_CODE,PAR_NAME,nvl(SHORTNM,PAR_CODE)SHORTNM,nvl(PAR_ADD1,'')PAR_ADD1,nvl(PAR_ADD2,'')PAR_ADD2,nvl(PAR_ADD3,'') PAR_ADD3,nvl(PAR_ADD4,'')pAR_ADD4,PINCODE, PHNOS,MOBILENO,NVL(EMAILNO,' ')EMAILNO,BRANCHIND,nvl(SUBBRANCHIND,'NOSUB')SUBBRANCHIND,NVL(GROUPCLIENT,'NOGROUP')GROUPCLIENT " +
                ",NVL(d.DEPOSIT,0) DEPOSIT,NVL(d.COLLATERAL,0)COLLATERAL,RMSREQ,NVL(MOBILENOS,'') MOBILENOS,CATG,NVL(REGIONID,'NOREGION')REGIONID,NVL(RMTLCODE,'NORMCODE')RMTLCODE,REMARKS" +
                ",nvl(DEPOSIT_NSEEQ,0)DEPOSIT_NSEEQ,nvl(COLLATERAL_NSEEQ,0)COLLATERAL_NSEEQ,nvl(DEPOSIT_BSEEQ,0)DEPOSIT_BSEEQ,nvl(COLLATERAL_BSEEQ,0)COLLATERAL_BSEEQ,nvl(DEPOSIT_MCXEQ,0)DEPOSIT_MCXEQ" +
                ",nvl(COLLATERAL_MCXEQ,0)COLLATERAL_MCXEQ,nvl(DEPOSIT_BSEFO,0)DEPOSIT_BSEFO,nvl(COLLATERAL_BSEFO,0)COLLATERAL_BSEFO,nvl(DEPOSIT_NSEFO,0)DEPOSIT_NSEFO" +
                ",nvl(COLLATERAL_NSEFO,0)COLLATERAL_NSEFO,nvl(DEPOSIT_MCXFO,0)DEPOSIT_MCXFO,nvl(COLLATERAL_MCXFO,0)COLLATERAL_MCXFO,nvl(DEPOSIT_MCX,0)DEPOSIT_MCX" +
                ",nvl(COLLATERAL_MCX,0)COLLATERAL_MCX,nvl(DEPOSIT_NCDEX,0)DEPOSIT_NCDEX,nvl(COLLATERAL_NCDEX,0)COLLATERAL_NCDEX,nvl(DEPOSIT_NSECD,0)DEPOSIT_NSECD" +
                ",nvl(COLLATERAL_NSECD,0)COLLATERAL_NSECD,nvl(DEPOSIT_MCXCD,0)DEPOSIT_MCXCD,nvl(COLLATERAL_MCXCD,0)COLLATERAL_MCXCD,nvl(DEPOSIT_BSECD,0)DEPOSIT_BSECD" +
                ",nvl(COLLATERAL_BSECD,0)COLLATERAL_BSECD,NVL(t.OPENPOSALLOWED,0) OPENPOSALLOWED,NVL(t.LOSSALLOWED,0) LOSSALLOWED,nvl(t.alert,'ZZZZZZ') ALERT,upper(NVL(P.SMSSEND,'N')) SMSSEND,NVL(deposit_unreal,0) UNREAL" +
                ",NVL(DEP1,0) DEP1,NVL(DEP2,0) DEP2,NVL(DEP3,0) DEP3" +
                " from RMSC_RMSpartymst p,rmsc_deposit d,RMSC_TEMPATEMAPPINg t where par_code=d.clientcd(+) and par_code=t.clientcd(+) order by par_code", con);
                DataSet dtc = new DataSet();
                // The adapter loads the whole result into memory before any cached client is
                // touched.
                new OracleDataAdapter(cmdParty).Fill(dtc);
                foreach (DataRow dr in dtc.Tables[0].Rows)
                {
                    // The try covers each row separately. A failing conversion or lookup is logged
                    // and the loop moves to the next row. Fields assigned before the failure keep
                    // their new values.
                    try
                    {
                        // Only clients already cached are updated. Party codes with no dictionary
                        // entry are ignored rather than added.
                        if (Variables.cClientMaster.ContainsKey((dr["PAR_CODE"].ToString())))
                        {
                            // The key is looked up again on every assignment. If another thread
                            // removes the entry between ContainsKey and here, the indexer throws
                            // and the per-row catch logs it.
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Collateral_Nseeq = Convert.ToDouble(dr["COLLATERAL_NSEEQ"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Collateral_Bseeq = Convert.ToDouble(dr["COLLATERAL_BSEEQ"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Collateral_Mcxeq = Convert.ToDouble(dr["COLLATERAL_MCXEQ"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Collateral_Bsefo = Convert.ToDouble(dr["COLLATERAL_BSEFO"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Collateral_Nsefo = Convert.ToDouble(dr["COLLATERAL_NSEFO"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Collateral_Mcxfo = Convert.ToDouble(dr["COLLATERAL_MCXFO"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Collateral_Mcx = Convert.ToDouble(dr["COLLATERAL_MCX"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Collateral_Ncdex = Convert.ToDouble(dr["COLLATERAL_NCDEX"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Collateral_Nsecd = Convert.ToDouble(dr["COLLATERAL_NSECD"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Collateral_Mcxcd = Convert.ToDouble(dr["COLLATERAL_MCXCD"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Collateral_Bsecd = Convert.ToDouble(dr["COLLATERAL_BSECD"]);
                            // The overall collateral is taken from the table's COLLATERAL column,
                            // which for some account ids was just rebuilt from the segment sums.
                            // The in-memory segment values are not re-added here.
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Collateral = Convert.ToDouble(dr["COLLATERAL"]);
                        }
                    }
                    catch (Exception ex) { LogWriter.WriteLog(ex); }
                }

                // The connection is closed once the data set is filled. Everything after this
                // works only on in-memory objects.
                con.Close();



                // Runs only when the "CM" parameter is "Y".
                if (Variables.para["CM"] == "Y")
                {
                    foreach (ClientDetail temp in Variables.cClientMaster.Values)
                    {
                        // The cTmCode key is the part of the client code before the first '-'. For
                        // example, "AB12-01" maps to "AB12". Several clients with the same prefix
                        // all write to one entry, so the last one enumerated decides the value.
                        if (Variables.cTmCode.ContainsKey(temp.ClientCode.Split('-')[0]) && Variables.cTmCode.ContainsKey(temp.ClientCode.Split('-')[0]))
                        {
                            // Copies the freshly loaded collateral total across, replacing the
                            // previous value.
                            Variables.cTmCode[temp.ClientCode.Split('-')[0]].Collateral = temp.Collateral;
                        }
                    }
                }



            }
            catch (Exception ex)
            {
                // The exception is logged and then shown in a modal error box with its message.
                // Execution continues after the catch instead of rethrowing.
                LogWriter.WriteLog(ex);
                System.Windows.Forms.MessageBox.Show("Failed to Update Colateral due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reached after the try block whether it finished or was caught, so custom client
            // mapping runs on the values loaded so far.
            CustomClientMaping();
            // The same status text is posted on both the normal path and the caught-exception
            // path.
            LogWriter.UpdateStatusMessage("Update Colateral Sucessfully done");
        }

        /// <summary>
        /// Same database sequence as UpdateCOLLATERAL, but the first update also zero-fills six P_
        /// columns. It copies the deposit side of each row (eleven segment deposits, the overall
        /// DEPOSIT and UNREAL) into cached clients. When CM is enabled, it pushes DEPOSIT rather
        /// than COLLATERAL to cTmCode.
        /// </summary>
        public static void UpdateDeposit()
        {
            OracleConnection con = null;
            OracleCommand cmd = null;
            // Starts at 1 so the duplicate-delete loop executes at least once.
            Int32 n = 1;

            // A new empty dictionary means no row finds a key, so nothing is updated.
            if (Variables.cClientMaster == null)
            {
                Variables.cClientMaster = new ConcurrentDictionary<string, Masters.ClientDetail>();
            }
            // Acquired outside the try, so a failure here skips logging, the message box and
            // CustomClientMaping.
            OracleDataAccess.GetConnection(ref con);
            try
            {
                LogWriter.UpdateStatusMessage("Update Deposit Start Loading");
                LogWriter.WriteLog("Update Deposit Start Loading");
                // Also zero-fills P_CASHMARGIN, P_FO, P_CM, P_FX, P_MCX and P_NCDEX, which the
                // collateral path leaves untouched. The query below does not read these columns.
                cmd = new OracleCommand("UPDATE  RMSC_DEPOSIT SET DEPOSIT=NVL(DEPOSIT,0),COLLATERAL=NVL(COLLATERAL,0),DEPOSIT_NSEEQ=NVL(DEPOSIT_NSEEQ,0),COLLATERAL_NSEEQ=NVL(COLLATERAL_NSEEQ,0),DEPOSIT_BSEEQ=NVL(DEPOSIT_BSEEQ,0),COLLATERAL_BSEEQ=NVL(COLLATERAL_BSEEQ,0),DEPOSIT_MCXEQ=NVL(DEPOSIT_MCXEQ,0),COLLATERAL_MCXEQ=NVL(COLLATERAL_MCXEQ,0),DEPOSIT_BSEFO=NVL(DEPOSIT_BSEFO,0),COLLATERAL_BSEFO=NVL(COLLATERAL_BSEFO,0),DEPOSIT_NSEFO=NVL(DEPOSIT_NSEFO,0),COLLATERAL_NSEFO=NVL(COLLATERAL_NSEFO,0),DEPOSIT_MCXFO=NVL(DEPOSIT_MCXFO,0),COLLATERAL_MCXFO=NVL(COLLATERAL_MCXFO,0),DEPOSIT_MCX=NVL(DEPOSIT_MCX,0),COLLATERAL_MCX=NVL(COLLATERAL_MCX,0),DEPOSIT_NCDEX=NVL(DEPOSIT_NCDEX,0),COLLATERAL_NCDEX=NVL(COLLATERAL_NCDEX,0), DEPOSIT_NSECD=NVL(DEPOSIT_NSECD,0),                           COLLATERAL_NSECD=NVL(COLLATERAL_NSECD,0),                        DEPOSIT_MCXCD=NVL(DEPOSIT_MCXCD,0),COLLATERAL_MCXCD=NVL(COLLATERAL_MCXCD,0),DEPOSIT_BSECD=NVL(DEPOSIT_BSECD,0),COLLATERAL_BSECD=NVL(COLLATERAL_BSECD,0),deposit_unreal=NVL(deposit_unreal,0),P_CASHMARGIN=NVL(P_CASHMARGIN,0),P_FO=NVL(P_FO,0),P_CM=NVL(P_CM,0),P_FX=NVL(P_FX,0),P_MCX=NVL(P_MCX,0),P_NCDEX=NVL(P_NCDEX,0)", con);
                cmd.ExecuteNonQuery();
                //start 08/08/2018 Auto insert data in PARTY MASTER
                cmd = new OracleCommand("INSERT INTO RMSC_RMSPARTYMST(PAR_CODE,PAR_NAME,SHORTNM,BRANCHIND,GROUPCLIENT,REGIONID,RMTLCODE) select  clientid,clientid,clientid,'HO','*GROUP','*REGION','*RM'  from (select  distinct  clientid  from  (select  clientid  from rmsc_branchfile union all  select proclient  from rmsc_branchfile) minus select par_code from rmsc_rmspartymst) WHERE CLIENTID IS NOT NULL", con);
                // Adds any branch-file client or proclient code not yet in the party master, using
                // the code as name and short name. Codes already present are removed by MINUS.
                cmd.ExecuteNonQuery();
                //end                
                //start 10/12/2018 Delete Double entry in rmsc_deposit                
                cmd = new OracleCommand("DELETE FROM RMSC_DEPOSIT WHERE ROWID IN(SELECT MAX(ROWID) FROM rmsc_deposit GROUP BY CLIENTCD HAVING COUNT(*)>1)", con);
                // Repeats until a pass deletes zero rows. Each pass removes one row per duplicated
                // CLIENTCD, so a client with k rows needs k-1 deleting passes plus one final empty
                // pass.
                while (n > 0)
                {
                    n = cmd.ExecuteNonQuery();
                }
                //end
                if (Variables.SegmentWiseDeposit == "Y")
                {
                    // For "9649" only COLLATERAL is recomputed. The DEPOSIT copied below is then
                    // the stored table value, not a segment sum.
                    switch (Variables.AccountId)
                    {
                        case "11250":
                            // DEPOSIT and COLLATERAL are each replaced by the sum of their eleven
                            // segment columns.
                            cmd = new OracleCommand("update rmsc_deposit set depoSit=nvl(deposit_nseeq,0)+nvl(deposit_bseeq,0)+nvl(deposit_mcxeq,0)+nvl(deposit_nsefo,0)+nvl(deposit_bsefo,0)+nvl(deposit_mcx,0)+" +
                                                        "nvl(deposit_ncdex,0)+nvl(deposit_mcxcd,0)+nvl(deposit_nsecd,0)+nvl(deposit_bsecd,0)+nvl(deposit_mcxfo,0),collateral=" +
                                                        "nvl(collateral_nseeq,0)+nvl(collateral_bseeq,0)+nvl(collateral_mcxeq,0)+nvl(collateral_nsefo,0)+nvl(collateral_bsefo,0)+" +
                                                        "nvl(collateral_mcx,0)+nvl(collateral_ncdex,0)+nvl(collateral_mcxcd,0)+nvl(collateral_nsecd,0)+nvl(collateral_bsecd,0)+nvl(collateral_mcxfo,0)", con);
                            cmd.ExecuteNonQuery();
                            break;
                        case "9649":
                            cmd = new OracleCommand("update rmsc_deposit set collateral=nvl(collateral_nseeq,0)+nvl(collateral_bseeq,0)+nvl(collateral_mcxeq,0)+nvl(collateral_nsefo,0)+nvl(collateral_bsefo,0)+" +
                                                        "nvl(collateral_mcx,0)+nvl(collateral_ncdex,0)+nvl(collateral_mcxcd,0)+nvl(collateral_nsecd,0)+nvl(collateral_bsecd,0)+nvl(collateral_mcxfo,0)", con);
                            cmd.ExecuteNonQuery();
                            break;
                        case "11670":
                            cmd = new OracleCommand("update rmsc_deposit set depoSit=nvl(deposit_nseeq,0)+nvl(deposit_bseeq,0)+nvl(deposit_mcxeq,0)+nvl(deposit_nsefo,0)+nvl(deposit_bsefo,0)+nvl(deposit_mcx,0)+" +
                                                        "nvl(deposit_ncdex,0)+nvl(deposit_mcxcd,0)+nvl(deposit_nsecd,0)+nvl(deposit_bsecd,0)+nvl(deposit_mcxfo,0),collateral=" +
                                                        "nvl(collateral_nseeq,0)+nvl(collateral_bseeq,0)+nvl(collateral_mcxeq,0)+nvl(collateral_nsefo,0)+nvl(collateral_bsefo,0)+" +
                                                        "nvl(collateral_mcx,0)+nvl(collateral_ncdex,0)+nvl(collateral_mcxcd,0)+nvl(collateral_nsecd,0)+nvl(collateral_bsecd,0)+nvl(collateral_mcxfo,0)", con);
                            cmd.ExecuteNonQuery();
                            break;
                        case "def":
                            cmd = new OracleCommand("update rmsc_deposit set depoSit=nvl(deposit_nseeq,0)+nvl(deposit_bseeq,0)+nvl(deposit_mcxeq,0)+nvl(deposit_nsefo,0)+nvl(deposit_bsefo,0)+nvl(deposit_mcx,0)+" +
                                                        "nvl(deposit_ncdex,0)+nvl(deposit_mcxcd,0)+nvl(deposit_nsecd,0)+nvl(deposit_bsecd,0)+nvl(deposit_mcxfo,0),collateral=" +
                                                        "nvl(collateral_nseeq,0)+nvl(collateral_bseeq,0)+nvl(collateral_mcxeq,0)+nvl(collateral_nsefo,0)+nvl(collateral_bsefo,0)+" +
                                                        "nvl(collateral_mcx,0)+nvl(collateral_ncdex,0)+nvl(collateral_mcxcd,0)+nvl(collateral_nsecd,0)+nvl(collateral_bsecd,0)+nvl(collateral_mcxfo,0)", con);
                            cmd.ExecuteNonQuery();
                            break;
                        default:
                            break;
                    }
                }

                // Outer joins keep every party row. Missing deposit data comes back as 0, and
                // deposit_unreal is returned under the alias UNREAL.
                OracleCommand cmdParty = new OracleCommand("select " + "PAR_CODE,PAR_NAME,nvl(SHORTNM,PAR_CODE)SHORTNM,nvl(PAR_ADD1,'')PAR_ADD1,nvl(PAR_ADD2,'')PAR_ADD2,nvl(PAR_ADD3,'') PAR_ADD3,nvl(PAR_ADD4,'')pAR_ADD4,PINCODE, PHNOS,MOBILENO,NVL(EMAILNO,' ')EMAILNO,BRANCHIND,nvl(SUBBRANCHIND,'NOSUB')SUBBRANCHIND,NVL(GROUPCLIENT,'NOGROUP')GROUPCLIENT " +
                ",NVL(d.DEPOSIT,0) DEPOSIT,NVL(d.COLLATERAL,0)COLLATERAL,RMSREQ,NVL(MOBILENOS,'') MOBILENOS,CATG,NVL(REGIONID,'NOREGION')REGIONID,NVL(RMTLCODE,'NORMCODE')RMTLCODE,REMARKS" +
                ",nvl(DEPOSIT_NSEEQ,0)DEPOSIT_NSEEQ,nvl(COLLATERAL_NSEEQ,0)COLLATERAL_NSEEQ,nvl(DEPOSIT_BSEEQ,0)DEPOSIT_BSEEQ,nvl(COLLATERAL_BSEEQ,0)COLLATERAL_BSEEQ,nvl(DEPOSIT_MCXEQ,0)DEPOSIT_MCXEQ" +
                ",nvl(COLLATERAL_MCXEQ,0)COLLATERAL_MCXEQ,nvl(DEPOSIT_BSEFO,0)DEPOSIT_BSEFO,nvl(COLLATERAL_BSEFO,0)COLLATERAL_BSEFO,nvl(DEPOSIT_NSEFO,0)DEPOSIT_NSEFO" +
                ",nvl(COLLATERAL_NSEFO,0)COLLATERAL_NSEFO,nvl(DEPOSIT_MCXFO,0)DEPOSIT_MCXFO,nvl(COLLATERAL_MCXFO,0)COLLATERAL_MCXFO,nvl(DEPOSIT_MCX,0)DEPOSIT_MCX" +
                ",nvl(COLLATERAL_MCX,0)COLLATERAL_MCX,nvl(DEPOSIT_NCDEX,0)DEPOSIT_NCDEX,nvl(COLLATERAL_NCDEX,0)COLLATERAL_NCDEX,nvl(DEPOSIT_NSECD,0)DEPOSIT_NSECD" +
                ",nvl(COLLATERAL_NSECD,0)COLLATERAL_NSECD,nvl(DEPOSIT_MCXCD,0)DEPOSIT_MCXCD,nvl(COLLATERAL_MCXCD,0)COLLATERAL_MCXCD,nvl(DEPOSIT_BSECD,0)DEPOSIT_BSECD" +
                ",nvl(COLLATERAL_BSECD,0)COLLATERAL_BSECD,NVL(t.OPENPOSALLOWED,0) OPENPOSALLOWED,NVL(t.LOSSALLOWED,0) LOSSALLOWED,nvl(t.alert,'ZZZZZZ') ALERT,upper(NVL(P.SMSSEND,'N')) SMSSEND,NVL(deposit_unreal,0) UNREAL" +
                ",NVL(DEP1,0) DEP1,NVL(DEP2,0) DEP2,NVL(DEP3,0) DEP3" +
                " from RMSC_RMSpartymst p,rmsc_deposit d,RMSC_TEMPATEMAPPINg t where par_code=d.clientcd(+) and par_code=t.clientcd(+) order by par_code", con);
                DataSet dtc = new DataSet();
                new OracleDataAdapter(cmdParty).Fill(dtc);
                // Rows are processed in PAR_CODE order.
                foreach (DataRow dr in dtc.Tables[0].Rows)
                {
                    // A bad row is logged and skipped. Fields set on that client before the
                    // failure stay changed.
                    try
                    {
                        // Party codes not already cached are skipped, not inserted.
                        if (Variables.cClientMaster.ContainsKey((dr["PAR_CODE"].ToString())))
                        {
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Deposit_Nseeq = Convert.ToDouble(dr["DEPOSIT_NSEEQ"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Deposit_Bseeq = Convert.ToDouble(dr["DEPOSIT_BSEEQ"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Deposit_Mcxeq = Convert.ToDouble(dr["DEPOSIT_MCXEQ"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Deposit_Bsefo = Convert.ToDouble(dr["DEPOSIT_BSEFO"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Deposit_Nsefo = Convert.ToDouble(dr["DEPOSIT_NSEFO"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Deposit_Mcxfo = Convert.ToDouble(dr["DEPOSIT_MCXFO"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Deposit_Mcx = Convert.ToDouble(dr["DEPOSIT_MCX"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Deposit_Ncdex = Convert.ToDouble(dr["DEPOSIT_NCDEX"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Deposit_Nsecd = Convert.ToDouble(dr["DEPOSIT_NSECD"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Deposit_Mcxcd = Convert.ToDouble(dr["DEPOSIT_MCXCD"]);
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Deposit_Bsecd = Convert.ToDouble(dr["DEPOSIT_BSECD"]);
                            // DEPOSIT is read from the table total, which may have just been
                            // rebuilt from the segments for some account ids.
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].Deposit = Convert.ToDouble(dr["DEPOSIT"]);
                            // UNREAL is filled from deposit_unreal, which the first update set to
                            // 0 where it was null.
                            Variables.cClientMaster[(dr["PAR_CODE"].ToString())].UNREAL = Convert.ToDouble(dr["UNREAL"]);
                        }
                    }
                    catch (Exception ex) { LogWriter.WriteLog(ex); }
                }

                // Closed after loading. The remaining work touches only in-memory objects.
                con.Close();



                if (Variables.para["CM"] == "Y")
                {
                    foreach (ClientDetail temp in Variables.cClientMaster.Values)
                    {
                        // Keys cTmCode by the text before the first '-' in the client code. When
                        // several clients share that prefix, the last one enumerated sets the
                        // deposit.
                        if (Variables.cTmCode.ContainsKey(temp.ClientCode.Split('-')[0]) && Variables.cTmCode.ContainsKey(temp.ClientCode.Split('-')[0]))
                        {
                            // Overwrites the cTmCode deposit with the client's freshly loaded
                            // total.
                            Variables.cTmCode[temp.ClientCode.Split('-')[0]].Deposit = temp.Deposit;
                        }
                    }
                }



            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                // Shows the same message text used by the collateral method, with the exception
                // message appended.
                System.Windows.Forms.MessageBox.Show("Failed to Update Colateral due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Called after both success and caught failure, so mapping uses whatever deposits were
            // applied before any error.
            CustomClientMaping();
            // Posted on every path that reaches the end of the method, and uses the same text as
            // the collateral method.
            LogWriter.UpdateStatusMessage("Update Colateral Sucessfully done");
        }
    }
}
