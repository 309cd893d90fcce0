/*
 * Loads reference data from Oracle into shared static collections on Variables: a high-risk code
 * list, charge rows, a segment-to-database-link map, illiquid lookups and alert definitions. It
 * also saves and restores market-picture profiles in an XML file under the working directory's
 * Profiles folder, and builds the day's download list from RMSMAIN.XML. Each loader gets a
 * connection from OracleDataAccess.GetConnection, fills a DataSet and copies the rows into its
 * collection. Failures are logged through LogWriter and, in most methods, shown in a message box
 * rather than thrown. LoadData loads cSegmentInfo and cAdjContracts1 first when they are null, and
 * reads PrevBusinessDate once for each segment.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net.Http.Headers;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Excel;
using Oracle.ManagedDataAccess.Client;
using RMS.Communication;
using RMS.DataAccess;
using RMS.Global;
using RMS.Import;
using RMS.Logs;
using RMS.Masters;
using RMS.Rate;
using RMS.Reports;
namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Rebuilds Variables.cHighRiskisin from the query below. An existing list is cleared and
        /// refilled rather than replaced, so callers holding a reference to it see the new
        /// contents.
        /// </summary>
        public static void loadHighRisScrip()
        {
            try
            {
                OracleConnection logindb = null;
                DataSet Highrisk = new DataSet();
                OracleDataAccess.GetConnection(ref logindb);
                OracleCommand myCommand = new OracleCommand();
                myCommand.CommandType = CommandType.Text;

                // Under UNION ALL the result column takes its name from the first SELECT, so BSE
                // symbols that share a scrip code with a high-risk ISIN, and NSE symbols whose
                // ISIN is high-risk, all come back under ISINCODE. The outer DISTINCT removes
                // repeats. The list therefore mixes ISIN codes and symbols.
                string df = @"SELECT DISTINCT ISINCODE
                            FROM 
                                (SELECT  DISTINCT isincode 
                                  FROM RMSC_SPANBSERATE 
                                  WHERE ISINCODE IN(SELECT ISIN FROM RMSC_HIGHRISKISIN) AND groupcd!='DO'
                                  UNION ALL 
                                    SELECT DISTINCT SYMBOL FROM RMSC_SPANBSERATE WHERE SCRIPCD IN (SELECT  DISTINCT SCRIPCD 
                                  FROM RMSC_SPANBSERATE 
                                  WHERE ISINCODE IN(SELECT ISIN FROM RMSC_HIGHRISKISIN) AND groupcd!='DO')
                                    UNION ALL 
                                    SELECT DISTINCT SYMBOL FROM RMSC_SPANNSERATE WHERE ISINCODE IN(SELECT ISIN FROM RMSC_HIGHRISKISIN))";

                myCommand.CommandText = df;
                try
                {
                    myCommand.Connection = logindb;

                    // The statement runs once here through the command. The adapter on the next
                    // line runs the same text again, and that second run is the one that fills the
                    // dataset.
                    myCommand.ExecuteNonQuery();
                    OracleDataAdapter ddda = new OracleDataAdapter(df, logindb);
                    ddda.Fill(Highrisk, "Trade");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    LogWriter.WriteLog(ex);
                }
                // If the fill above failed, the inner catch has already reported it. No "Trade"
                // table then exists, so reading its Rows throws, and the outer catch shows a
                // second message.
                if (Variables.cHighRiskisin == null)
                {
                    Variables.cHighRiskisin = new List<string>();
                    foreach (DataRow dr in Highrisk.Tables["Trade"].Rows)
                    {
                        Variables.cHighRiskisin.Add(dr["ISINCODE"].ToString());

                    }
                }
                else
                {
                    Variables.cHighRiskisin.Clear();
                    foreach (DataRow dr in Highrisk.Tables["Trade"].Rows)
                    {
                        Variables.cHighRiskisin.Add(dr["ISINCODE"].ToString());

                    }

                }


            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to load high risk crip due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Reads charge rows for each template and passes every row to ChargeMaster. The instance
        /// is not kept here, so anything the load achieves comes from what that constructor does
        /// with the row.
        /// </summary>
        public static void LoadChageMaster()
        {
            OracleConnection logindb = null;
            DataSet Highrisk = new DataSet();
            OracleDataAccess.GetConnection(ref logindb);

            LogWriter.UpdateStatusMessage(@"Charge Master  Start Loading");
            try
            {
                // The first branch uses CLIENTCD as the template id, for mapped templates with
                // RECTYPE 1. The second adds the rows stored under TEMPID 'ZZZZZZ' as they are.
                // The description is rewritten so that "BROKERAGE FUTURE" becomes "BROKERAGEFX"
                // and "BROKERAGE OPTION" becomes "BROKERAGE". A null CHARGES value becomes 0.00.
                string ccqry = "select  CLIENTCD TEMPID,REPLACE(REPLACE(CHARGEDESC,' FUTURE','FX'),' OPTION','') CHARGEDESC,NVL(CHARGES,0.00)CHARGES from  RMSC_CHARGEMASTER,RMSC_TEMPATEMAPPING WHERE TEMPID=TEMPLETID AND RECTYPE=1 " +
                                "UNION ALL " +
                                "SELECT TEMPID,REPLACE(REPLACE(CHARGEDESC,' FUTURE','FX'),' OPTION','') CHARGEDESC,NVL(CHARGES,0.00)CHARGES  FROM  RMSC_CHARGEMASTER WHERE TEMPID='ZZZZZZ'";
                OracleDataAdapter ddd = new OracleDataAdapter(new OracleCommand(ccqry, logindb));
                ddd.Fill(Highrisk, "Charge");
                foreach (DataRow dr in Highrisk.Tables["Charge"].Rows)
                {
                    // Rows are handled in query order. Any row that makes the constructor throw
                    // ends the loop, and the catch below reports it.
                    ChargeMaster chrRec = new ChargeMaster(dr);
                }



            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                MessageBox.Show("Charge Master  due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // This status line is written whether or not the load above raised an exception.
            LogWriter.UpdateStatusMessage(@"Charge Master Sucessfully Loaded");
        }
        /// <summary>
        /// Replaces Variables.cDblink with a new map keyed by segment name. Each entry holds the
        /// database host and password read from the schema's database links, and a local-database
        /// override can be applied.
        /// </summary>
        public static void LoadDblink()
        {
            OracleConnection logindb = null;
            DataSet Highrisk = new DataSet();
            OracleDataAccess.GetConnection(ref logindb);
            Variables.cDblink = new ConcurrentDictionary<string, Databaselink>();
            LogWriter.UpdateStatusMessage(@"Dblink  Start Loading");
            try
            {


                // Links are matched to segments where the upper-cased, trimmed host equals DBNAME,
                // and only SYSADM links are read. PASSWORD2 is used when PASSWORD is null.
                OracleDataAdapter ddd = new OracleDataAdapter(new OracleCommand("SELECT DISTINCT DATABASE,SEGMENT_NAME,PASSWORD FROM(" +
                                "SELECT distinct   upper(trim(host)) DATABASE, SEGMENT_NAME, nvl(PASSWORD,PASSWORD2) PASSWORD from user_DB_LINKS,RMSC_SEGMENT_INFO WHERE DBNAME=upper(trim(host)) AND USERNAME='SYSADM') ", logindb));
                ddd.Fill(Highrisk, "dblink");
                foreach (DataRow dr in Highrisk.Tables["dblink"].Rows)
                {
                    Databaselink DL = new Databaselink();
                    DL.Segment = dr["SEGMENT_NAME"].ToString();
                    DL.DatabaseName = dr["DATABASE"].ToString();
                    DL.Password = dr["PASSWORD"].ToString();
                    // A row is kept if either its password or its database name is non-empty.
                    // TryAdd keeps the first row seen for a segment, so later rows for the same
                    // segment are dropped.
                    if (DL.Password != String.Empty || DL.DatabaseName != String.Empty)
                    {
                        Variables.cDblink.TryAdd(DL.Segment, DL);
                    }

                }

                // When the "SELF" parameter is "Y", the "FO" segment points at the application's
                // own database (Variables.Db and Variables.passwd). This overwrites a link found
                // above, or adds one if none was found.
                if (Variables.para["SELF"] == "Y")
                {
                    if (Variables.cDblink.ContainsKey("FO"))
                    {
                        Variables.cDblink["FO"].DatabaseName = Variables.Db;
                        Variables.cDblink["FO"].Password = Variables.passwd;
                    }
                    else
                    {
                        Databaselink DL = new Databaselink();
                        DL.Password = Variables.passwd;
                        DL.DatabaseName = Variables.Db;
                        DL.Segment = "FO";
                        Variables.cDblink.TryAdd(DL.Segment, DL);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                MessageBox.Show("Charge Master  due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            LogWriter.UpdateStatusMessage(@"Dblink Sucessfully Loaded");
        }

        /// <summary>
        /// Writes every profile in Variables.cMarketPicture to Profiles\MarketPicture.xml in the
        /// layout LoadMarketPictureProfiles reads back: root, Profiles, Profile, Name, then one
        /// Scrip element with Segment and Token for each entry.
        /// </summary>
        public static void SaveUpdateMarketPictureProfiles()
        {
            // The lock keeps two saves from writing the same file at once. Loading does not take
            // this lock.
            lock (_SyncObjMktPicProfile)
            {
                try
                {
                    string MarketPictureFile = Directory.GetCurrentDirectory() + "\\Profiles";

                    string fileName = "MarketPicture.xml";
                    if (!Directory.Exists(MarketPictureFile))
                        Directory.CreateDirectory(MarketPictureFile);
                    // Before overwriting, the current file is copied to a backup whose name
                    // carries a day-month-year-hour-minute-second stamp. Two saves within the same
                    // second would produce the same backup name, and File.Copy then throws, which
                    // the catch below only logs.
                    if (File.Exists(MarketPictureFile + "\\" + fileName))
                        File.Copy(MarketPictureFile + "\\" + fileName, MarketPictureFile + "\\MarketPicture_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".bak");

                    // The false argument truncates the file. If cMarketPicture is null, the result
                    // is an empty root element, and reloading that file adds no profiles.
                    TextWriter filedump = new StreamWriter(MarketPictureFile + "\\" + fileName, false);
                    filedump.WriteLine(@"<?xml version=""1.0""?>");
                    filedump.WriteLine(@"<root>");
                    if (Variables.cMarketPicture != null)
                    {

                        filedump.WriteLine(@"	<Profiles>");
                        foreach (string sProfile in Variables.cMarketPicture.Keys)
                        {

                            filedump.WriteLine(@"		<Profile>");
                            // Only the profile name is XML-escaped. Segment and token are written
                            // as they are.
                            filedump.WriteLine(@"			<Name>" + System.Security.SecurityElement.Escape(sProfile) + @"</Name>");
                            foreach (MarketPicture msg in Variables.cMarketPicture[sProfile].Values)
                            {

                                // The Segment and Token element names here must match the names
                                // LoadMarketPictureProfiles selects.
                                filedump.WriteLine(@"			<Scrip><Segment>" + msg.Segment + @"</Segment><Token>" + msg.Token + @"</Token></Scrip>");
                            }
                            filedump.WriteLine(@"		</Profile>");
                        }
                        filedump.WriteLine(@"	</Profiles>");

                    }


                    filedump.WriteLine(@"</root>");
                    filedump.Close();
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex);
                }

            }

        }
        /// <summary>
        /// Rebuilds market-picture entries from Profiles\MarketPicture.xml. If the file does not
        /// exist, it returns quietly after making sure the folder exists.
        /// </summary>
        public static void LoadMarketPictureProfiles()
        {
            string strPath = "";
            string fileName;
            XmlDocument doc = new XmlDocument();
            try
            {
                strPath = Directory.GetCurrentDirectory() + "\\Profiles";

                fileName = "MarketPicture.xml";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                if (File.Exists(strPath + "\\" + fileName))
                    doc.Load(strPath + "\\" + fileName);
                else
                    return;
                MarketPicture DriverRec = null;
                foreach (XmlNode node in doc.SelectNodes("/root/Profiles/Profile"))
                {
                    // A Profile without a Name node, or a Scrip without Segment or Token, throws a
                    // NullReferenceException. The load then stops at that point; profiles already
                    // processed stay initialised, and the catch reports the error.
                    string pname = node.SelectSingleNode("Name").InnerText;
                    foreach (XmlNode snode in node.SelectNodes("Scrip"))
                    {
                        DriverRec = new MarketPicture();
                        string segment = snode.SelectSingleNode("Segment").InnerText;
                        int token;
                        // A token that isn't an integer becomes 0 rather than skipping the scrip.
                        if (!int.TryParse(snode.SelectSingleNode("Token").InnerText, out token))
                            token = 0;
                        // The record is not stored here. Any registration under the profile name
                        // happens inside Init, called with mode "A".
                        DriverRec.Init(pname, segment, token, "A");
                    }
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show("Failed to load Market Picture to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                LogWriter.WriteLog(ex);
            }
        }
        /// <summary>
        /// Refills two illiquid-scrip lookups from rmsc_ILLIQUIDMST. One is keyed by segment plus
        /// symbol, the other by ISIN, and both are cleared first so the tables mirror the current
        /// rows.
        /// </summary>
        public static void loadilliquid()
        {
            OracleConnection logindb = null;

            // The existing dictionaries are reused when present, so other code holding them sees
            // the refreshed contents.
            if (Variables.cIlliquiedSymbol == null)
            {
                Variables.cIlliquiedSymbol = new ConcurrentDictionary<string, illiquied>();
            }
            Variables.cIlliquiedSymbol.Clear();
            if (Variables.cIlliquiedIsin == null)
            {
                Variables.cIlliquiedIsin = new ConcurrentDictionary<string, illiquied>();
            }

            Variables.cIlliquiedIsin.Clear();
            OracleDataAccess.GetConnection(ref logindb);

            try
            {
                LogWriter.UpdateStatusMessage(@"Illiquied Master Start Loading");

                OracleCommand myCommand = new OracleCommand(@"select EXCHANGE,SYMBOL,ISIN from rmsc_ILLIQUIDMST", logindb);
                DataSet DS = new DataSet();
                OracleDataAdapter DA = new OracleDataAdapter(myCommand);
                DA.Fill(DS);

                foreach (DataRow dr in DS.Tables[0].Rows)
                {
                    illiquied ill = new illiquied();
                    ill.Segment = dr["EXCHANGE"].ToString().Trim();
                    ill.Symbol = dr["SYMBOL"].ToString().Trim();
                    ill.Isin = dr["ISIN"].ToString().Trim();

                    // The key is the trimmed exchange joined directly to the trimmed symbol:
                    // exchange "NSE" with symbol "ABC" gives "NSEABC". The first row for a key
                    // wins, and later duplicates are ignored.
                    if (!Variables.cIlliquiedSymbol.Keys.Contains(ill.Segment + ill.Symbol))
                    {
                        Variables.cIlliquiedSymbol.TryAdd(ill.Segment + ill.Symbol, ill);
                    }

                    // Rows that share an ISIN keep only the first row's record. A blank ISIN
                    // becomes one entry under the empty key.
                    if (!Variables.cIlliquiedIsin.Keys.Contains(ill.Isin))
                    {
                        Variables.cIlliquiedIsin.TryAdd(ill.Isin, ill);
                    }
                }
                // The connection is closed only on this success path. If a read throws, control
                // goes to the catch without this close.
                logindb.Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to load illiquied Master due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            LogWriter.UpdateStatusMessage(@"Illiquied Master  Sucessfully Loaded");
        }

        /// <summary>
        /// Replaces Variables.CAlert with alert definitions read from rmsc_rms_alert.
        /// </summary>
        public static void loadAlert()
        {
            OracleConnection logindb = null;
            // The new dictionary is assigned before the query runs. If loading fails part way,
            // readers see only the alerts added before the failure.
            Variables.CAlert = new ConcurrentDictionary<string, AlertColl>();
            OracleDataAccess.GetConnection(ref logindb);
            try
            {
                LogWriter.UpdateStatusMessage(@"Alert Master Start Loading");

                // NVL supplies defaults: "Message Text" for a missing message, and "TEXT" for
                // missing SMS format, mail format and mail type.
                OracleCommand myCommand = new OracleCommand(@"select ALERTTYPE,ALERTGROUP, ALERTID, ALERTEXPRESSION, ENABLED,nvl(Message,'Message Text') Message,ResetExpression ,nvl(smsformat,'TEXT') smsformat,nvl(mailformat,'TEXT') mailformat,nvl(mailtype,'TEXT') mailtype from  rmsc_rms_alert", logindb);
                DataSet DS = new DataSet();
                OracleDataAdapter DA = new OracleDataAdapter(myCommand);
                DA.Fill(DS);

                foreach (DataRow dr in DS.Tables[0].Rows)
                {
                    AlertColl ill = new AlertColl();
                    // A non-numeric ALERTID makes Convert.ToInt32 throw, which stops the whole
                    // load at that row.
                    ill.Alertid = Convert.ToInt32(dr["ALERTID"].ToString().Trim());
                    ill.AlertGroup = dr["ALERTGROUP"].ToString().Trim();
                    ill.AlertExpression = dr["ALERTEXPRESSION"].ToString().Trim();
                    ill.Enabled = BoolParser.GetValue(dr["ENABLED"].ToString().Trim());
                    ill.Alerttype = dr["ALERTTYPE"].ToString().Trim();
                    ill.Message = dr["Message"].ToString().Trim();
                    ill.ResetExpression = dr["ResetExpression"].ToString().Trim();
                    ill.MailType = dr["mailtype"].ToString().Trim();
                    ill.MessageFormatMail = dr["mailformat"].ToString().Trim();
                    ill.MessageFormatSms = dr["smsformat"].ToString().Trim();
                    // The key is the upper-cased type, then the upper-cased group, then the id,
                    // with no separator. Type "limit", group "grp" and id 5 give "LIMITGRP5".
                    // TryAdd keeps the first row for a key.
                    Variables.CAlert.TryAdd(ill.Alerttype.ToUpper() + ill.AlertGroup.ToUpper() + ill.Alertid.ToString(), ill);

                }
                logindb.Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to load Alert Master due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            LogWriter.UpdateStatusMessage(@"Alert Master  Sucessfully Loaded");
        }

        /// <summary>
        /// Builds Variables.DnldFiles from RMSMAIN.XML. For each configured segment found in
        /// cSegmentInfo, and each of that segment's files entries, it works out credentials, source
        /// folder, dated file name, schedule, local download state and, for NSE FTP files, an API
        /// url. For NSEFO it also adds one entry per adjusted contract. bdate is the business date
        /// being loaded. predate is not read in this method.
        /// </summary>
        static public void LoadData(DateTime bdate, DateTime predate)
        {

            XmlDocument doc = new XmlDocument();
            string strUrl;
            string strWeb;
            string strUserid;
            string strPassword;
            string filename;
            string memberid;
            string segment;
            SegmentInfo sgInfo = new SegmentInfo();
            // Segment info and adjusted contracts are loaded only when missing. The loop below
            // depends on cSegmentInfo, and the NSEFO adjustment entries depend on cAdjContracts1.
            if (Variables.cSegmentInfo == null)
            {
                Functions.LoadSegmentinfo();

            }
            if (Variables.cAdjContracts1 == null)
            {
                Functions.loadAdjustment1();
            }
            try
            {
                AppSettingsReader r = new AppSettingsReader();


                filename = Variables.RMS_HOME + "\\" + "RMSMAIN.XML";
                // Without the parameter file, the method shows a message and returns, leaving
                // DnldFiles unchanged.
                if (!File.Exists(filename))
                {
                    MessageBox.Show("Parameter File " + filename + " Not Found.");
                    return;
                }

                doc.Load(filename);
                if (Variables.DnldFiles == null)
                {
                    Variables.DnldFiles = new List<DownloadInfo>();
                }
                else
                {
                    // Only entries with a positive Fileid are removed, and every entry this method
                    // adds has one. Entries with a zero or negative id, added elsewhere, survive a
                    // reload.
                    Variables.DnldFiles.RemoveAll(x => x.Fileid > 0);
                }
                // A missing common/destination or extractedfolder node throws here, and the outer
                // catch reports it before any file is added.
                Variables.DownloadFolder = doc.SelectSingleNode("/root/common/destination").InnerText;
                Variables.ExtractFolder = doc.SelectSingleNode("/root/common/extractedfolder").InnerText;

                if (!Directory.Exists(Variables.DownloadFolder))
                {
                    Directory.CreateDirectory(Variables.DownloadFolder);
                }
                if (!Directory.Exists(Variables.ExtractFolder))
                {
                    Directory.CreateDirectory(Variables.ExtractFolder);
                }
                foreach (XmlNode node in doc.SelectNodes("/root/segment"))
                {

                    // Segment names from the XML are upper-cased before lookup. Segments missing
                    // from cSegmentInfo are skipped entirely.
                    if (Variables.cSegmentInfo.TryGetValue(node.SelectSingleNode("name").InnerText.ToUpper(), out sgInfo))
                    {

                        strUrl = node.SelectSingleNode("ftp/url").InnerText;
                        strWeb = node.SelectSingleNode("ftp/website").InnerText;
                        // The database credentials are used only when both the FTP user id and the
                        // password are non-empty. Otherwise both values come from the XML, so the
                        // pair is never mixed between the two sources.
                        if (sgInfo.FtpPassword == string.Empty || sgInfo.FtpPassword == "" || sgInfo.FtpPassword == null || sgInfo.Ftpuserid == string.Empty || sgInfo.Ftpuserid == "" || sgInfo.Ftpuserid == null)
                        {
                            strPassword = node.SelectSingleNode("ftp/password").InnerText;
                        }
                        else
                        {
                            strPassword = sgInfo.FtpPassword;
                        }
                        if (sgInfo.Ftpuserid == string.Empty || sgInfo.Ftpuserid == "" || sgInfo.Ftpuserid == null || sgInfo.FtpPassword == string.Empty || sgInfo.FtpPassword == "" || sgInfo.FtpPassword == null)
                        {
                            strUserid = node.SelectSingleNode("ftp/userid").InnerText;
                        }
                        else
                        {
                            strUserid = sgInfo.Ftpuserid;
                        }
                        memberid = sgInfo.Memberid;
                        segment = sgInfo.Segment;
                        foreach (XmlNode snode in node.SelectNodes("files"))
                        {
                            try
                            {
                                DownloadInfo DriverRec = new DownloadInfo();
                                DriverRec.DownLoad = false;
                                DriverRec.Segment = segment;
                                DriverRec.Url = strUrl;
                                DriverRec.Website = strWeb;
                                DriverRec.Userid = strUserid;
                                DriverRec.Password = strPassword;
                                DriverRec.Memberid = memberid;
                                // Each files node is parsed inside its own try. A missing child
                                // element or a non-numeric ID, Decri or schedule time logs the
                                // error and skips only that file.
                                DriverRec.Fileid = int.Parse(snode["ID"].InnerText.ToString());
                                DriverRec.Description = snode["description"].InnerText;
                                DriverRec.ExtractedFolder = Variables.ExtractFolder;
                                DriverRec.DestFolder = Variables.DownloadFolder;
                                DriverRec.Decri = short.Parse(snode["Decri"].InnerText);
                                DriverRec.FileKeyDecri = snode["key"].InnerText;
                                // "$AAAA$" is replaced with the segment's member id, both here in
                                // the source folder and later in the file name.
                                if (snode["sourcefolder"].InnerText.ToString().Contains("$AAAA$"))
                                {
                                    DriverRec.SourceFolder = snode["sourcefolder"].InnerText.ToString().Replace("$AAAA$", memberid);
                                }
                                else
                                {
                                    DriverRec.SourceFolder = snode["sourcefolder"].InnerText;
                                }
                                // getdest receives the business date, the Decri value and the
                                // segment's previous business date to turn the folder template
                                // into the folder for this date.
                                DriverRec.SourceFolder = getdest(DriverRec.SourceFolder, bdate, DriverRec.Decri, Variables.PrevBusinessDate[DriverRec.Segment]);
                                DriverRec.DownloadType = snode["downloadType"].InnerText;
                                // WEB downloads take their url from the website node instead of
                                // the FTP url.
                                if (DriverRec.DownloadType == "WEB")
                                {
                                    DriverRec.Url = strWeb;
                                }
                                // "BOD" is stored as schedule time 99. Any other value must parse
                                // as an integer.
                                if (snode["sheduledtime"].InnerText != "BOD")
                                {
                                    DriverRec.ScheduleTime = int.Parse(snode["sheduledtime"].InnerText);
                                }
                                else
                                {
                                    DriverRec.ScheduleTime = 99;
                                }

                                // A date placeholder is written between '#' marks, and fl[1] is
                                // the format string between the first pair. For the name
                                // "abc_#ddMMyyyy#.csv", fl[1] is "ddMMyyyy", so "#ddMMyyyy#" is
                                // replaced by the chosen date in that format.
                                string[] fl = snode["name"].InnerText.Split(new char[] { '#' });
                                if (fl.Length > 1)
                                {
                                    // When the business date equals the segment's previous
                                    // business date, Decri 1 steps back one day, or three days
                                    // from a Monday to the prior Friday. Other Decri values use
                                    // bdate itself.
                                    if (bdate == Variables.PrevBusinessDate[DriverRec.Segment])
                                    {
                                        var fn = snode["name"].InnerText;
                                        // A name matching this pattern in any letter case is
                                        // rewritten with an upper-case ".CSV" before the date is
                                        // substituted, so the resulting file name always carries
                                        // that casing.
                                        if (fn.ToUpper() == "F_CN01_NSE_#ddMMyyy#.csv.gz".ToUpper())
                                        {
                                            fn = "F_CN01_NSE_#ddMMyyy#.CSV.gz";
                                        }
                                        DateTime fdate = bdate;
                                        if (DriverRec.Decri == 1)
                                        {
                                            if (fdate.DayOfWeek == DayOfWeek.Monday)
                                            {
                                                DriverRec.FileName = fn.Replace("#" + fl[1] + "#", fdate.AddDays(-3).ToString(fl[1]));
                                            }
                                            else
                                            {
                                                DriverRec.FileName = fn.Replace("#" + fl[1] + "#", fdate.AddDays(-1).ToString(fl[1]));

                                            }
                                        }
                                        else
                                        {
                                            DriverRec.FileName = fn.Replace("#" + fl[1] + "#", fdate.ToString(fl[1]));
                                        }
                                    }
                                    else
                                    {
                                        var fn = snode["name"].InnerText;
                                        if (fn.ToUpper() == "F_CN01_NSE_#ddMMyyy#.csv.gz".ToUpper())
                                        {
                                            fn = "F_CN01_NSE_#ddMMyyy#.CSV.gz";
                                        }
                                        DateTime fdate = bdate;
                                        DateTime ydate = Variables.PrevBusinessDate[DriverRec.Segment];
                                        // On a normal day, any positive Decri uses the previous
                                        // business date. Zero or a negative value uses bdate.
                                        if (DriverRec.Decri > 0)
                                        {
                                            DriverRec.FileName = fn.Replace("#" + fl[1] + "#", ydate.ToString(fl[1]));
                                        }
                                        else
                                        {
                                            DriverRec.FileName = fn.Replace("#" + fl[1] + "#", fdate.ToString(fl[1]));
                                        }
                                    }
                                }
                                else
                                {
                                    DriverRec.FileName = snode["name"].InnerText;
                                }
                                if (DriverRec.FileName.Contains("$AAAA$"))
                                {
                                    DriverRec.FileName = DriverRec.FileName.Replace("$AAAA$", memberid);
                                }
                                DriverRec.FileName = DriverRec.FileName.Trim();
                                // An existing local file counts as downloaded only if it was last
                                // written today. Its length is recorded either way, so an older
                                // copy shows its size but is still marked for download.
                                if (File.Exists(DriverRec.DestFolder + "\\" + DriverRec.FileName))
                                {

                                    FileInfo f1 = new FileInfo(DriverRec.DestFolder + "\\" + DriverRec.FileName);
                                    if (f1.LastWriteTime.Date == DateTime.Now.Date)
                                        DriverRec.DownLoad = true;
                                    else
                                        DriverRec.DownLoad = false;
                                    DriverRec.DownloadSize = f1.Length;
                                    DriverRec.DownloadedByte = f1.Length;
                                    if (f1.Length > 0) DriverRec.DownloadedPercentage = 0;
                                    DriverRec.Status = "Downloded";
                                }
                                else if (DriverRec.Segment == "MCX" && DriverRec.FileName.Contains(@"\d{4}"))
                                {
                                    // For MCX, a file name containing the literal text "\d{4}" is
                                    // treated as a regular expression. The rpffiles folder is
                                    // searched for .SPN files starting with the name's first 15
                                    // characters. A name shorter than 15 characters throws, and
                                    // the per-file catch skips that entry.
                                    var files = Directory.GetFiles(Variables.RMS_HOME + "\\rpffiles", DriverRec.FileName.Substring(0, 15) + "*" + ".SPN");
                                    foreach (string fl1 in files)
                                    {
                                        FileInfo f1 = new FileInfo(fl1);
                                        string filename1 = Path.GetFileName(fl1);
                                        // Each match replaces FileName with the real file name and
                                        // marks the entry downloaded with that file's length. If
                                        // several files match, the last one enumerated is kept.
                                        if (filename1.Length > DriverRec.FileName.IndexOf('\\') && Regex.IsMatch(Path.GetFileName(fl1), DriverRec.FileName, RegexOptions.IgnoreCase))
                                        {
                                            DriverRec.FileName = Path.GetFileName(fl1);
                                            DriverRec.DownLoad = true;
                                            DriverRec.DownloadSize = f1.Length;
                                            DriverRec.DownloadedByte = f1.Length;
                                        }
                                    }


                                }
                                else
                                {
                                    DriverRec.DownloadedByte = 0;
                                }
                                DriverRec.rRefresh = false;

                                // For NSEFO file 15 and NSECD file 11, the month text from the
                                // previous business date is upper-cased in the name, for example
                                // "Jan" becomes "JAN". The abbreviation follows the current
                                // culture.
                                if (DriverRec.Segment == "NSEFO" && DriverRec.Fileid == 15)
                                {
                                    DriverRec.FileName = DriverRec.FileName.Replace(Variables.PrevBusinessDate[DriverRec.Segment].ToString("MMM"), Variables.PrevBusinessDate[DriverRec.Segment].ToString("MMM").ToUpper());
                                    DriverRec.SourceFolder = DriverRec.SourceFolder.Replace(Variables.PrevBusinessDate[DriverRec.Segment].ToString("MMM"), Variables.PrevBusinessDate[DriverRec.Segment].ToString("MMM").ToUpper());
                                }
                                if (DriverRec.Segment == "NSECD" && DriverRec.Fileid == 11)
                                {
                                    DriverRec.FileName = DriverRec.FileName.Replace(Variables.PrevBusinessDate[DriverRec.Segment].ToString("dd-MMM-yyyy"), Variables.PrevBusinessDate[DriverRec.Segment].ToString("dd-MMM-yyyy").ToUpper());
                                }

                                // API urls are built only for NSE segments fetched by FTP. Other
                                // entries keep apiurl at whatever default DownloadInfo gives it.
                                if (DriverRec.Segment == "NSEFO" || DriverRec.Segment == "NSEEQ" || DriverRec.Segment == "NSECD" || DriverRec.Segment == "NSECOM")
                                {
                                    if (DriverRec.DownloadType == "FTP")
                                    {
                                        // The NSEEXAPIURL setting "N" means the FTP url itself
                                        // serves as the template. Any other value is used as the
                                        // template directly.
                                        if (ConfigurationManager.AppSettings["NSEEXAPIURL"] == "N")
                                        {
                                            DriverRec.apiurl = DriverRec.Url;
                                        }
                                        else { DriverRec.apiurl = ConfigurationManager.AppSettings["NSEEXAPIURL"]; }


                                        // The template's "=FO" is swapped for the segment's code:
                                        // CM for NSEEQ, CD for NSECD, CO for NSECOM. NSEFO keeps
                                        // "=FO".
                                        if (DriverRec.Segment == "NSEEQ")
                                        {
                                            DriverRec.apiurl = DriverRec.apiurl.Replace("=FO", "=CM");
                                        }
                                        else if (DriverRec.Segment == "NSECD")
                                        {
                                            DriverRec.apiurl = DriverRec.apiurl.Replace("=FO", "=CD");
                                        }
                                        else if (DriverRec.Segment == "NSECOM")
                                        {
                                            DriverRec.apiurl = DriverRec.apiurl.Replace("=FO", "=CO");
                                        }
                                        // The "dtype" placeholder becomes "common" when the source
                                        // folder contains COMMON in any case, and "member"
                                        // otherwise.
                                        if (DriverRec.SourceFolder.ToUpper().Contains("COMMON"))
                                        {
                                            DriverRec.apiurl = DriverRec.apiurl.Replace("dtype", "common");
                                        }
                                        else
                                        {
                                            DriverRec.apiurl = DriverRec.apiurl.Replace("dtype", "member");
                                        }
                                        // "fldr" becomes the path after "COMMON/" minus its last
                                        // character. "/common/Reports/" gives "Reports/", which
                                        // becomes "Reports". An empty remainder is used as it is.
                                        // The search uses the upper-cased folder, and the
                                        // substring is taken from the original, so the original
                                        // casing survives.
                                        if (DriverRec.SourceFolder.ToUpper().Contains("COMMON"))
                                        {
                                            var s = (DriverRec.SourceFolder.Substring(DriverRec.SourceFolder.ToUpper().IndexOf("COMMON/") + 7));
                                            if (s.Length > 0)
                                            {
                                                DriverRec.apiurl = DriverRec.apiurl.Replace("fldr", s.Remove(s.Length - 1, 1));
                                            }
                                            else
                                            {
                                                DriverRec.apiurl = DriverRec.apiurl.Replace("fldr", s);
                                            }
                                        }
                                        else if (DriverRec.SourceFolder.ToUpper().Contains(memberid))
                                        {
                                            // The same trimming applies after "memberid/". This
                                            // branch is reached only when the upper-cased folder
                                            // contains the member id exactly as stored.
                                            var s = (DriverRec.SourceFolder.Substring(DriverRec.SourceFolder.ToUpper().IndexOf(memberid + "/") + (memberid + "/").Length));
                                            if (s.Length > 0)
                                            {
                                                DriverRec.apiurl = DriverRec.apiurl.Replace("fldr", s.Remove(s.Length - 1, 1));
                                            }
                                            else
                                            {
                                                DriverRec.apiurl = DriverRec.apiurl.Replace("fldr", s);
                                            }
                                        }
                                        else
                                        {
                                            // Otherwise the folder is split on '/'. "/abc/" gives
                                            // three parts, so "fldr" is emptied. "/a/b/" gives
                                            // four parts, so "fldr" becomes "b", the
                                            // second-to-last part.
                                            string[] sarr = DriverRec.SourceFolder.Split(new char[] { '/' });
                                            if (sarr.Length == 3)
                                            {
                                                DriverRec.apiurl = DriverRec.apiurl.Replace("fldr", "");
                                            }
                                            else
                                            {

                                                DriverRec.apiurl = DriverRec.apiurl.Replace("fldr", sarr[sarr.Length - 2]);
                                            }
                                        }

                                    }

                                }
                                // The entry is added only if every step above succeeded.
                                Variables.DnldFiles.Add(DriverRec);
                            }
                            catch (Exception ex)
                            {
                                LogWriter.WriteLog(ex);
                            }
                        }
                        // For NSEFO, each adjusted contract adds an FTP entry for its
                        // adjusted-positions report, scheduled as BOD (99) with Decri 0.
                        if (sgInfo.Segment == "NSEFO")
                        {
                            if (Variables.cAdjContracts1 != null)
                            {
                                if (Variables.cAdjContracts1.Values.Count > 0)
                                {
                                    foreach (Reports.Adj_contract1 adj in Variables.cAdjContracts1.Values)
                                    {
                                        DownloadInfo DriverRec = new DownloadInfo();
                                        DriverRec.DownLoad = false;
                                        DriverRec.Segment = segment;
                                        DriverRec.Url = strUrl;
                                        if (ConfigurationManager.AppSettings["NSEEXAPIURL"] == "N")
                                        {
                                            DriverRec.apiurl = DriverRec.Url;
                                        }
                                        else { DriverRec.apiurl = ConfigurationManager.AppSettings["NSEEXAPIURL"]; }
                                        DriverRec.Website = strWeb;
                                        DriverRec.Userid = strUserid;
                                        DriverRec.Password = strPassword;
                                        DriverRec.Memberid = memberid;
                                        // All adjustment entries share id 100011. Because it is
                                        // positive, the RemoveAll at the start of the next call
                                        // clears them along with the configured files.
                                        DriverRec.Fileid = 100011;
                                        DriverRec.Description = "ADJUSTMENT of" + adj.Symbol;
                                        DriverRec.ExtractedFolder = Variables.ExtractFolder;
                                        DriverRec.DestFolder = Variables.DownloadFolder;
                                        DriverRec.Decri = 0;
                                        DriverRec.FileKeyDecri = "TOBEFILLED";
                                        DriverRec.SourceFolder = "/" + DriverRec.Memberid + "/Reports/";
                                        DriverRec.DownloadType = "FTP";
                                        DriverRec.ScheduleTime = 99;

                                        // With symbol "abc" and member id "M1", the file name is
                                        // "ABC_M1_ADJUSTED_POSITIONS.CSV".
                                        DriverRec.FileName = adj.Symbol.ToUpper() + "_" + DriverRec.Memberid + "_ADJUSTED_POSITIONS.CSV";

                                        // This line resets apiurl to the FTP url, so the
                                        // NSEEXAPIURL value picked a few lines above is not what
                                        // the placeholders below are filled into.
                                        DriverRec.apiurl = DriverRec.Url;
                                        if (DriverRec.SourceFolder.ToUpper().Contains("COMMON"))
                                        {
                                            DriverRec.apiurl = DriverRec.apiurl.Replace("dtype", "common");
                                        }
                                        else
                                        {
                                            DriverRec.apiurl = DriverRec.apiurl.Replace("dtype", "member");
                                        }

                                        // The folder is "/" + memberid + "/Reports/", which has no
                                        // COMMON. The member branch, or else the split branch with
                                        // four parts, sets "fldr" to "Reports" either way.
                                        if (DriverRec.SourceFolder.ToUpper().Contains("COMMON"))
                                        {
                                            var s = (DriverRec.SourceFolder.Substring(DriverRec.SourceFolder.ToUpper().IndexOf("COMMON/") + 7));
                                            if (s.Length > 0)
                                            {
                                                DriverRec.apiurl = DriverRec.apiurl.Replace("fldr", s.Remove(s.Length - 1, 1));
                                            }
                                            else
                                            {
                                                DriverRec.apiurl = DriverRec.apiurl.Replace("fldr", s);
                                            }
                                        }
                                        else if (DriverRec.SourceFolder.ToUpper().Contains(memberid))
                                        {
                                            var s = (DriverRec.SourceFolder.Substring(DriverRec.SourceFolder.ToUpper().IndexOf(memberid + "/") + (memberid + "/").Length));
                                            if (s.Length > 0)
                                            {
                                                DriverRec.apiurl = DriverRec.apiurl.Replace("fldr", s.Remove(s.Length - 1, 1));
                                            }
                                            else
                                            {
                                                DriverRec.apiurl = DriverRec.apiurl.Replace("fldr", s);
                                            }
                                        }
                                        else
                                        {
                                            string[] sarr = DriverRec.SourceFolder.Split(new char[] { '/' });
                                            if (sarr.Length == 3)
                                            {
                                                DriverRec.apiurl = DriverRec.apiurl.Replace("fldr", "");
                                            }
                                            else
                                            {

                                                DriverRec.apiurl = DriverRec.apiurl.Replace("fldr", sarr[sarr.Length - 2]);
                                            }
                                        }

                                        // The local-file check matches the one for configured
                                        // files: downloaded only if written today, with the size
                                        // recorded either way.
                                        if (File.Exists(DriverRec.DestFolder + "\\" + DriverRec.FileName))
                                        {

                                            FileInfo f1 = new FileInfo(DriverRec.DestFolder + "\\" + DriverRec.FileName);
                                            if (f1.LastWriteTime.Date == DateTime.Now.Date)
                                                DriverRec.DownLoad = true;
                                            else
                                                DriverRec.DownLoad = false;
                                            DriverRec.DownloadSize = f1.Length;
                                            DriverRec.DownloadedByte = f1.Length;
                                            if (f1.Length > 0) DriverRec.DownloadedPercentage = 0;
                                            DriverRec.Status = "Downloded";


                                        }
                                        else
                                        {
                                            DriverRec.DownloadedByte = 0;

                                        }
                                        DriverRec.rRefresh = false;
                                        // Unlike the configured files, this loop has no per-entry
                                        // try. An exception here ends the whole load through the
                                        // outer catch, with the segments and entries already added
                                        // kept in DnldFiles.
                                        Variables.DnldFiles.Add(DriverRec);

                                    }
                                }
                            }
                        }
                    }
                }





            }
            catch (Exception ex)
            {

                // This catch reports failures outside the per-file try, such as a missing
                // parameter node or a problem in the adjustment loop. It leaves whatever entries
                // were already added in DnldFiles.
                MessageBox.Show("Failed to load Download Master due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                LogWriter.WriteLog(ex);
            }
        }

    }
}
