/*
 * Reads exchange peak-margin files, team deposits from Oracle, a T1 scrip list and pending
 * fund-upload rows into the shared collections held on Variables, and copies each client's peak
 * margin onto the matching client-master record. Peak-margin lines go through a per-segment column
 * layout, then into an ExchangePeakmargin that totals them per file, and its PeakMargin is written
 * to the segment's field on the trading or plain client master. Two routines add or remove
 * download entries under a segment in RMSMAIN.XML in the RMS home folder, saving the whole
 * document back each time. The max-margin helpers keep one record per composite string key and
 * update it in place on repeat calls. stopstart pauses and resumes the trade importers in three
 * separate passes, so every importer is flagged off before the method waits on any of them.
 */
using Newtonsoft.Json;
using Oracle.ManagedDataAccess.Client;
using RMS.Communication;
using RMS.DataAccess;
using RMS.Import;
using RMS.Logs;
using RMS.Reports;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Windows.Forms;
using System.Xml;

namespace RMS.Global
{
    public partial class Functions
    {
        public static readonly Object mloc = new Object();
        private static readonly object _SyncObjMktPicProfile = new object();

        private static readonly object loclalert = new object();


        private static readonly object loclpos = new object();

        /// <summary>
        /// Segment picks the column layout and must be one of the exact upper-case codes in the
        /// switch. The file name without its extension is passed to Addmargin as the key for this
        /// file's figures, so loading another file for the same client adds a separate entry
        /// instead of overwriting this one.
        /// </summary>
        public static void LoadPeakMargin(string Segment, string file)
        {
            // The dictionary is created lazily, and existing entries are kept, so repeated loads
            // accumulate into the same ExchangePeakmargin objects.
            if (Variables.cExchangePeak == null)
            {
                Variables.cExchangePeak = new ConcurrentDictionary<string, ExchangePeakmargin>();
            }
            string filename = Path.GetFileNameWithoutExtension(file);
            // The whole file is read before the try block, so a missing or unreadable file throws
            // to the caller rather than being logged here.
            string[] lines = File.ReadAllLines(file);
            try
            {
                foreach (string line in lines)
                {
                    string[] words;
                    string client = string.Empty;
                    double amt = 0;
                    switch (Segment)
                    {
                        case "NSEFO":
                            words = line.Split(',');
                            // A line with any other field count leaves client empty, and the
                            // empty-client check below then ends the whole load.
                            if (words.Length != 9)
                                break;
                            client = words[1].Trim().ToUpper();


                            // A trailing "P" marks a proprietary line, whose amount is booked
                            // against the segment's pro code from cSegmentInfo instead of the
                            // client code in column 1.
                            if (words[8].Trim() == "P")
                                client = Variables.cSegmentInfo["NSEFO"].procode;
                            amt = Convert.ToDouble(words[7].Trim());
                            break;
                        case "NSEEQ":
                            words = line.Split(',');
                            if (words.Length != 9)
                                break;
                            client = words[1].Trim().ToUpper();

                            if (words[8].Trim() == "P")
                                client = Variables.cSegmentInfo["NSEEQ"].procode;
                            amt = Convert.ToDouble(words[7].Trim());
                            break;
                        case "NSECD":
                            words = line.Split(',');
                            // The currency layout has one field fewer than the equity and F&O
                            // layouts, so the amount and pro flag sit one column earlier.
                            if (words.Length != 8)
                                break;
                            client = words[1].Trim().ToUpper();

                            if (words[7].Trim() == "P")
                                client = Variables.cSegmentInfo["NSECD"].procode;
                            amt = Convert.ToDouble(words[6].Trim());
                            break;
                        case "BSEEQ":
                            words = line.Split(',');
                            // This layout has no pro flag, so every line is booked under the
                            // client code in column 1.
                            if (words.Length != 10)
                                break;
                            client = words[1].Trim().ToUpper();
                            amt = Convert.ToDouble(words[9].Trim());
                            break;

                        case "MCX":
                            words = line.Split(',');
                            if (words.Length != 12)
                                break;
                            // The client code is in column 5 here, and the literal "*OWN*" stands
                            // for the segment's own position, mapped to the pro code.
                            client = words[4].Trim().ToUpper();
                            if (client == "*OWN*")
                            {
                                client = Variables.cSegmentInfo["MCX"].procode;
                            }
                            amt = Convert.ToDouble(words[8].Trim());
                            break;
                        case "NCDEX":
                            words = line.Split(',');
                            if (words.Length != 20)
                                break;
                            client = words[1].Trim().ToUpper();
                            // Column 1 holds the client code itself, and the single letter "P" in
                            // that column is treated as the pro account.
                            if (client == "P")
                                client = Variables.cSegmentInfo["NCDEX"].procode;
                            // The amount is the sum of columns 4 and 5; for example, 1200.5 and
                            // 300 give 1500.5.
                            amt = Convert.ToDouble(words[4].Trim()) + Convert.ToDouble(words[5].Trim());
                            break;
                    }
                    // This is a return, not a continue: an unknown segment or one line with no
                    // usable client stops processing at that line, and earlier lines stay applied.
                    if (Segment == null || client == string.Empty)
                        return;
                    ExchangePeakmargin _exchangePeakmargin = null;
                    // Keys are the segment followed by the client with no separator, for example
                    // "NSEFO" plus "AB12" gives "NSEFOAB12".
                    if (Variables.cExchangePeak.TryGetValue(Segment + client, out _exchangePeakmargin))
                    {
                        _exchangePeakmargin.Addmargin(filename, amt);
                    }
                    else
                    {
                        _exchangePeakmargin = new ExchangePeakmargin(Segment, client);
                        _exchangePeakmargin.Addmargin(filename, amt);
                    }
                    // The trading client master is checked first, and the client master is updated
                    // only when the code is absent there. The lookup uses the possibly pro-mapped
                    // client, so pro totals land on the pro code's record.
                    if (Variables.cTradingClientMaster != null && Variables.cTradingClientMaster.ContainsKey(client))
                    {
                        // Equity segments write to PeakMarginCM, F&O to PeakMarginFO, currency to
                        // PeakMarginCD, and each commodity exchange to its own field, always with
                        // the running PeakMargin after this line was added.
                        if (_exchangePeakmargin.Segment == "NSEEQ" || _exchangePeakmargin.Segment == "BSEEQ")
                        {
                            Variables.cTradingClientMaster[_exchangePeakmargin.Client].PeakMarginCM = _exchangePeakmargin.PeakMargin;
                        }
                        else if (_exchangePeakmargin.Segment == "NSEFO" || _exchangePeakmargin.Segment == "BSEFO")
                        {
                            Variables.cTradingClientMaster[_exchangePeakmargin.Client].PeakMarginFO = _exchangePeakmargin.PeakMargin;
                        }
                        else if (_exchangePeakmargin.Segment == "NSECD" || _exchangePeakmargin.Segment == "BSECD")
                        {
                            Variables.cTradingClientMaster[_exchangePeakmargin.Client].PeakMarginCD = _exchangePeakmargin.PeakMargin;
                        }
                        else if (_exchangePeakmargin.Segment == "MCX")
                        {
                            Variables.cTradingClientMaster[_exchangePeakmargin.Client].PeakMarginMCX = _exchangePeakmargin.PeakMargin;
                        }
                        else if (_exchangePeakmargin.Segment == "NCDEX")
                        {
                            Variables.cTradingClientMaster[_exchangePeakmargin.Client].PeakMarginNCDEX = _exchangePeakmargin.PeakMargin;
                        }
                    }
                    else if (Variables.cClientMaster != null && Variables.cClientMaster.ContainsKey(client))
                    {
                        if (_exchangePeakmargin.Segment == "NSEEQ" || _exchangePeakmargin.Segment == "BSEEQ")
                        {
                            Variables.cClientMaster[_exchangePeakmargin.Client].PeakMarginCM = _exchangePeakmargin.PeakMargin;
                        }
                        else if (_exchangePeakmargin.Segment == "NSEFO" || _exchangePeakmargin.Segment == "BSEFO")
                        {
                            Variables.cClientMaster[_exchangePeakmargin.Client].PeakMarginFO = _exchangePeakmargin.PeakMargin;
                        }
                        else if (_exchangePeakmargin.Segment == "NSECD" || _exchangePeakmargin.Segment == "BSECD")
                        {
                            Variables.cClientMaster[_exchangePeakmargin.Client].PeakMarginCD = _exchangePeakmargin.PeakMargin;
                        }
                        else if (_exchangePeakmargin.Segment == "MCX")
                        {
                            Variables.cClientMaster[_exchangePeakmargin.Client].PeakMarginMCX = _exchangePeakmargin.PeakMargin;
                        }
                        else if (_exchangePeakmargin.Segment == "NCDEX")
                        {
                            Variables.cClientMaster[_exchangePeakmargin.Client].PeakMarginNCDEX = _exchangePeakmargin.PeakMargin;
                        }
                    }

                }
            }
            catch (Exception Ex)
            {
                LogWriter.Log(Ex);
            }
        }
        /// <summary>
        /// This Function is used to update RMSMAIN XMLfile to reflect updation in control 
        /// 
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="downloadtype"></param>
        /// <param name="sourcefolder"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="Decri"></param>
        /// <param name="sheduledtime"></param>
        public static void updatermsmainxml(string segment, string downloadtype,
              string sourcefolder, string name, string description, string Decri, string sheduledtime)
        {
            // ID ends as the ID of the last "files" node read under the matching segment, and the
            // new entry gets that plus one. For example, existing IDs 3 then 7 give a new ID of 8.
            XmlDocument xmldoc = new XmlDocument();
            int ID = 0;
            bool status = true;
            string RMSXMLFILE = Variables.RMS_HOME + "\\RMSMAIN.XML";
            if (!File.Exists(RMSXMLFILE))
            {
                MessageBox.Show("Parameter File " + RMSXMLFILE + " Not Found.");
                return;
            }
            xmldoc.Load(RMSXMLFILE);
            foreach (XmlNode parentnode in xmldoc.SelectNodes("/root/segment"))
            {
                // The stored segment name is upper-cased before comparing, so the segment argument
                // must already be upper case to match.
                if (parentnode.SelectSingleNode("name").InnerText.ToUpper() == segment)
                {
                    foreach (XmlNode childnode in parentnode.SelectNodes("files"))
                    {
                        ID = int.Parse(childnode["ID"].InnerText.ToString());
                        // File names are compared case-insensitively, and any match makes the
                        // method leave the segment unchanged.
                        if (childnode["name"].InnerText.ToString().ToUpper() == name.ToUpper())
                        {
                            status = false;
                        }
                    }
                    if (status)
                    {
                        XmlNode subchild = xmldoc.CreateElement("files");
                        XmlElement IDch = xmldoc.CreateElement("ID");
                        XmlElement downloadTypech = xmldoc.CreateElement("downloadType");
                        XmlElement sourcefolderch = xmldoc.CreateElement("sourcefolder");
                        XmlElement destinationch = xmldoc.CreateElement("destination");
                        XmlElement extractedfolderch = xmldoc.CreateElement("extractedfolder");
                        XmlElement namech = xmldoc.CreateElement("name");
                        XmlElement descriptionch = xmldoc.CreateElement("description");
                        XmlElement Descrich = xmldoc.CreateElement("Decri");
                        XmlElement sheduledtimech = xmldoc.CreateElement("sheduledtime");
                        XmlElement keych = xmldoc.CreateElement("key");
                        IDch.InnerText = (ID + 1).ToString();
                        subchild.AppendChild(IDch);
                        downloadTypech.InnerText = downloadtype;
                        subchild.AppendChild(downloadTypech);
                        sourcefolderch.InnerText = sourcefolder;
                        subchild.AppendChild(sourcefolderch);
                        // Destination and extracted folders are fixed values rather than
                        // parameters, and the key is written as a placeholder string.
                        destinationch.InnerText = "d:\\RPFFILES";
                        subchild.AppendChild(destinationch);
                        extractedfolderch.InnerText = "d:\\RPFFILES";
                        subchild.AppendChild(extractedfolderch);
                        namech.InnerText = name;
                        subchild.AppendChild(namech);
                        descriptionch.InnerText = description;
                        subchild.AppendChild(descriptionch);
                        Descrich.InnerText = Decri;
                        subchild.AppendChild(Descrich);
                        sheduledtimech.InnerText = sheduledtime;
                        subchild.AppendChild(sheduledtimech);
                        keych.InnerText = "TOBEFILLED";
                        subchild.AppendChild(keych);
                        parentnode.AppendChild(subchild);
                    }
                }
            }
            // The document is saved even when nothing was added, rewriting the file with the
            // loaded content.
            xmldoc.Save(RMSXMLFILE);
        }

        /// <summary>
        /// This function is to update RMSMAIN.XMLFILE to delete the entries
        /// 
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="name"></param>
        public static void removefromrmsmain(string segment, string name)
        {
            XmlDocument xmldoc = new XmlDocument();
            string RMSXMLFILE = Variables.RMS_HOME + "\\RMSMAIN.XML";
            if (!File.Exists(RMSXMLFILE))
            {
                MessageBox.Show("Parameter File " + RMSXMLFILE + " Not Found.");
                return;
            }
            xmldoc.Load(RMSXMLFILE);
            foreach (XmlNode parentnode in xmldoc.SelectNodes("/root/segment"))
            {
                // Matching works as in updatermsmainxml: an upper-cased stored segment name
                // against the argument as given, and a case-insensitive file name.
                if (parentnode.SelectSingleNode("name").InnerText.ToUpper() == segment)
                {
                    foreach (XmlNode childnode in parentnode.SelectNodes("files"))
                    {
                        if (childnode["name"].InnerText.ToString().ToUpper() == name.ToUpper())
                        {
                            parentnode.RemoveChild(childnode);
                        }
                    }
                }
            }
            xmldoc.Save(RMSXMLFILE);
        }

        public static void LoadTeamAdeposit()
        {
            OracleConnection con = null;
            // The dictionary is cleared before every load, so this is a full refresh rather than a
            // merge.
            if (Variables.cTeamAlert == null)
            {
                Variables.cTeamAlert = new ConcurrentDictionary<string, AlertGeneratorTeam>();
            }
            Variables.cTeamAlert.Clear();
            OracleDataAccess.GetConnection(ref con);
            try
            {
                LogWriter.UpdateStatusMessage("Team Alert Master Start Loading");
                // Deposit is cash plus non-cash with nulls counted as zero; for example, 50000
                // cash and a null non-cash deposit give 50000. A null sendemail reads as "N".
                OracleCommand cmd = new OracleCommand("select segment, segment_type, team,nvl(deposit,0)+nvl(noncashdeposit,0) deposit, email, nvl(sendemail,'N') Semail from rmsc_teamdeposit", con);
                DataSet ds = new DataSet();
                new OracleDataAdapter(cmd).Fill(ds);


                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    AlertGeneratorTeam dtr = new AlertGeneratorTeam();


                    dtr.Client = row["team"].ToString().Trim();
                    dtr.Segment = row["segment"].ToString().Trim();
                    dtr.Segment_Type = row["segment_type"].ToString().Trim();
                    dtr.Deposit = Convert.ToDecimal(row["deposit"].ToString().Trim());
                    dtr.Emailto = row["email"].ToString().Trim();
                    dtr.SendEmail = row["semail"].ToString().Trim();
                    // Keys join team, segment and segment type upper-cased with no separator.
                    // TryAdd keeps the first row when two rows produce the same key.
                    Variables.cTeamAlert.TryAdd(dtr.Client.ToUpper() + dtr.Segment.ToUpper() + dtr.Segment_Type.ToUpper(), dtr);
                    // The team code is looked up in the client master as read, without
                    // upper-casing, and its Deposit is overwritten with the combined amount as a
                    // double.
                    if (Variables.cClientMaster != null && Variables.cClientMaster.ContainsKey(dtr.Client)) Variables.cClientMaster[dtr.Client].Deposit = (double)dtr.Deposit;
                }
                // The connection is closed only on the success path, after all rows are applied.
                con.Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to load Team Alert Master due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            LogWriter.UpdateStatusMessage("Team Alert Master  Sucessfully Loaded");
        }

        /// <summary>
        /// Keeps one PmaxMargin per client and segment, keyed by the two strings joined.
        /// </summary>
        public static void addmaxmargin(string clt, string seg, decimal mgn)
        {
            if (Variables.cPmaxMargin == null)
                Variables.cPmaxMargin = new ConcurrentDictionary<string, PmaxMargin>();
            PmaxMargin pm;
            Variables.cPmaxMargin.TryGetValue(clt + seg, out pm);
            if (pm == null)
            {
                pm = new PmaxMargin();
                pm.client = clt;
                pm.Margin = mgn;
                pm.Segment = seg;
                // The time stamp is set only when the record is created; later calls replace
                // Margin but keep this time.
                pm.time = DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss");
                Variables.cPmaxMargin.TryAdd(pm.client + pm.Segment, pm);
            }
            else
            {
                pm.Margin = mgn;
            }
        }

        /// <summary>
        /// Keeps one record per client, segment and file, so the same client in two files gives two
        /// entries. A repeat call overwrites Span and ExpMargin with the latest values.
        /// </summary>
        public static void addmaxmarginfile(string clt, string seg, string file, decimal Spn, decimal Exp)
        {
            if (Variables.cPmaxMarginfile == null)
                Variables.cPmaxMarginfile = new ConcurrentDictionary<string, PmaxMarginfile>();
            PmaxMarginfile pm;
            Variables.cPmaxMarginfile.TryGetValue(clt + seg + file, out pm);
            if (pm == null)
            {
                pm = new PmaxMarginfile();
                pm.client = clt;
                pm.file = file;
                pm.Span = Spn;
                pm.ExpMargin = Exp;
                pm.Segment = seg;
                Variables.cPmaxMarginfile.TryAdd(pm.client + pm.Segment + pm.file, pm);
            }
            else
            {
                pm.Span = Spn;
                pm.ExpMargin = Exp;
                pm.Segment = seg;
            }
        }

        public static void loadt1scrip()
        {
            if (Variables.cT1t2scrip == null)
                Variables.cT1t2scrip = new ConcurrentDictionary<string, T1t2Scrip>();

            // T1.csv is resolved against the process's current directory, and nothing is loaded if
            // it is absent.
            if (File.Exists("T1.csv"))
            {
                foreach (string line in File.ReadAllLines("T1.csv"))
                {
                    string[] text = line.Split(',');
                    // Only rows dated today or earlier are taken. The second column must be day,
                    // abbreviated month name and four-digit year in invariant culture, or
                    // ParseExact throws to the caller.
                    if (DateTime.ParseExact(text[1].Trim(), "dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture).Date <= DateTime.Now.Date)
                    {
                        T1t2Scrip _t1scrip = new T1t2Scrip();
                        _t1scrip.isin = text[0].Trim();
                        _t1scrip.sdate = DateTime.ParseExact(text[1].Trim(), "dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        // Entries are keyed by ISIN and TryAdd keeps the first, so a later row or
                        // a later call does not replace an existing date.
                        Variables.cT1t2scrip.TryAdd(_t1scrip.isin, _t1scrip);
                    }
                }
            }
        }

        public static void updatefiles(string para)
        {

            foreach (string line in File.ReadAllLines("chgfile.txt"))
            {
            }
        }

        public static long startstop()
        {
            // The value comes from the STARTSTOP app setting when it parses as a whole number;
            // otherwise the built-in default is returned.
            long tim = 2630000;
            long parsed;
            if (long.TryParse(ConfigurationManager.AppSettings["STARTSTOP"], out parsed))
                tim = parsed;
            return tim;
        }

        public static void GetAllocationData()
        {
            OracleConnection con = null;
            DataSet bankds = new DataSet();
            OracleDataAccess.GetConnection(ref con);
            // Selects export rows for the business date that have no batch number, a non-null
            // export value and an expstatus that is null or INPROCESS, with the clearing
            // corporation code mapped in SQL.
            OracleCommand bankcmd = new OracleCommand(" select decode(clgcorp,'NCL',DECODE(cmcode,'M50302','GLOBE','NCL'),'ICCL')CLG,  export " + "from ccfundupload WHERE   batchno is null AND export IS NOT NULL and (EXPSTATUS is null OR EXPSTATUS = 'INPROCESS') and  " + " trunc(funddate)=:funddate", con);
            // The bound parameter takes only the date part of BusinessDate, matching
            // trunc(funddate) in the query.
            bankcmd.Parameters.Add("funddate", OracleDbType.Date).Value = Variables.BusinessDate.Date;
            OracleDataAdapter bankdap = new OracleDataAdapter(bankcmd);
            // The query runs before the try block, so database errors reach the caller instead of
            // the log.
            bankdap.Fill(bankds, "FUND");
            // The report list is reused and cleared rather than replaced, so any code holding the
            // existing list sees the new rows.
            if (Variables.fundsreport == null)
                Variables.fundsreport = new List<FundsReport>();
            else
                Variables.fundsreport.Clear();
            try
            {
                foreach (DataTable dt in bankds.Tables)
                {
                    if (dt.TableName == "FUND")
                    {
                        foreach (DataRow rw in dt.Rows)
                        {
                            // Each row is turned into a FundsReport by that type's own
                            // constructor, which reads the CLG and export columns.
                            FundsReport fr = new FundsReport(rw);
                            Variables.fundsreport.Add(fr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
        }

        public static void downloadupdate()
        {
            var client = new WebClient();
            // The update archive comes from the UPDATEURL app setting, or the built-in address
            // when the setting is missing, and is saved as RMSU.ZIP in the current directory.
            client.DownloadFile(ConfigurationManager.AppSettings["UPDATEURL"] ?? "https://updates.example/RMSUPDATE.zip", "RMSU.ZIP");
        }

        /// <summary>
        /// Stops every trade importer first, waits until each one's file scan and import in flight
        /// have ended, and only then restarts them all, so that no importer starts while another
        /// is still flagged to stop or still reading. BODInprogress stays true for the whole pass.
        /// </summary>
        public static void stopstart()
        {
            Variables.BODInprogress = true;
            foreach (clTradeImportMaster1 tr in Variables.objtrade1)
            {
                tr.clf.bStartImport = false;
            }
            foreach (clTradeImportMaster1 tr in Variables.objtrade1)
            {
                // Polls every 100 ms with no timeout, so the call blocks until that importer's
                // worker is idle and its ThreadRunning flag is cleared.
                while (tr.clf.mw.IsBusy || tr.ThreadRunning)
                    System.Threading.Thread.Sleep(100);
            }
            foreach (clTradeImportMaster1 tr in Variables.objtrade1)
            {
                tr.clf.bStartImport = true;
                // ThreadRunning is cleared here, along with re-enabling each importer, before
                // BODInprogress is released.
                tr.ThreadRunning = false;
            }
            Variables.BODInprogress = false;
        }
    }
}
