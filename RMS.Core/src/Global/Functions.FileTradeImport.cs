/*
 * Loads start-of-day state into the shared static Variables store. Segment settings come from
 * RMSC_SEGMENT_INFO, and the import and trade-import file lists come from RMSC_FILE_DETAIL. Team
 * deposits are read and written back through an array-bound procedure call. Loadrate1 runs the
 * beginning-of-day sequence: configuration and variables first, then positions from either PS03
 * files or POS depending on the Positionfromps03 setting, then exchange PS03, margin
 * recalculation, holdings and further loaders chosen by app settings and enabled segments. Several
 * steps call ContainsKey on Variables.cSegmentInfo, so LoadSegmentinfo must have created that
 * dictionary first. The database loaders here log failures and show a message box instead of
 * throwing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Data;
using Excel;
using System.IO.Compression;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.ServiceModel;
using Oracle.ManagedDataAccess.Client;
using RMS.Logs;
using RMS.DataAccess;

namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Beginning-of-day sequence. The order matters: configuration and variables are loaded
        /// before any Variables.para lookup, positions are loaded before margins are recalculated,
        /// and holdings come after the margin pass.
        /// </summary>
        public static void Loadrate1()
        {
            loadconfig();
            initilizevar();
            // Customer mapping is loaded here only when the CM parameter is "Y". It is loaded
            // again further down, after LoadTmCode, under the same test.
            if (Variables.para["CM"] == "Y")
            {
                loadCustmapping();
            }
            // The delivery margin rate is needed only when the NSEFO segment was enabled when
            // LoadSegmentinfo ran.
            if (Variables.cSegmentInfo.ContainsKey("NSEFO"))
            {
                loadDeliverymarginrate();
            }
           
            // AppSettingsReader.GetValue throws when the key is absent, unlike the
            // ConfigurationManager.AppSettings lookups below, which return null and simply fail
            // the "Y" test.
            AppSettingsReader apr = new AppSettingsReader();
            LogWriter.WriteLog("38");
            // Currency-derivative rates are copied from NSE to BSE before any position is loaded.
            cdratebf();
            // The flag stays true only while positions are being loaded. It is cleared before the
            // margin recalculation.
            Variables.BODInprogress = true;
            // "Y" takes positions from PS03 files; any other value takes them from POS. DGCX
            // positions follow the same choice when that segment is enabled.
            if ((string)apr.GetValue("Positionfromps03", typeof(string)) == "Y")
            {
                loadPS03();
                if (Variables.cSegmentInfo.ContainsKey("DGCX"))
                {
                    loadDGCXPS03();
                }
                LogWriter.WriteLog("PS03");
            }
            else
            {
                loadPOS();
                if (Variables.cSegmentInfo.ContainsKey("DGCX"))
                {
                    loadDGCXPOS();
                }
            }
            // Exchange PS03 positions are loaded on both branches.
            loadExchPS03();
            if (Variables.cSegmentInfo.ContainsKey("DGCX"))
            {
                loadDGCXExchPS03();
            }
            Variables.BODInprogress = false;
            // The brought-forward margin is recalculated before the regular margin, and both
            // passes are tagged "BOD".
            RecalculateMarginBF("BOD");
            RecalculateMargin("BOD");
            LogWriter.WriteLog("29");
           
            loadHolding();
            LogWriter.WriteLog("30");
           

            LogWriter.WriteLog("34");

            // Rebuilds net positions over the range from the last arbitrage clearing date to the
            // business date.
            if (ConfigurationManager.AppSettings["ARBITPOSITIONDTRNG"] == "Y")
            {
                LogWriter.WriteLog("Datarangeposition");
                RMS.Import.UpdatefromDatabase.UpdateNetposDtrng(Variables.LastArbitclgDate, Variables.BusinessDate, DateTime.Now, DateTime.Now, "DTRNG", true,null);
            }

            // Sets the current expiry only when NSE F&O rates exist; otherwise CurrentExpiry keeps
            // its previous value.
            if (Variables.cNSEFORateSymbol.Count > 0)
            {
                // Selects NIFTY contracts whose OptionType is "FX" and orders them by expiry, so
                // the first element holds the nearest expiry.
                Rate.NSEFORate[] clr = Variables.cNSEFORateSymbol.Values.Where(x => x.Symbol == "NIFTY" && x.OptionType == "FX").OrderBy(x => x.ExpiryDate).ToArray();
                if (clr != null && clr.Length != 0)
                {
                    DateTime minExpiryDate = clr[0].ExpiryDate;
                    // The "ddMMyyyy" format writes day, month and four-digit year with no
                    // separators, for example 05 then 03 then the year.
                    Variables.CurrentExpiry = minExpiryDate.ToString("ddMMyyyy");
                }
                else
                {
                    // When no NIFTY "FX" contract exists, today's date stands in as the current
                    // expiry.
                    DateTime Currentexp = DateTime.Now.Date;
                    Variables.CurrentExpiry = Currentexp.ToString("ddMMyyyy");
                }
            }
            // The analysis path first updates date-range positions, then uploads positions, then
            // loads the margin analysis, in that order.
            if (ConfigurationManager.AppSettings["ANALYSIS"] == "Y")
            {
                LogWriter.WriteLog("ANALYSIS");
                RMS.Import.UpdatefromDatabase.UpdateNetposDtrngGaldatec();
                UploadPosition();
                LoadMarginAnalysis();
            }
            if (Variables.para["CM"] == "Y")
            {
                LoadTmCode();
                loadCustmapping();
            }
            LoadTeamAlert();
            loadselfmobile();
            loadMenuData();
            // An empty string is passed as the argument to LoadCashMargin.
            LoadCashMargin(string.Empty);
            // With CCMARGIN "Y", pledge values are keyed on the current business date in
            // "dd-MMM-yyyy" form. Otherwise they are keyed on the previous NSEFO business date in
            // "ddMMMyyyy" form, which requires PrevBusinessDate to hold an "NSEFO" entry.
            if (ConfigurationManager.AppSettings["CCMARGIN"] == "Y")
            {
                Loadpledgevalueccmargin(Variables.BusinessDate.Date.ToString("dd-MMM-yyyy"), true);
            }
            else
            {
                Loadpledgevalue(Variables.PrevBusinessDate["NSEFO"].ToString("ddMMMyyyy"), true);
            }
        }
        /// <summary>
        /// Copies LTP and previous close from NSE currency-derivative rates onto BSE entries that
        /// share the same key. This runs only when CD clearing is "NSCCL" and both rate
        /// dictionaries exist.
        /// </summary>
        public static void cdratebf()
        {
            if (Variables.clg != null
                && Variables.clg.ContainsKey("CD")
                && Variables.clg["CD"] == "NSCCL"
               && Variables.cBSECDRateSymbol != null && Variables.cNSECDRateSymbol != null)
            {
                // Keys present only in the NSE dictionary are skipped, and BSE entries with no NSE
                // match keep their own prices.
                foreach (string cd in Variables.cNSECDRateSymbol.Keys)
                {
                    if (Variables.cBSECDRateSymbol.ContainsKey(cd))
                    {
                        Variables.cBSECDRateSymbol[cd].Ltp = Variables.cNSECDRateSymbol[cd].Ltp;
                        Variables.cBSECDRateSymbol[cd].PreclosePrice = Variables.cNSECDRateSymbol[cd].PreclosePrice; 
                    }
                }
            }
        }
        /// <summary>
        /// Returns the configured value for the key, or "N". When the key is absent, GetValue
        /// throws; the error is logged and "N" is returned, so callers cannot tell a missing key
        /// from one set to "N".
        /// </summary>
        public static string appvalue(string key)
        {
            String apVal = "N";
            AppSettingsReader apr = new AppSettingsReader();
            try
            {
                apVal = (String)apr.GetValue(key, typeof(String));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog("appvalue  " + ex.Message);
            }
            if (apVal != "N")
            {
                return apVal;
            }
            return "N";
        }
        /// <summary>
        /// Rebuilds the segment and exchange-alert dictionaries from enabled rows of
        /// RMSC_SEGMENT_INFO. Any previous contents are dropped as soon as the method starts.
        /// </summary>
        public static void LoadSegmentinfo()
        {
            OracleConnection conn = null;
            RMS.Masters.SegmentInfo clobj = null;
            // Both dictionaries are replaced before the query runs, so a failed query leaves them
            // empty rather than stale.
            Variables.cSegmentInfo = new ConcurrentDictionary<string, RMS.Masters.SegmentInfo>();
            Variables.cExchangeAlert = new ConcurrentDictionary<string, RMS.Communication.AlertGenerator>();
            OracleDataAccess.GetConnection(ref conn);
            try
            {
                LogWriter.UpdateStatusMessage("Segment Info Start Loading");
                // The decode calls turn a null or zero deposit into 1. NVL supplies the other
                // defaults, for example 5 for AWAYFROMMARKET and TIMETOCHECK and 500000 for
                // LARGETRADE.
                OracleCommand objcmd = new OracleCommand("select  SEGMENT_NAME,SEGMENT_TYPE,decode(nvl(EXCHDEPOSIT,0),0,1,nvl(EXCHDEPOSIT,0)) EXCHDEPOSIT,decode(nvl(EXCHDEPOSIT_NONCASH,0),0,1,nvl(EXCHDEPOSIT_NONCASH,0)) EXCHDEPOSIT_NONCASH,nvl(AWAYFROMMARKET,5)AWAYFROMMARKET,nvl(largeTrade,500000)LARGETRADE,NVL(STTJOB,0)STTJOB,NVL(STTDEL,0)STTDEL ,NVL(SMSOFTRADEREQ,'N')SMSOFTRADEREQ,NVL(alertreq,'N') ALERTREQ,nvl(TIMETOCHECK,5)TIMETOCHECK,MEMBERID,FTPUSERID,FTPPASSWORD,NVL(MINLIQUIDNETWORTH,'5000000')MINLIQUIDNETWORTH,NVL(PROCODE,'SELF')PROCODE,NVL(POSITIONALERT,'N')POSITIONALERT,NVL(EXCHALERT,'N')EXCHALERT,NVL(ASM,0)ASM from RMSC_SEGMENT_INFO where enabled='1'", conn);
                DataSet ds = new DataSet();
                OracleDataAdapter adp = new OracleDataAdapter(objcmd);
                adp.Fill(ds);

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    clobj = new RMS.Masters.SegmentInfo();
                    clobj.Segment = row["SEGMENT_NAME"].ToString();
                    clobj.Segment_Type = row["SEGMENT_TYPE"].ToString();
                    clobj.ExchangeDeposit = Convert.ToDecimal(row["EXCHDEPOSIT"].ToString());
                    clobj.AwayfromMarket = Convert.ToDecimal(row["AWAYFROMMARKET"].ToString());
                    clobj.LargeTrade = Convert.ToDecimal(row["LARGETRADE"].ToString());
                    clobj.Deposit_NonCash = Convert.ToDecimal(row["EXCHDEPOSIT_NONCASH"].ToString());
                    clobj.MinLiquidNetworth = Convert.ToDecimal(row["MINLIQUIDNETWORTH"].ToString());
                    // STT rates are stored as percentages and are divided by 100 here, so a stored
                    // 0.1 becomes 0.001.
                    clobj.sttjob = Convert.ToDouble(row["STTJOB"].ToString()) / 100;
                    clobj.sttdel = Convert.ToDouble(row["STTDEL"].ToString()) / 100;
                    clobj.TimeToCheck = Convert.ToInt32(row["TIMETOCHECK"].ToString());
                    clobj.LastTradeTime = null;
                    clobj.Enable = 'Y';
                    clobj.SMSOFTRADEREQ = row["SMSOFTRADEREQ"].ToString();
                    clobj.AlertReq = row["ALERTREQ"].ToString();
                    clobj.Memberid = row["MEMBERID"].ToString();
                    clobj.Ftpuserid = row["FTPUSERID"].ToString();
                    clobj.FtpPassword = row["FTPPASSWORD"].ToString();
                    clobj.procode = row["PROCODE"].ToString();
                    clobj.PositionAlert = row["POSITIONALERT"].ToString();
                    clobj.ExchangeAlert = row["EXCHALERT"].ToString();
                    clobj.SpreadBefifit = 0.00m;
                    clobj.ASM = Convert.ToDouble(row["ASM"].ToString());
                    // The SQL only replaces a null TIMETOCHECK. A stored zero is raised to 5 here,
                    // so the check interval is never zero.
                    if (clobj.TimeToCheck == 0)
                    {
                        clobj.TimeToCheck = 5;
                    }

                    // If two rows share a segment name, the first row is kept and later ones are
                    // ignored.
                    if (!Variables.cSegmentInfo.ContainsKey(clobj.Segment))
                    {
                        Variables.cSegmentInfo.TryAdd(clobj.Segment, clobj);
                    }
                    // Alert generators are keyed by segment name joined with segment type, so one
                    // segment with two types gets two generators.
                    if (!Variables.cExchangeAlert.ContainsKey(clobj.Segment + clobj.Segment_Type))
                    {
                        Variables.cExchangeAlert.TryAdd(clobj.Segment + clobj.Segment_Type, new RMS.Communication.AlertGenerator(clobj.Segment, clobj.Segment_Type));
                    }
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                // After a failure the dictionaries may hold only the rows processed before the
                // exception. The success status below is posted on this path too.
                System.Windows.Forms.MessageBox.Show("Failed to loadSegment Info due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            LogWriter.UpdateStatusMessage("Segment Info  Sucessfully Loaded");


        }
        /// <summary>
        /// Builds the file-import list and the trade-import list once each. On later calls, only
        /// ImportLock is reset to true on every existing import entry; the trade list is left
        /// untouched.
        /// </summary>
        public static void loadFileimportandTradeImport()
        {
            string strQuery = "SELECT FILEID,IMPORTED,DESCRIPTION,FILEPATH||FILENAME FILEPATH ,NVL(PROGRESS,0) PROGRESS,STATUS FROM RMSC_FILE_DETAIL,RMSC_SEGMENT_INFO WHERE SEGMENT_ID=SEGMENTID AND MODULE='IMPORT' AND  ENABLED='1' ORDER BY FILEID";
            string strQuery1 = "SELECT FILEID,IMPORTED,DESCRIPTION,FILEPATH||FILENAME FilePath ,nvl(FILESIZE,0)FILESIZE, nvl(FILESIZEREAD,0) FILESIZEREAD,''as ThreadRunning,SEGMENT_NAME,DBNAME,password2 FROM RMSC_FILE_DETAIL,RMSC_SEGMENT_INFO WHERE SEGMENT_ID=SEGMENTID AND MODULE='TRADEIMP' AND  ENABLED='1' AND  NVL(ENABLE,'Y')='Y' ORDER BY FILEID";
            string[] str1;
            string tempfile;
            // The list is created before the query, so a failed query leaves an empty but non-null
            // list and later calls do not retry the load.
            if (Variables.objlist == null)
            {
                Variables.objlist = new List<RMS.Import.clImportMaster>();
                OracleConnection conn = null;
                OracleDataAccess.GetConnection(ref conn);
                DataSet dsFile = new DataSet();
                try
                {
                    OracleDataAdapter objAdp = new OracleDataAdapter(strQuery, conn);
                    objAdp.Fill(dsFile, "Span");
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                // When the fill fails, no "Span" table exists and an empty table is used, giving
                // zero entries.
                foreach (DataRow row in (dsFile.Tables["Span"] ?? new DataTable()).Rows)
                {
                    RMS.Import.clImportMaster clobj = new RMS.Import.clImportMaster();
                    clobj.FileId = int.Parse(row["FILEID"].ToString());
                    clobj.FileName = row["FILEPATH"].ToString();
                    clobj.Imported = RMS.Import.BoolParser.GetValue(row["IMPORTED"].ToString());
                    clobj.Description = row["DESCRIPTION"].ToString();
                    clobj.Importstatus = row["STATUS"].ToString();
                    clobj.ProgressBar = short.Parse(row["PROGRESS"].ToString());
                    clobj.ImportLock = true;
                    // A path such as "dir\F_#ddMMyyyy#.csv" splits on '#' into three parts. Part
                    // one is a date format, and "#ddMMyyyy#" is replaced by a date written in that
                    // format.
                    str1 = row["FILEPATH"].ToString().Split('#');
                    if (str1.Length > 1)
                    {
                        tempfile = row["FILEPATH"].ToString();
                        // Import files carry the previous business day's date. On a Monday that is
                        // three days back, the Friday; on other days it is one day back.
                        if (Variables.BusinessDate.DayOfWeek == DayOfWeek.Monday)
                        {
                            clobj.FileName = tempfile.Replace("#" + str1[1] + "#", Variables.BusinessDate.AddDays(-3).ToString(str1[1]));
                        }
                        else
                        {
                            clobj.FileName = tempfile.Replace("#" + str1[1] + "#", Variables.BusinessDate.AddDays(-1).ToString(str1[1]));
                        }
                    }
                    else
                    {
                        clobj.FileName = row["FILEPATH"].ToString();
                    }
                    Variables.objlist.Add(clobj);
                }
            }
            else
            {
                foreach (RMS.Import.clImportMaster clobj in Variables.objlist)
                {
                    clobj.ImportLock = true;
                }
            }
            if (Variables.objtrade == null)
            {
                Variables.objtrade = new List<RMS.Import.clTradeImportMaster>();
                DataSet ds = new DataSet();
                OracleConnection conn = null;
                OracleDataAccess.GetConnection(ref conn);
                OracleCommand cmd = new OracleCommand();
                cmd.CommandType = CommandType.Text;
                // Marks every row of RMSC_FILE_DETAIL as imported before the trade list is read,
                // since no WHERE clause limits it. The IMPORTED values read below therefore
                // reflect this update unless it failed. The import list above is read before this
                // update.
                cmd.CommandText = "update  rmsc_file_detail set imported='Y'";
                try
                {
                    cmd.Connection = conn;
                    cmd.ExecuteNonQuery(); 
                    OracleDataAdapter objAdp = new OracleDataAdapter(strQuery1, conn);
                    objAdp.Fill(ds, "Trade");
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    LogWriter.WriteLog(ex);
                }
                // As above, a failed fill yields an empty table and an empty but non-null trade
                // list.
                foreach (DataRow row in (ds.Tables["Trade"] ?? new DataTable()).Rows)
                {
                    RMS.Import.clTradeImportMaster TradeData = new RMS.Import.clTradeImportMaster();
                    TradeData.FileId = int.Parse(row["FileId"].ToString());
                    TradeData.FilePath = row["FilePath"].ToString();
                    TradeData.Refresh = RMS.Import.BoolParser.GetValue(row["IMPORTED"].ToString());
                    // FILESIZEREAD counts the bytes read; the importer keeps the offset of the last
                    // one (ReadFile goes on from the next), so a fresh file starts at -1.
                    TradeData.FileImported = Convert.ToInt64(row["FILESIZEREAD"].ToString()) - 1;
                    TradeData.FileSize = Convert.ToInt64(row["FileSize"].ToString());
                    TradeData.Description = row["DESCRIPTION"].ToString();
                    TradeData.ThreadRunning = false;
                    str1 = row["FilePath"].ToString().Split('#');
                    if (str1.Length > 1)
                    {
                        tempfile = row["FilePath"].ToString();
                        // Trade files use the current business date itself for the '#format#'
                        // token, not the previous day.
                        TradeData.FilePath = tempfile.Replace("#" + str1[1] + "#", Variables.BusinessDate.ToString(str1[1]));
                    }
                    else
                    {
                        TradeData.FilePath = row["FilePath"].ToString();
                    }
                    // When DBNAME is null, the fixed name ZENDETIA is used.
                    if (!(System.DBNull.Value.Equals(row["DBNAME"])))
                        TradeData.Dbname = row["DBNAME"].ToString();
                    else
                        TradeData.Dbname = "ZENDETIA";
                    if (!(System.DBNull.Value.Equals(row["password2"])))
                        TradeData.dbPassword = row["password2"].ToString();
                    else
                        TradeData.dbPassword = "<db-password>";
                    // Every trade entry gets the same database user, whatever the row holds.
                    TradeData.dbUser = "SYSADM";
                    Variables.objtrade.Add(TradeData);
                }
            }
        }
        /// <summary>
        /// Refreshes team deposits. Existing deposit rows for the teams are deleted first, then
        /// each team row is re-posted through RMSC_segmentwisedeposit in one array-bound call.
        /// </summary>
        public static void loadTeamMaster()
        {

            OracleConnection conn = null;
            OracleCommand objcmd = null;
            OracleDataAccess.GetConnection(ref conn);
            try
            {
                LogWriter.UpdateStatusMessage("Team Deposit updating");
                // The match is case-insensitive because both clientcd and team are upper-cased.
                // Clients whose code equals a team name lose their deposit rows too.
                objcmd = new OracleCommand("delete  from rmsc_deposit where upper(clientcd) in(select distinct upper(team) from RMSC_teamdeposit)", conn);
                objcmd.ExecuteNonQuery();

                // Cash and non-cash deposits are summed with nulls counted as zero; for example,
                // 100 and null give 100.
                objcmd = new OracleCommand("select segment,team,nvl(deposit,0)+nvl(noncashdeposit,0) deposit from RMSC_teamdeposit", conn);
                DataSet ds = new DataSet();
                OracleDataAdapter adp = new OracleDataAdapter(objcmd);
                adp.Fill(ds);
                // The three arrays are sized to the row count and filled in the same order, so
                // index k refers to the same team in each.
                string[] teamcode = new string[ds.Tables[0].Rows.Count];
                string[] depamt = new string[ds.Tables[0].Rows.Count];
                string[] parameterSegment = new string[ds.Tables[0].Rows.Count];
                int k = 0;
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    teamcode[k] = row["TEAM"].ToString().Trim();
                    parameterSegment[k] = row["SEGMENT"].ToString().Trim();
                    depamt[k] = row["DEPOSIT"].ToString().Trim();
                    k++;
                }
                // With no team rows, the procedure is never called and only the delete takes
                // effect.
                if (k > 0)
                {

                    // The select command object is reused. Its text is replaced and parameters are
                    // added, and with BindByName the parameters match by name rather than by
                    // order.
                    objcmd.CommandType = CommandType.Text;
                    objcmd.Connection = conn;
                    objcmd.BindByName = true;
                    objcmd.Parameters.Add("pdepCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = teamcode;
                    objcmd.Parameters.Add("pdepAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = depamt;
                    objcmd.Parameters.Add("pSEGMENT", OracleDbType.Varchar2, ParameterDirection.Input).Value = parameterSegment;
                    // ArrayBindCount makes one ExecuteNonQuery run the block once per array
                    // element, k times, each with the same trailing 0.00 argument.
                    objcmd.ArrayBindCount = k;
                    objcmd.CommandText = " begin RMSC_segmentwisedeposit(:pSEGMENT,:pdepCODE,:pdepAmt,0.00); end;";
                    objcmd.ExecuteNonQuery();
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                System.Windows.Forms.MessageBox.Show("Failed to load User Master due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The connection is closed on the error path as well.
                conn.Close();
            }
            LogWriter.UpdateStatusMessage("Client User  Master Sucessfully Loaded");

        }



    }
}
