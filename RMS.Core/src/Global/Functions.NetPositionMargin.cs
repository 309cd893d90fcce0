/*
 * Computes and stores position risk data for the RMS client. Requests to a licence server are
 * posted over HTTP, with a second configured address tried if the first fails. Settings from the
 * app config are loaded into Variables.para, which later calls read by key, so loadconfig has to
 * run before them. GetMarginby works out the margin for one derivatives position from the risk and
 * margin-parameter tables held in Variables. The rest loads or replays data: POSITION.DAT lines,
 * team alert deposits and margin-analysis rows from Oracle.
 */
using RMS.DataAccess;
using RMS.Logs;
using RMS.Reports;
using RMS.Masters;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using RMS.Communication;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Runtime.Remoting.Contexts;
using System.Net.Mail;
using System.Security.AccessControl;
using RMS.Masters.RPF;

namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Send request to the server for data exchange, all methods should use this method
        /// </summary>
        public static string SendRequest(string ReqString)
        {
            // Returns the decrypted reply text. If anything in the try block throws, the result of
            // the fallback address is decrypted and returned instead, which may be empty.
            string ResString = string.Empty;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["LICENCESERVER"] ?? "http://rms-server.example:8089");
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Accept = "Accept=text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                // The body is written as ASCII after passing through GetEncrypt, and the stream is
                // disposed before the response is requested.
                using (StreamWriter stOut = new StreamWriter(request.GetRequestStream(), Encoding.ASCII))
                    stOut.Write(GetEncrypt(ReqString));
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // The reply is carried in the HTTP status description rather than the body. The
                // part after the first "&&&" is kept, for example "OK&&&payload" gives "payload".
                // A description with no separator throws and so triggers the fallback.
                ResString = response.StatusDescription.Split(new string[] { "&&&" }, StringSplitOptions.None)[1];
            }
            catch (Exception ex)
            {

                // The fallback call runs before the exception is logged. Its raw result, not
                // decrypted, is decrypted by the return below.
                ResString = SendRequestip(ReqString);
                LogWriter.Log(ex);
            }
            
            return GetDecrypt(ResString);
        }
        /// <summary>
        /// Same request as SendRequest, sent to the LICENCESERVERIP setting. It returns the
        /// undecrypted reply text, or an empty string after showing a message box when the call
        /// fails.
        /// </summary>
        public static string SendRequestip(string ReqString)
        {
            string ResString = string.Empty;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["LICENCESERVERIP"] ?? "http://203.0.113.10:8089");
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Accept = "Accept=text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                using (StreamWriter stOut = new StreamWriter(request.GetRequestStream(), Encoding.ASCII))
                    stOut.Write(GetEncrypt(ReqString));
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                ResString = response.StatusDescription.Split(new string[] { "&&&" }, StringSplitOptions.None)[1];
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
                MessageBox.Show("Connectivity issue pls check your internet connection");
            }


            return ResString;
        }
        /// <summary>
        /// Encrypt client request if needed
        /// </summary>
        public static string GetEncrypt(string instr)
        {
            // Returns the input unchanged, so requests go out as given.
            return instr;
        }

        /// <summary>
        /// decrypt client request if needed
        /// </summary>
        public static string GetDecrypt(string instr)
        {
            // Returns the input unchanged, mirroring GetEncrypt.
            return instr;
        }
        /// <summary>
        /// load config from configuration file
        /// </summary>

        public static void loadconfig()
        {

            // Creates the shared settings dictionary on first use. Later calls reuse the same
            // instance, so holders of a reference see the reload.
            if (Variables.para == null)
            {
                Variables.para = new ConcurrentDictionary<string, string>();
            }
            // Clearing before refilling drops keys that were removed from the config file. Readers
            // that run during the reload can briefly find a key missing.
            Variables.para.Clear();
            
            foreach (var value in ConfigurationManager.AppSettings.AllKeys)
            {
                Variables.para.TryAdd(value, ConfigurationManager.AppSettings[value]);
            }
        }

        /// <summary>
        /// Returns four values for one position: [0] base margin plus premium plus additional
        /// margin, [1] base plus premium, [2] additional margin, [3] premium (theoloss). The base
        /// is the larger of the worst scan loss and the short-option minimum. All four stay zero
        /// when the symbol has no risk record or when any step throws, because result is only
        /// written at the end.
        /// </summary>
        public static decimal[] GetMarginby(FONETPosition fon)
        {
            Dictionary<string, RPFMaster> DictRisk;
            RPFMaster obj;
            FutureInfo futureinfo;
            OptionInfo optioninfo;
            ScanArray tmpscr = null;
            decimal[] result = new decimal[4];
            MarginParameters objMPF = null;
            Dictionary<string, MarginParameters> cMarginParam;
            // Sixteen entries, one per scan scenario of the risk array. Each starts at zero and
            // receives the negated scan value.
            decimal[] array = new decimal[16];
            decimal AddMargin = 0;
            decimal ssoMargin = 0;
            decimal theoloss = 0;
            try
            {
                
                // A segment missing from cRiskParamFile leaves DictRisk null, and the next line
                // then throws into the catch, giving an all-zero result.
                Variables.cRiskParamFile.TryGetValue(fon.Segment, out DictRisk);
                DictRisk.TryGetValue(fon.Symbol, out obj);
                if (obj == null)
                {

                    AddMargin = 0;
                    return result;
                }

                Variables.cMarginParam.TryGetValue(fon.Segment, out cMarginParam);
                // For these derivatives segments, margin parameters are looked up by symbol alone.
                // A missing symbol gets a default record that is added to the shared table, so
                // later calls reuse it.
                if(fon.Segment == "NSEFO" || fon.Segment == "BSEFO" || fon.Segment == "MCXCD" || fon.Segment == "NSECD" || fon.Segment == "MCXFO" || fon.Segment == "BSECD")
                {
                    if (!cMarginParam.TryGetValue(fon.Symbol, out objMPF))
                    {
                        objMPF = new MarginParameters();
                        objMPF.sSYMBOL = fon.Symbol;
                        objMPF.sINSTRUMENT_TYPE = "DEF";
                        objMPF.dtEXPIRYDATE = Convert.ToDateTime("01-JAN-1980");

                        // Currency segments pick an initial margin from the first three letters of
                        // a symbol longer than four characters: EUR 0.3, JPY 0.7, USD and anything
                        // else 0.5.
                        if (fon.Segment == "MCXCD" || fon.Segment == "NSECD" || fon.Segment == "BSECD")
                        {
                            if (fon.Symbol != null && fon.Symbol.Length > 4 && fon.Symbol.Substring(0, 3) == "EUR")
                            {
                                objMPF.nINIT_MARGIN = 0.3M; ;
                            }
                            else if (fon.Symbol != null && fon.Symbol.Length > 4 && fon.Symbol.Substring(0, 3) == "JPY")
                            {
                                objMPF.nINIT_MARGIN = 0.7M;
                            }
                            else if (fon.Symbol != null && fon.Symbol.Length > 4 && fon.Symbol.Substring(0, 3) == "USD")
                            {
                                objMPF.nINIT_MARGIN = 0.5M;
                            }
                            else
                            {
                                objMPF.nINIT_MARGIN = 0.5M;
                            }
                        }
                        else
                        {
                            objMPF.nINIT_MARGIN = 0M;
                        }

                        // Default exposure margin percent: 1.5 for currency segments, 5 for the
                        // other segments in this branch. It feeds AddMargin below.
                        if (fon.Segment == "MCXCD" || fon.Segment == "NSECD" || fon.Segment == "BSECD")
                        { objMPF.nEXP_MGN = 1.5M; }
                        else { objMPF.nEXP_MGN = 5; }

                        objMPF.nADD_MGN_PREEXPIRY = 0;
                        objMPF.nTOTAL_MGN = 0;
                        objMPF.nADD_MGN_LONG = 0;
                        objMPF.nADD_MGN_SHORT = 0;
                        objMPF.nSPL_CASH_LONG = 0;
                        objMPF.nSPL_CASH_SHORT = 0;
                        objMPF.nTENDER_MGN = 0;
                        objMPF.nDELLIVERY_MGN = 0;
                        cMarginParam.Add(objMPF.sSYMBOL, objMPF);
                    }
                }                
                else
                {

                    // Other segments key parameters by symbol followed by the expiry as ddMMyyyy.
                    // An unmatched key gets a fresh record that is not stored.
                    cMarginParam.TryGetValue(fon.Symbol + fon.ExpiryDate.ToString("ddMMyyyy"), out objMPF);
                    if (objMPF == null)
                    {
                        objMPF = new MarginParameters();
                    }
                    // For MCX this sets nElm_long to 1 on the record found, so a stored parameter
                    // object is changed in place. AddMargin then works out to 1% of the contract
                    // value.
                    if (fon.Segment == "MCX")
                    {
                        objMPF.nElm_long = 1;
                    }
                }

                // An option type of "FX" marks a future. Its scan array is found by expiry date,
                // and a missing expiry leaves every scenario at zero.
                if (fon.OptionType == "FX")
                {
                    obj.cFutureInfo.TryGetValue(fon.ExpiryDate.Date, out futureinfo);
                    if (futureinfo != null)
                    {
                        // NSEFO scan values are scaled by lot size here. Other segments keep
                        // per-unit values, and only MCX scales them later, by lot size times
                        // Comultiplier.
                        for (int i = 0; i < 16; i++)
                        {
                            if (fon.Segment == "NSEFO")
                            {
                                array[i] = array[i] + (fon.LotSize * -1 * futureinfo.cScanArray.Array[i]);
                            }
                            else
                            {
                                array[i] = array[i] + (futureinfo.cScanArray.Array[i] * -1);
                            }
                        }
                    }
                }
                else
                {
                    obj.cOptionInfo.TryGetValue(fon.ExpiryDate.Date, out optioninfo);
                    if (optioninfo != null)
                    {
                        // The option scan key is the strike plus the first letter of the option
                        // type. Currency segments use four decimals, for example 72.5 and "CE"
                        // give "72.5000C". Others use two, for example 18000 and "PE" give
                        // "18000.00P".
                        if(fon.Segment == "NSECD" || fon.Segment == "BSECD" || fon.Segment == "MCXCD")
                        { optioninfo.cScanArray.TryGetValue(fon.StrikePrice.ToString("0.0000") + fon.OptionType.Substring(0, 1), out tmpscr); }
                        else { optioninfo.cScanArray.TryGetValue(fon.StrikePrice.ToString("0.00") + fon.OptionType.Substring(0, 1), out tmpscr); }
                        if (tmpscr != null)
                        {
                            for (int i = 0; i < 16; i++)
                            {
                                if (fon.Segment == "NSEFO")
                                {
                                    array[i] = array[i] + (fon.LotSize * -1 * tmpscr.Array[i]);
                                }
                                else
                                {
                                    array[i] = array[i] + (tmpscr.Array[i] * -1);
                                }
                            }
                            // Premium value: lot size times the scan price for NSEFO, with
                            // Comultiplier as an extra factor elsewhere. For example, lot 50 at
                            // price 12 gives 600.
                            if(fon.Segment=="NSEFO")
                            { 
                                theoloss = fon.LotSize * tmpscr.Price; } 
                            else
                            {
                                theoloss = (decimal)fon.Comultiplier * fon.LotSize * tmpscr.Price;
                            }
                        }
                    }
                    
                    // The short-option minimum is lot size times SomTires. It is set for options
                    // even when no scan array matched, and stays zero for futures.
                    ssoMargin = fon.LotSize * obj.SomTires;
                }

                // Additional margin is added only when the SPANONLY setting is exactly "N";
                // otherwise it stays zero. A missing key throws, so loadconfig must have run.
                if (Variables.para["SPANONLY"] == "N")
                {
                    // Percent of contract value. For example, lot 50, underlying 100 and nEXP_MGN
                    // 5 give 50*100*5/100 = 250.
                    if (fon.Segment == "NSEFO" || fon.Segment == "NSECD" || fon.Segment == "BSECD" || fon.Segment == "MCXCD")
                    {
                        AddMargin = fon.LotSize * obj.cUnderLayingInfo.UnderlayingPrice * objMPF.nEXP_MGN / 100;
                    }
                    else
                    {
                        // The other segments use lot size times Comultiplier times the underlying
                        // price times nElm_long percent. For example, lot 10, multiplier 100,
                        // price 50 and nElm_long 1 give 500.
                        AddMargin = (fon.LotSize * (decimal)fon.Comultiplier) * obj.cUnderLayingInfo.UnderlayingPrice * objMPF.nElm_long / 100;
                    }
                }


                // The scan loss is the largest negated scan value taken as an absolute. For
                // example, scan values {-200, 50} negate to {200, -50}, giving 200. MCX then
                // scales it by lot size times Comultiplier before comparing it with the
                // short-option minimum.
                if(fon.Segment=="MCX")
                {
                    if (ssoMargin > (Math.Abs(array.Max()) * fon.LotSize * (decimal)fon.Comultiplier))
                    {
                        result[0] = ssoMargin + theoloss + AddMargin;
                        result[1] = ssoMargin + theoloss;
                        result[2] = AddMargin;
                        result[3] = theoloss;
                    }
                    else
                    {
                        result[0] = Math.Abs(array.Max()) * fon.LotSize * (decimal)fon.Comultiplier + theoloss + AddMargin;
                        result[1] = Math.Abs(array.Max()) * fon.LotSize * (decimal)fon.Comultiplier + theoloss;
                        result[2] = AddMargin;
                        result[3] = theoloss;
                    }
                }
                else
                { 
                 // Other segments compare the scan loss as it stands, already lot-scaled for
                 // NSEFO. Whichever of it and ssoMargin is larger becomes the base.
                 if (ssoMargin > Math.Abs(array.Max()))
                    {
                          result[0] = ssoMargin + theoloss + AddMargin;
                          result[1] = ssoMargin + theoloss;
                          result[2] = AddMargin;
                          result[3] = theoloss;
                    }
                    else
                    {
                        result[0] = Math.Abs(array.Max()) + theoloss + AddMargin;
                        result[1] = Math.Abs(array.Max()) + theoloss;
                        result[2] = AddMargin;
                        result[3] = theoloss;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
            return result;
        }
        /// <summary>
        /// Returns only the total, element [0], so it is zero whenever GetMarginby returns its
        /// empty result.
        /// </summary>
        public static decimal GetMargin(FONETPosition fon)
        {
            decimal[] arr = GetMarginby(fon);
            return arr[0];
        }

        /// <summary>
        /// Runs only when the ANALYSIS setting is "Y" and RMS_HOME holds POSITION.DAT. Each line is
        /// handed to a FONETPosition constructor with CurrentExpiry parsed as ddMMyyyy. The object
        /// is not kept here.
        /// </summary>
        public static void UploadPosition()
        {
            if (Variables.para["ANALYSIS"] == "Y")
            {
                if (File.Exists(Variables.para["RMS_HOME"] + "\\POSITION.DAT"))
                {
                    foreach (string line in File.ReadAllLines(Variables.para["RMS_HOME"] + "\\POSITION.DAT"))
                    {
                        // A line or expiry that throws stops the loop, and nothing here catches
                        // it.
                        FONETPosition fo = new FONETPosition(null, line, DateTime.ParseExact(Variables.CurrentExpiry, "ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture));
                    }
                }

            }
        }

        /// <summary>
        /// Builds a FONETPosition from the line before writing. If that or the expiry parse throws,
        /// the file is left untouched and false is returned.
        /// </summary>
        public static bool Addposition(string line)
        {
            bool status = false;
            try
            {
                if (File.Exists(Variables.para["RMS_HOME"] + "\\POSITION.DAT"))
                {
                    FONETPosition fo = new FONETPosition(null, line, DateTime.ParseExact(Variables.CurrentExpiry, "ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture));
                    // An existing file gets a newline before the line, so each call adds one line
                    // and none run together.
                    File.AppendAllText(Variables.para["RMS_HOME"] + "\\POSITION.DAT", Environment.NewLine + line);
                    status = true;
                }
                else
                {
                    FONETPosition fo = new FONETPosition(null, line, DateTime.ParseExact(Variables.CurrentExpiry, "ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture));
                    // A new file starts with the line itself, so it has no blank first line.
                    File.WriteAllText(Variables.para["RMS_HOME"] + "\\POSITION.DAT", line);
                    status = true;
                }
            }
            catch (Exception ex)
            {
                status = false;
                LogWriter.Log(ex);
            }
            return status;
        }

        /// <summary>
        /// Rebuilds the team alert table from rmsc_teamdeposit. The shared dictionary is cleared
        /// and refilled in place, so holders of the reference see the new contents.
        /// </summary>
        public static void LoadTeamAlert()
        {
            OracleConnection Cn = null;
            if (Variables.cTeamAlert == null)
            {
                Variables.cTeamAlert = new ConcurrentDictionary<string, AlertGeneratorTeam>();
            }
            Variables.cTeamAlert.Clear();
            OracleDataAccess.GetConnection(ref Cn);

            try
            {
                LogWriter.UpdateStatusMessage("Team Alert Master Start Loading");
                // The query adds cash and non-cash deposits with NULLs counted as zero, and
                // defaults the email flag to 'N'.
                OracleCommand cmd = new OracleCommand("select segment, segment_type, team,nvl(deposit,0)+nvl(noncashdeposit,0) deposit, email, nvl(sendemail,'N') Semail from rmsc_teamdeposit", Cn);
                DataSet ds = new DataSet();
                new OracleDataAdapter(cmd).Fill(ds);

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    AlertGeneratorTeam alert = new AlertGeneratorTeam();
                    alert.Client = dr["TEAM"].ToString().Trim();
                    alert.Segment = dr["SEGMENT"].ToString().Trim();
                    alert.Segment_Type = dr["SEGMENT_TYPE"].ToString().Trim();
                    alert.Deposit = Convert.ToDecimal(dr["DEPOSIT"].ToString().Trim());
                    alert.Emailto = dr["EMAIL"].ToString().Trim();
                    alert.SendEmail = dr["SEMAIL"].ToString().Trim();

                    // The key is TEAM, SEGMENT and SEGMENT_TYPE upper-cased and joined. A
                    // duplicate key keeps the first row read.
                    Variables.cTeamAlert.TryAdd(alert.Client.ToUpper() + alert.Segment.ToUpper() + alert.Segment_Type.ToUpper(), alert);
                }
                // The connection is closed only when the load succeeds.
                Cn.Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to load Team Alert Master due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("Team Alert Master  Sucessfully Loaded");
        }

        /// <summary>
        /// Runs every loaded team alert unless start-of-day processing is in progress. A segtype of
        /// "FO" calls calculatefo and any other value calls calculateEQ. Each alert is passed its
        /// own segment and client rather than the seg argument.
        /// </summary>
        public static void calculateTeamalerts(string seg, string segtype)
        {
            try
            {
                // Skipping during BOD avoids alert runs while that processing is under way.
                if (!Variables.BODInprogress)
                {
                    if (Variables.cTeamAlert == null)
                    {
                        Variables.cTeamAlert = new ConcurrentDictionary<string, AlertGeneratorTeam>();
                    }

                    foreach (AlertGeneratorTeam alert in Variables.cTeamAlert.Values)
                    {
                        if (segtype == "FO")
                        {
                            alert.calculatefo(new ExchangeAlertEventArgTeam(alert.Segment, alert.Segment_Type, null, false, alert.Client));
                        }
                        else
                        {
                            alert.calculateEQ(new ExchangeAlertEventArgTeam(alert.Segment, alert.Segment_Type, null, false, alert.Client));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
       /// <summary>
       /// Loads rmsc_marginanalysis rows and constructs one MarginAnalysis per row. The shared
       /// dictionary is created or emptied first, and any filling happens outside this method.
       /// </summary>
       public static void LoadMarginAnalysis()
        {
            OracleConnection Cn = null;
            DataSet ds = new DataSet();
            if (Variables.CMarginAnalysis == null)
            {
                Variables.CMarginAnalysis = new ConcurrentDictionary<string, MarginAnalysis>();
            }
            else
            {
                Variables.CMarginAnalysis.Clear();
            }
            OracleDataAccess.GetConnection(ref Cn);

            try
            {
                LogWriter.UpdateStatusMessage("MarginAnalysis Start Loading");
                OracleCommand cmd = new OracleCommand("select * from rmsc_marginanalysis where reportdate >= :fromdate and reportdate <= :todate", Cn);
                // The range runs inclusively from the previous NSEFO business date to the current
                // business date, using dates only. A missing NSEFO entry throws into the catch.
                cmd.Parameters.Add("fromdate", OracleDbType.Date).Value = Variables.PrevBusinessDate["NSEFO"].Date;
                cmd.Parameters.Add("todate", OracleDbType.Date).Value = Variables.BusinessDate.Date;
                OracleDataAdapter oda = new OracleDataAdapter(cmd);
                oda.Fill(ds, "table");
                foreach (DataRow dr in ds.Tables["table"].Rows)
                {
                    // Each row goes to the MarginAnalysis constructor, and the object is not kept
                    // by this loop.
                    MarginAnalysis caMarginAnalysis = new MarginAnalysis(dr);
                }
                Cn.Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to  MarginAnalysis due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("MarginAnalysis  Sucessfully Loaded");
        }

    }
}
