/*
 * Builds the shared in-memory tables that drive file import and RPF processing from Oracle
 * file-detail rows, fills the static segment group tables, counts client parameters per segment
 * and collects clients holding high-risk instruments. File paths carry a date placeholder written
 * as a date format string between two '#' characters. getdest resolves every such pair
 * recursively, while intdata and Rpfinitdata resolve only the first pair against
 * Variables.BusinessDate or the per-segment Variables.PrevBusinessDate, so both must be set before
 * those two run. Results go into static fields on Variables, except for GetHighRiskClientlist,
 * which returns its list. Every method catches and logs its own exceptions, so a failure part way
 * leaves its target partly built.
 */
using System;
using System.ServiceModel;
using System.IO;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Sockets;
using System.Data;
using System.Windows.Forms;
using System.Data.Sql;
using System.Data.SqlClient;
using Excel;
using RMS.Logs;
using RMS.Masters;
using RMS.DataAccess;
using Oracle.ManagedDataAccess.Client;
using RMS.Import;
using RMS.Reports;

namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Resolves every '#format#' placeholder in s to a date; n selects whether a previous
        /// business day is used (1) or dt itself (any other value), and pdt supplies the previous
        /// day when it does not match the computed one.
        /// </summary>
        public static string getdest(string s, DateTime dt, Int16 n, DateTime pdt)
        {
            string p = s;
            try
            {
                if (s.Contains("#") == true)
                {
                    // dd[1] is the text between the first two '#', used as the format: for
                    // 'f_#ddMMyyyy#.csv' it is 'ddMMyyyy', and the whole '#ddMMyyyy#' is replaced
                    // by the formatted date.
                    string[] dd = s.Split('#');
                    DateTime d = dt;
                    // Monday looks back three days and other days look back one. If pdt's date
                    // equals that day, the computed day is written; otherwise pdt is written as
                    // given. d keeps dt's time of day, so the equality only holds when dt is at
                    // midnight.
                    if (n == 1)
                    {
                        if (d.DayOfWeek == DayOfWeek.Monday)
                        {
                            if (pdt.Date == (d.AddDays(-3)))
                            {
                                p = s.Replace("#" + dd[1] + "#", d.AddDays(-3).ToString(dd[1]));
                            }
                            else
                            {
                                p = s.Replace("#" + dd[1] + "#", pdt.ToString(dd[1]));
                            }
                        }
                        else
                        {
                            if (pdt.Date == (d.AddDays(-1)))
                            {
                                p = s.Replace("#" + dd[1] + "#", d.AddDays(-1).ToString(dd[1]));
                            }
                            else
                            {
                                p = s.Replace("#" + dd[1] + "#", pdt.ToString(dd[1]));
                            }
                        }
                    }
                    else
                    {
                        p = s.Replace("#" + dd[1] + "#", d.ToString(dd[1]));
                    }
                }
                // Recurse only when a replacement happened and '#' remains, to resolve the next
                // pair. With a lone '#', as in 'a#x', dd[1] is 'x', '#x#' is not found and p
                // equals s, which stops the recursion.
                if (p.Contains("#") && p != s)
                {
                    p = getdest(p, dt, n, pdt);
                }
            }
            catch (Exception rr)
            {
                LogWriter.Log(rr);
            }
            return p;
        }

        /// <summary>
        /// Rebuilds Variables.objlist with one import entry per enabled IMPORT file row, then
        /// appends one entry per adjusted contract.
        /// </summary>
        public static void intdata()
        {
            try
            {
                OracleConnection con = null;
                RMS.DataAccess.OracleDataAccess.GetConnection(ref con);
                Variables.objlist = new List<clImportMaster>();
                // NVL(INCR,1) turns a null INCR into 1, which selects the previous business date
                // below. NVL(ENABLE,'Y') counts a null ENABLE as enabled, and FILEID order becomes
                // the list order.
                String sql = "SELECT FILEID,IMPORTED,SEGMENT_NAME SEGMENT,DESCRIPTION,FILEPATH||FILENAME FILEPATH "
                + ",NVL(PROGRESS,0) PROGRESS,'Pending Import' STATUS,NVL(INCR,1)INCR,DETTYPE,MEMBERID FROM RMSC_FILE_DETAIL,RMSC_SEGMENT_INFO"
                + " WHERE SEGMENT_ID=SEGMENTID AND MODULE='IMPORT' AND  ENABLED='1' AND NVL(ENABLE,'Y')='Y' ORDER BY FILEID";
                DataSet dst = new DataSet();
                try
                {
                    OracleDataAdapter orda = new OracleDataAdapter(sql, con);
                    orda.Fill(dst, "Span");
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(ex);
                }
                foreach (DataRow dr in dst.Tables["Span"].Rows)
                {
                    clImportMaster clt = new clImportMaster();
                    clt.FileId = int.Parse(dr["FILEID"].ToString()); clt.sSegment = dr["SEGMENT"].ToString(); clt.Imported = false; clt.Description = dr["DESCRIPTION"].ToString();
                    clt.Importstatus = dr["STATUS"].ToString(); clt.ProgressBar = 0;
                    clt.ImportLock = false; clt.Loaded = false; clt.Schedule = dr["DETTYPE"].ToString(); clt.Incr = int.Parse(dr["INCR"].ToString());
                    clt.Memberid = dr["MEMBERID"].ToString(); clt.Download = false;
                    // Only the first '#' pair is resolved here, so a path with more pairs keeps
                    // the later ones literally.
                    string[] dd = dr["FILEPATH"].ToString().Split('#');
                    if (dd.Length > 1)
                    {
                        string p = dr["FILEPATH"].ToString();
                        // A positive Incr uses the previous business date of the row's own
                        // segment. A segment missing from PrevBusinessDate throws, which ends the
                        // loop and keeps only the rows added before it.
                        if (clt.Incr > 0)
                        {
                            clt.FileName = p.Replace("#" + dd[1] + "#", Variables.PrevBusinessDate[clt.sSegment].ToString(dd[1]));
                        }
                        else
                        {
                            clt.FileName = p.Replace("#" + dd[1] + "#", Variables.BusinessDate.ToString(dd[1]));
                        }
                    }
                    else
                    {
                        clt.FileName = dr["FILEPATH"].ToString();
                    }
                    // The $AAAA$ token is replaced with the row's MEMBERID, wherever it appears in
                    // the resolved name.
                    if (clt.FileName.Contains("$AAAA$"))
                    {
                        clt.FileName = clt.FileName.Replace("$AAAA$", clt.Memberid);
                    }
                    if (clt.Loaded == false)
                    {
                        clt.Imported = true;
                    }
                    else
                    {
                        clt.Imported = false;
                        clt.Importstatus = "Import Pending";
                    }
                    Variables.objlist.Add(clt);
                }
                // Adjusted-contract entries are added only when some exist and an NSEFO segment is
                // configured, whose member id names each file.
                if ((Variables.cAdjContracts1 != null) && (Variables.cAdjContracts1.Values.Count > 0))
                {
                    if (Variables.cSegmentInfo.ContainsKey("NSEFO"))
                    {
                        foreach (Adj_contract1 val in Variables.cAdjContracts1.Values)
                        {
                            clImportMaster clt = new clImportMaster();
                            clt.FileId = 100011; clt.sSegment = val.Segment.ToString(); clt.Imported = false; clt.Description = val.Symbol + " ADJUSTED_POSITIONS";
                            clt.Importstatus = "File importing"; clt.ProgressBar = 0;
                            clt.ImportLock = false; clt.Loaded = false; clt.Schedule = "BOD"; clt.Incr = 0;
                            clt.Memberid = Variables.cSegmentInfo["NSEFO"].Memberid;
                            // A contract with Symbol ABC yields
                            // ExtractFolder\ABC_<memberid>_ADJUSTED_POSITIONS.CSV. All these
                            // entries share FileId 100011 and Incr 0.
                            clt.FileName = Variables.ExtractFolder + "\\" + val.Symbol + "_" + Variables.cSegmentInfo["NSEFO"].Memberid + "_ADJUSTED_POSITIONS.CSV";
                            clt.Download = false;
                            if (clt.Loaded == false)
                            {
                                clt.Imported = true;
                            }
                            clt.Download = false;
                            Variables.objlist.Add(clt);
                        }
                    }
                }
            }
            catch (Exception s)
            {
                LogWriter.Log(s);
            }
        }
        /// <summary>
        /// Rebuilds Variables.objrpf from enabled RPF file rows, resolving date placeholders in the
        /// file names and both paths.
        /// </summary>
        public static void Rpfinitdata()
        {
            try
            {
                DataSet dst = new DataSet();
                OracleConnection con = null;
                RMS.DataAccess.OracleDataAccess.GetConnection(ref con);
                OracleCommand cmd = new OracleCommand();
                cmd.CommandType = CommandType.Text;
                string sql = "SELECT FILEID,IMPORTED,DESCRIPTION,FILEPATH||FILENAME FILEPATH,FILEPATH||FILENAME1 FILEPATH1,nvl(FILESIZE,0)FILESIZE,"
                + " nvl(FILESIZEREAD,0) FILESIZEREAD,''as ThreadRunning,SEGMENT_NAME,FILENAME1,FILENAME  FROM RMSC_FILE_DETAIL,RMSC_SEGMENT_INFO"
                + " WHERE SEGMENT_ID=SEGMENTID AND MODULE='RPF' AND  ENABLED='1' ORDER BY FILEID";
                Variables.objrpf = new List<Rpffiles>();
                // This update has no WHERE clause, so it marks every file-detail row, of every
                // module. It runs on the same connection before the select, so the IMPORTED values
                // read back reflect it.
                cmd.CommandText = "update  rmsc_file_detail set imported='Y'";
                try
                {
                    cmd.Connection = con;
                    cmd.ExecuteNonQuery();
                    OracleDataAdapter orda = new OracleDataAdapter(sql, con);
                    orda.Fill(dst, "Trade");
                }
                catch (Exception ex)
                {
                    // Errors are shown to the user as well as logged. If the fill did not create
                    // the table, the loop throws and the outer catch leaves objrpf empty.
                    MessageBox.Show(ex.Message);
                    LogWriter.WriteLog(ex);
                }
                foreach (DataRow dr in dst.Tables["Trade"].Rows)
                {
                    Rpffiles rpf = new Rpffiles();
                    rpf.FileId = int.Parse(dr["FileId"].ToString());
                    rpf.FilePath1 = dr["FilePath1"].ToString();
                    rpf.FilePath = dr["FilePath"].ToString();
                    // rRefresh takes whatever BoolParser returns for the IMPORTED text read back
                    // after the update.
                    rpf.rRefresh = BoolParser.GetValue(dr["IMPORTED"].ToString());
                    rpf.FileImported = Convert.ToInt64(dr["FILESIZEREAD"].ToString());
                    rpf.FileSize = Convert.ToInt64(dr["FileSize"].ToString());
                    rpf.Description = dr["DESCRIPTION"].ToString();
                    rpf.ThreadRunning = false;
                    rpf.Downloaded = false;
                    rpf.Downloaded1 = false;
                    rpf.Segmnent = dr["SEGMENT_NAME"].ToString();
                    // Contains is a plain substring test, not a regex, so only names holding the
                    // literal characters \d{4} are resolved. Other names leave Filename unset.
                    if (dr["FILENAME"].ToString().Contains("\\d{4}"))
                    {
                        string[] dd = dr["FILENAME"].ToString().Split('#');
                        string p = dr["FILENAME"].ToString();
                        // A name with no '#' pair is left unset.
                        if (dd.Length > 1)
                        {
                            // FILENAME uses the previous business date of the row's segment, while
                            // FILENAME1 below uses the current business date.
                            rpf.Filename = p.Replace("#" + dd[1] + "#", Variables.PrevBusinessDate[rpf.Segmnent].ToString(dd[1]));
                        }
                    }
                    if (dr["FILENAME1"].ToString().Contains("\\d{4}"))
                    {
                        string[] dd = dr["FILENAME1"].ToString().Split('#');
                        string p = dr["FILENAME1"].ToString();
                        if (dd.Length > 1)
                        {
                            rpf.Filename1 = p.Replace("#" + dd[1] + "#", Variables.BusinessDate.ToString(dd[1]));
                        }
                    }
                    string[] dd1 = dr["FilePath"].ToString().Split('#');
                    if (dd1.Length > 1)
                    {
                        string p = dr["FilePath"].ToString();
                        // FileId 13 takes the current business date in FilePath, and every other
                        // file takes its segment's previous business date. A missing segment key
                        // throws and stops the loop.
                        if (rpf.FileId == 13)
                        {
                            rpf.FilePath = p.Replace("#" + dd1[1] + "#", Variables.BusinessDate.ToString(dd1[1]));
                        }
                        else
                        {
                            rpf.FilePath = p.Replace("#" + dd1[1] + "#", Variables.PrevBusinessDate[rpf.Segmnent].ToString(dd1[1]));
                        }
                    }
                    else
                    {
                        rpf.FilePath = dr["FilePath"].ToString();
                    }
                    // FilePath1 always takes the current business date, whatever the file id.
                    if (dr["FilePath1"].ToString().Split('#').Length > 1)
                    {
                        string p = dr["FilePath1"].ToString();
                        // The placeholder and format come from FilePath1 itself.
                        string[] dd2 = p.Split('#');
                        rpf.FilePath1 = p.Replace("#" + dd2[1] + "#", Variables.BusinessDate.ToString(dd2[1]));
                    }
                    else
                    {
                        rpf.FilePath1 = dr["FilePath1"].ToString();
                    }
                    Variables.objrpf.Add(rpf);
                }
            }
            catch (Exception s)
            {
                LogWriter.Log(s);
            }
        }
        /// <summary>
        /// Fills Variables.cGroup with 31 fixed string pairs under keys "1" to "31", creating the
        /// dictionary only if it is null.
        /// </summary>
        public static void addgroup()
        {
            try
            {
                if (Variables.cGroup == null)
                {
                    Variables.cGroup = new ConcurrentDictionary<string, group>();
                }
                // TryAdd leaves an existing key untouched, so calling this again neither
                // duplicates nor overwrites entries. Keys 1 to 11 map COMM, EQFO and CURR. Keys 12
                // to 20 repeat the non-commodity codes under EQFOCUR, and keys 21 to 31 pair each
                // code with itself.
                Variables.cGroup.TryAdd("1", new group("COMM", "MCX"));
                Variables.cGroup.TryAdd("2", new group("COMM", "NCDEX"));
                Variables.cGroup.TryAdd("3", new group("EQFO", "MCXEQ"));
                Variables.cGroup.TryAdd("4", new group("EQFO", "MCXFO"));
                Variables.cGroup.TryAdd("5", new group("EQFO", "NSEEQ"));
                Variables.cGroup.TryAdd("6", new group("EQFO", "NSEFO"));
                Variables.cGroup.TryAdd("7", new group("EQFO", "BSEEQ"));
                Variables.cGroup.TryAdd("8", new group("EQFO", "BSEFO"));
                Variables.cGroup.TryAdd("9", new group("CURR", "MCXCD"));
                Variables.cGroup.TryAdd("10", new group("CURR", "NSECD"));
                Variables.cGroup.TryAdd("11", new group("CURR", "BSECD"));
                Variables.cGroup.TryAdd("12", new group("EQFOCUR", "MCXEQ"));
                Variables.cGroup.TryAdd("13", new group("EQFOCUR", "MCXFO"));
                Variables.cGroup.TryAdd("14", new group("EQFOCUR", "NSEEQ"));
                Variables.cGroup.TryAdd("15", new group("EQFOCUR", "NSEFO"));
                Variables.cGroup.TryAdd("16", new group("EQFOCUR", "BSEEQ"));
                Variables.cGroup.TryAdd("17", new group("EQFOCUR", "BSEFO"));
                Variables.cGroup.TryAdd("18", new group("EQFOCUR", "MCXCD"));
                Variables.cGroup.TryAdd("19", new group("EQFOCUR", "NSECD"));
                Variables.cGroup.TryAdd("20", new group("EQFOCUR", "BSECD"));
                Variables.cGroup.TryAdd("21", new group("MCX", "MCX"));
                Variables.cGroup.TryAdd("22", new group("NCDEX", "NCDEX"));
                Variables.cGroup.TryAdd("23", new group("MCXEQ", "MCXEQ"));
                Variables.cGroup.TryAdd("24", new group("MCXFO", "MCXFO"));
                Variables.cGroup.TryAdd("25", new group("NSEEQ", "NSEEQ"));
                Variables.cGroup.TryAdd("26", new group("NSEFO", "NSEFO"));
                Variables.cGroup.TryAdd("27", new group("BSEEQ", "BSEEQ"));
                Variables.cGroup.TryAdd("28", new group("BSEFO", "BSEFO"));
                Variables.cGroup.TryAdd("29", new group("MCXCD", "MCXCD"));
                Variables.cGroup.TryAdd("30", new group("NSECD", "NSECD"));
                Variables.cGroup.TryAdd("31", new group("BSECD", "BSECD"));
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Fills Variables.cGroup1 with eleven category pairs, one per code, creating the list only
        /// if it is null.
        /// </summary>
        public static void addgroup1()
        {
            try
            {
                if (Variables.cGroup1 == null)
                {
                    Variables.cGroup1 = new List<group>();
                }
                // List.Add does not check for existing entries, so a second call appends all
                // eleven again. The trailing numbers are the matching cGroup keys. Entries are
                // listed by category, not in key order.
                Variables.cGroup1.Add(new group("COMMODITY", "MCX")); //1
                Variables.cGroup1.Add(new group("COMMODITY", "NCDEX")); //2
                Variables.cGroup1.Add(new group("EQUITY", "MCXEQ"));//3
                Variables.cGroup1.Add(new group("EQUITY", "BSEEQ"));//7
                Variables.cGroup1.Add(new group("EQUITY", "NSEEQ"));//5
                Variables.cGroup1.Add(new group("CURRENCY", "MCXCD")); //9
                Variables.cGroup1.Add(new group("CURRENCY", "NSECD")); //10
                Variables.cGroup1.Add(new group("CURRENCY", "BSECD")); //11
                Variables.cGroup1.Add(new group("DERIVATIVE", "MCXFO")); //4
                Variables.cGroup1.Add(new group("DERIVATIVE", "NSEFO")); //6
                Variables.cGroup1.Add(new group("DERIVATIVE", "BSEFO")); //8
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Sets each segment's validClient to the number of Variables.cTradeParam entries for that
        /// segment whose RecordType is A, V, C or X.
        /// </summary>
        public static void updatesegment()
        {
            try
            {
                if (Variables.cSegmentInfo != null)
                {
                    foreach (SegmentInfo seg in Variables.cSegmentInfo.Values)
                    {
                        if (Variables.cTradeParam != null)
                        {
                            // Each of the four passes scans the whole list, and the counts are
                            // added. Other record types are not counted, and when cTradeParam is
                            // null the previous value stays.
                            seg.validClient =
                                Variables.cTradeParam.Where(x => (x.RecordType == "A") && (x.Segment == seg.Segment)).Count() +
                                Variables.cTradeParam.Where(x => (x.RecordType == "V") && (x.Segment == seg.Segment)).Count() +
                                Variables.cTradeParam.Where(x => (x.RecordType == "C") && (x.Segment == seg.Segment)).Count() +
                                Variables.cTradeParam.Where(x => (x.RecordType == "X") && (x.Segment == seg.Segment)).Count();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message text names a different routine, but this handler only catches
                // failures from the counting above.
                MessageBox.Show("Failed to load Banscripupdatesegment due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Returns the distinct client codes with a futures-and-options position, an equity
        /// position or an equity holding in any instrument listed in Variables.cHighRiskisin.
        /// </summary>
        public static List<string> GetHighRiskClientlist()
        {
            List<string> lstHRclient = new List<string>(), lstHRclient1 = new List<string>(), lsttemp3 = new List<string>();
            try
            {
                // Futures-and-options positions match on Symbol, while equity positions and
                // holdings match on ISINCode, against the same cHighRiskisin list. The result
                // keeps first-seen order: futures-and-options clients, then equity positions, then
                // holdings.
                lstHRclient = Variables.cFONETPosition.Where(x => Variables.cHighRiskisin.Contains(x.Value.Symbol)).Select(clnt => clnt.Value.Client).ToList();
                lstHRclient1 = Variables.cEQNETPosition.Where(x => Variables.cHighRiskisin.Contains(x.Value.ISINCode)).Select(clnt => clnt.Value.Client).ToList();
                lsttemp3 = Variables.cEQHolding.Where(x => Variables.cHighRiskisin.Contains(x.Value.ISINCode)).Select(clnt => clnt.Value.Client).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
            // If a query throws, its list and those after it stay empty. Duplicate client codes
            // across and within the three sources collapse to one entry.
            return lstHRclient.Union(lstHRclient1).Union(lsttemp3).ToList();
        }
    }
}
