/*
 * Prepares the risk database and shared in-memory state at startup. initDataBase empties the
 * working RMSC_ tables. RemovedDuplicate trims duplicate rate rows and rebuilds the symbol map.
 * Loadrate copies app settings into the static Variables class and then calls the data loaders in
 * a fixed order. The config helpers write settings back to the executable's config file and
 * refresh the cached section so later ConfigurationManager reads see the new value. Encrypt and
 * Decrypt share one Triple DES scheme keyed from Variables.sSecKey, and the registry helpers leave
 * the last opened HKLM key in Variables.sk1.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text;
using System.Configuration;
using System.Security.Cryptography;
using RMS.DataAccess;
using Oracle.ManagedDataAccess.Client;
using System.Windows.Forms;
using System.Data;
using Microsoft.Win32;
using RMS.Logs;
using System.Data.Common;
using System.Data.OleDb;
using Excel;
using System.Net.NetworkInformation;
using System.Net.Mail;

using System.Net.Http.Headers;
using System.Net.WebSockets;
using System.Net.Http;
using Newtonsoft.Json;

namespace RMS.Global
{
    public partial class Functions
    {
        #region RMS Initialnize

        /// <summary>
        /// Empties the working tables before a fresh load, keeping party or branch master rows when
        /// the UpdatefromBackoffice flags say so. Failures are logged and shown in a message box,
        /// not rethrown, so the caller carries on either way.
        /// </summary>
        public static void initDataBase()
        {
            // The connection comes back through the ref parameter from OracleDataAccess, and one
            // command object is reused for every statement below.
            OracleConnection mycon = null;
            OracleCommand cCommand = null;
            OracleDataAccess.GetConnection(ref mycon);

            string TableNeedUpdated;

            char[] updatefrombackoffice = new char[6];

            try
            {
                // The ?? default covers a missing key, and the catch covers a config read failure.
                // In both cases every flag is treated as 'Y', so both master tables get emptied.
                TableNeedUpdated = ConfigurationManager.AppSettings["UpdatefromBackoffice"] ?? "YYYYYY";
            }
            catch (Exception Ex)
            {
                TableNeedUpdated = "YYYYYY";
                LogWriter.WriteLog(Ex);
            }
            // A five-character value is widened to six by appending 'Y' and saved back to the
            // config file. For example, "YNYYY" becomes "YNYYYY" and is persisted, so the next
            // start reads six flags.
            if (TableNeedUpdated.Length == 5)
            {
                TableNeedUpdated = TableNeedUpdated + "Y";
                Functions.AddUpdateAppSettings("UpdatefromBackoffice", TableNeedUpdated);
            }
            // Only positions 0 and 1 of these flags are read in this method.
            updatefrombackoffice = TableNeedUpdated.ToCharArray();

            try
            {
                LogWriter.UpdateStatusMessage("Database Initializing Start");
                cCommand = new OracleCommand();
                cCommand.Connection = mycon;
                // In Oracle, TRUNCATE is DDL. It commits implicitly and cannot be rolled back, so
                // each table emptied before a later failure stays empty.
                cCommand.CommandText = "truncate table RMSC_BANNEDSYMBOL";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_CLIENTREMARKS";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_DEPOSIT";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_FIN_DEPOSIT";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_FXCOTRNMAST";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_LCOTRNMAST";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_RMSBENHOLDING";
                cCommand.ExecuteNonQuery();
                // Flag 0 decides whether the party master is emptied. An 'N' keeps the existing
                // rows instead of expecting a refill.
                if (updatefrombackoffice[0] == 'Y')
                {
                    cCommand.CommandText = "truncate table RMSC_RMSPARTYMST";
                    cCommand.ExecuteNonQuery();
                }
                // Flag 1 does the same for the branch master.
                if (updatefrombackoffice[1] == 'Y')
                {
                    cCommand.CommandText = "truncate table RMSC_RMSBRANCHMST";
                    cCommand.ExecuteNonQuery();
                }
                cCommand.CommandText = "truncate table RMSC_RMSTRBSE";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_RMSTRNFO";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_RMSTRNFO_BACK";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_RMSTRNSE";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANBFORATEP";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANBSERATEP";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANFORATEP";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANMCXRATE";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANMCXRATEP";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANMFORATEP";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANNSERATE";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANNSERATEP";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANRATECDP";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANRATECOMP";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANRATEMCX";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANRATEMCXSX";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANRATENCDEX";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANRATENSECD";
                cCommand.ExecuteNonQuery();

                cCommand.CommandText = "truncate table RMSC_VARMARG_BSE";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_VARMARG_MCX";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_VARMARG_NSE";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table  RMSC_CIRCUITFILTER";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table  RMSC_SPANRATEBSECD";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table rmsc_sharemst";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table rmsc_sparatedgcxp";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table rmsc_rmstrdgcx";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table rmsc_spandgcxrate";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANFORATE";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANBSERATE";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "truncate table RMSC_SPANMFORATE";
                cCommand.ExecuteNonQuery();

                // The branch file table is emptied only when the CTCLINIT parameter in
                // Variables.para is exactly "Y".
                if (Variables.para["CTCLINIT"] == "Y")
                {

                    cCommand.CommandText = "truncate table RMSC_BRANCHFILE";
                    cCommand.ExecuteNonQuery();
                }
               
              // The connection is closed only on the success path. If a statement throws, control
              // jumps to the catch and the remaining truncates are skipped.
              mycon.Close();
            }
            catch (Exception Ex)
            {
                // The first failing statement is logged and reported. Tables listed after it keep
                // their contents.
                LogWriter.WriteLog(Ex);
                MessageBox.Show("Failed to Initialize due to :- " + Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // This status message is written whether or not the try block completed.
            LogWriter.UpdateStatusMessage("Database Initializing Sucessfully ");
        }


        /// <summary>
        /// Deletes duplicate rows from the NSE and BSE rate and VaR margin tables, then rebuilds
        /// RMSC_SYMBOLMAP from scratch. The symbol map pairs NSE and BSE symbols by ISIN, plus
        /// fixed index pairs. It reuses the same status messages and error handling as
        /// initDataBase.
        /// </summary>
        public static void RemovedDuplicate()
        {
            OracleConnection mycon = null;
            OracleDataAccess.GetConnection(ref mycon);
            try
            {
                LogWriter.UpdateStatusMessage("Database Initializing Start");
                OracleCommand cCommand = new OracleCommand();
                cCommand.Connection = mycon;
                // Each statement deletes only the row with the highest rowid in each duplicated
                // group, so one pass removes one copy per group. For example, if token 101 appears
                // three times, one row is deleted and two remain.
                cCommand.CommandText = "delete from rmsc_spannserate where rowid in(select max(rowid) from rmsc_spannserate group by token having count(*)>1)";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "delete from rmsc_spannseratep where rowid in(select max(rowid) from rmsc_spannseratep group by symbol,series having count(*)>1)";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "delete from rmsc_spanbserate where rowid in(select max(rowid) from rmsc_spanbserate group by token having count(*)>1)";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "delete from rmsc_spanbseratep where rowid in(select max(rowid) from rmsc_spanbseratep group by scripcd having count(*)>1)";
                cCommand.ExecuteNonQuery();
                // The VaR margin tables are keyed by symbol and series for NSE and by scrip code
                // for BSE, matching the grouping used for the rate tables above.
                cCommand.CommandText = "delete from rmsc_varmarg_nse where rowid in(SELECT max(rowid) FROM rmsc_varmarg_nse GROUP BY SYMBOL,SERIES HAVING COUNT(*)>1)";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "delete from rmsc_varmarg_bse where rowid in(SELECT max(rowid) FROM rmsc_varmarg_bse GROUP BY scripcd HAVING COUNT(*)>1)";
                cCommand.ExecuteNonQuery();


                // The map is emptied first so that repeated runs do not accumulate copies of the
                // inserted rows.
                cCommand.CommandText = "truncate table RMSC_SYMBOLMAP";
                cCommand.ExecuteNonQuery();
                // A takes distinct ISIN and symbol pairs from the NSE rate table whose symbol also
                // appears in rmsc_spanforate. B takes BSE rate rows outside group 'DO' whose
                // token, as text, matches the SCRIPCD of a 'DO' row. The two sets are joined on
                // ISIN, and the values go into the listed columns in select order.
                cCommand.CommandText = "INSERT INTO RMSC_SYMBOLMAP(ISINCODE,NSESYMBOL,BSESYMBOL)  " +
                  "SELECT A.ISINCODE,B.SYMBOL BSE, A.SYMBOL NSE FROM " +
                  " (select distinct isincode, SYMBOL from rmsc_spannserate where symbol in " +
                  " (select  distinct symbol from rmsc_spanforate)) A, " +
                  " ( SELECT DISTINCT X.ISINCODE ISINCODE, X.SYMBOL SYMBOL FROM " +
                  " (SELECT TOKEN, isincode, SYMBOL FROM rmsc_spanbserate WHERE GROUPCD != 'DO') " +
                  " X, " +
                  " (select SCRIPCD, SYMBOL from rmsc_spanbserate where groupcd= 'DO') Y WHERE " +
                  "TO_CHAR(X.TOKEN) = Y.SCRIPCD " +
                  " ) " +
                  " B WHERE A.ISINCODE = B.ISINCODE";
                cCommand.ExecuteNonQuery();
                // Index symbols have no ISIN to join on, so their pairs are inserted as fixed rows
                // with an empty ISIN.
                cCommand.CommandText = "INSERT INTO RMSC_SYMBOLMAP(ISINCODE,NSESYMBOL,BSESYMBOL) VALUES('','BSX','SENSEX')";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "INSERT INTO RMSC_SYMBOLMAP(ISINCODE,NSESYMBOL,BSESYMBOL) VALUES('','BKX','BANKEX')";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "INSERT INTO RMSC_SYMBOLMAP(ISINCODE,NSESYMBOL,BSESYMBOL) VALUES('','SX50','SENSEX50')";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "INSERT INTO RMSC_SYMBOLMAP(ISINCODE,NSESYMBOL,BSESYMBOL) VALUES('','NFTY','NIFTY')";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "INSERT INTO RMSC_SYMBOLMAP(ISINCODE,NSESYMBOL,BSESYMBOL) VALUES('','BKNF','BANKNIFTY')";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "INSERT INTO RMSC_SYMBOLMAP(ISINCODE,NSESYMBOL,BSESYMBOL) VALUES('','NFIN','FINNIFTY')";
                cCommand.ExecuteNonQuery();
                cCommand.CommandText = "INSERT INTO RMSC_SYMBOLMAP(ISINCODE,NSESYMBOL,BSESYMBOL) VALUES('','NMSI','MIDCPNIFTY')";
                cCommand.ExecuteNonQuery();

                mycon.Close();
            }
            catch (Exception Ex)
            {
                LogWriter.WriteLog(Ex);
                MessageBox.Show("Failed to Initialize due to :- " + Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            LogWriter.UpdateStatusMessage("Database Initializing Sucessfully ");
        }

        #endregion

        #region Application Setting and encryption decryption
        /// <summary>
        /// Writes one appSettings key into the executable's config file, adding it when absent and
        /// overwriting it otherwise. RefreshSection drops the cached section, so the next
        /// ConfigurationManager.AppSettings read returns the new value. Only
        /// ConfigurationErrorsException is caught and written to the console; other exceptions
        /// reach the caller.
        /// </summary>
        public static void AddUpdateAppSettings(string key, string value)
        {
            try
            {
                var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var settings = configFile.AppSettings.Settings;
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                }
                else
                {
                    settings[key].Value = value;
                }
                configFile.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection(configFile.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException)
            {
                Console.WriteLine("Error writing app settings");
            }


        }
        /// <summary>
        /// Same add-or-overwrite behaviour as AddUpdateAppSettings, including the save, the refresh
        /// and the narrow catch.
        /// </summary>
        public static void AddUpdateAppSettingss(string key, string value)
        {
            try
            {
                var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var settings = configFile.AppSettings.Settings;
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                }
                else
                {
                    settings[key].Value = value;
                }
                configFile.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection(configFile.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException)
            {
                Console.WriteLine("Error writing app settings");
            }


        }
        /// <summary>
        /// Adds the key only when it is missing and never changes an existing value. The file is
        /// still saved and the section refreshed in both cases.
        /// </summary>
        public static void AddAppSettings(string key, string value)
        {
            try
            {
                var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var settings = configFile.AppSettings.Settings;
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                }

                configFile.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection(configFile.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException)
            {
                Console.WriteLine("Error writing app settings");
            }


        }
        /// <summary>
        /// Encrypts the UTF-8 bytes of the text with Triple DES in ECB mode with PKCS7 padding and
        /// returns Base64. With useHashing, the key is the 16-byte MD5 hash of Variables.sSecKey.
        /// Without it, the raw UTF-8 bytes of the key are used, which the provider accepts only at
        /// a valid Triple DES key length, otherwise setting Key throws.
        /// </summary>
        public static string Encrypt(string toEncrypt, bool useHashing)
        {

            byte[] keyArray;
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
            string key = Variables.sSecKey;
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
                keyArray = UTF8Encoding.UTF8.GetBytes(key);
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            // ECB needs no IV, so the Base64 output alone is enough for Decrypt, given the same
            // key and the same useHashing choice.
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tdes.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        /// <summary>
        /// Reverses Encrypt and must be called with the same useHashing value used to encrypt. An
        /// empty string short-circuits to an empty result. Text that is not valid Base64 throws a
        /// FormatException from the decoding step. A wrong key or a corrupted ciphertext usually
        /// fails during padding removal.
        /// </summary>
        public static string Decrypt(string cipherString, bool useHashing)
        {
            if (cipherString == "")
            {
                return "";
            }
            byte[] keyArray;
            byte[] toDecryptArray = Convert.FromBase64String(cipherString);
            string key = Variables.sSecKey;
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
                keyArray = UTF8Encoding.UTF8.GetBytes(key);
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tdes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
            tdes.Clear();
            return UTF8Encoding.UTF8.GetString(resultArray);

        }

        #endregion

        #region Registry Functions
        /// <summary>
        /// Reads a value under HKEY_LOCAL_MACHINE, opening the key read-only. It returns null when
        /// the key or value does not exist or when opening fails. The opened key is stored in the
        /// shared Variables.sk1 and replaces whatever an earlier registry call left there.
        /// </summary>
        public static object GetRegistryValue(string sKey, string sKeyName)
        {
            object sReturnValue = null;
            try
            {
                Variables.sk1 = Registry.LocalMachine.OpenSubKey(sKey, false);
                if (Variables.sk1 != null)
                {
                    return Variables.sk1.GetValue(sKeyName);


                }

            }
            catch (Exception ex)
            {
                // In this overload, the first argument is the message text and the exception
                // message becomes the box caption.
                MessageBox.Show("registry read error", ex.Message);
            }

            return sReturnValue;
        }
        /// <summary>
        /// Opens the HKLM key for writing and creates it when it is missing, then stores the value.
        /// Writing under HKLM normally needs elevated rights; without them the exception lands in
        /// the catch below.
        /// </summary>
        public static void UpdateRegistry(string sKey, string sKeyName, string sKeyValue)
        {
            try
            {
                Variables.sk1 = Registry.LocalMachine.OpenSubKey(sKey, true);

                if (Variables.sk1 == null)
                    Variables.sk1 = Registry.LocalMachine.CreateSubKey(sKey);
                // The value name is upper-cased before writing. Registry value names are
                // case-insensitive, so GetRegistryValue still finds it with any casing.
                Variables.sk1.SetValue(sKeyName.ToUpper(), sKeyValue);
            }
            catch (Exception Ex)
            {
                MessageBox.Show("registry read error", Ex.Message);
            }
        }
        #endregion

        #region Loadrates Functions
        /// <summary>
        /// Parses the CLG setting into Variables.clg as '#'-separated entries, each split on '~'
        /// into key and value. For example, "A~1#B~2" gives {A: 1, B: 2}. A value that is missing,
        /// empty or at most three characters long leaves any existing dictionary untouched.
        /// </summary>
        public static void loadclg()
        {
            if (ConfigurationManager.AppSettings["CLG"] != null && ConfigurationManager.AppSettings["CLG"] != "" && ConfigurationManager.AppSettings["CLG"] != string.Empty
                  && ConfigurationManager.AppSettings["CLG"].Length > 3)
            {
                string[] clgarr = ConfigurationManager.AppSettings["CLG"].Split('#');
                // An existing dictionary is cleared instead of replaced, so code holding a
                // reference to it sees the reloaded entries.
                if (Variables.clg == null)
                    Variables.clg = new ConcurrentDictionary<string, string>();
                else Variables.clg.Clear();
                foreach (string z in clgarr)
                {
                    // TryAdd keeps the first value when a key repeats. An entry without '~' makes
                    // index [1] throw, and nothing here catches that.
                    Variables.clg.TryAdd(z.Split('~')[0], z.Split('~')[1]);

                }
            }
        }
        /// <summary>
        /// Startup loader: copies settings into Variables and then runs the loaders in a fixed
        /// sequence. The numbered WriteLog calls mark progress, so the last number in the log shows
        /// how far a failed run got.
        /// </summary>
        public static void Loadrate()
        {
            loadclg();
            changeexpiry();
            // Flags of this style are true only for the exact string "Y". A missing key reads as
            // null and gives false without throwing.
            if (ConfigurationManager.AppSettings["NetPositionAvgRate"] == "Y")
            {
                Variables.NetPositionAvgRate = true;
            }
            else
            {
                Variables.NetPositionAvgRate = false;
            }
            if (ConfigurationManager.AppSettings["NetOpPositionAvgRate"] == "Y")
            {
                Variables.NetOpPositionAvgRate = true;
            }
            else
            {
                Variables.NetOpPositionAvgRate = false;
            }

            if (ConfigurationManager.AppSettings["ClientSelect"] == "Y")
            {
                Variables.ClientSelection = "Y";
            }
            else
            {
                Variables.ClientSelection = "N";
            }
            Variables.Debuginfo = ConfigurationManager.AppSettings["Debug"];

            // AppSettingsReader.GetValue throws when a key is absent, so each read sits in its own
            // try with a fallback value. Without that, one missing key would stop the whole load.
            AppSettingsReader rdr = new AppSettingsReader();
            try
            {
                Variables.ValidClientcode = ((string)rdr.GetValue("ValidClientcode", typeof(string)));
            }
            catch (Exception ex)
            {
                Variables.ValidClientcode = "N";
                Console.WriteLine(ex.Message);
            }
            try
            {
                Variables.SmsBatchmode = ((string)rdr.GetValue("SMSBATCHMODE", typeof(string)));
            }
            catch (Exception ex)
            {
                Variables.SmsBatchmode = "N";
                Console.WriteLine(ex.Message);
            }
            LogWriter.WriteLog(Variables.SmsBatchmode + " bATCHMODE");

            try
            {
                Variables.IgnoreCtclid = ((string)rdr.GetValue("IGNORECTCLIDS", typeof(string)));
            }
            catch (Exception ex)
            {
                Variables.IgnoreCtclid = "N";
                Console.WriteLine(ex.Message);
            }


            try
            {
                Variables.smsprfix = ((string)rdr.GetValue("smsprfix", typeof(string)));
            }
            catch (Exception ex)
            {
                Variables.smsprfix = "";
                Console.WriteLine(ex.Message);
            }
            try
            {
                Variables.smssufix = ((string)rdr.GetValue("smssufix", typeof(string)));
            }
            catch (Exception ex)
            {
                Variables.smssufix = "";
                Console.WriteLine(ex.Message);
            }

            try
            {
                Variables.SegmentWiseDeposit = ((string)rdr.GetValue("SegmentWiseDeposit", typeof(string)));
            }
            catch (Exception ex)
            {
                Variables.SegmentWiseDeposit = "def";
                Console.WriteLine(ex.Message);
            }

            try
            {
                Variables.AccountId = ((string)rdr.GetValue("ACCOUNTID", typeof(string)));
            }
            catch (Exception ex)
            {
                Variables.AccountId = "def";
                Console.WriteLine(ex.Message);
            }

            try
            {
                Variables.BseOnlineEqFileDeli = ((string)rdr.GetValue("BseOnlineEqFileDeli", typeof(string)));
            }
            catch (Exception ex)
            {
                Variables.BseOnlineEqFileDeli = "COMMA";
                Console.WriteLine(ex.Message);
            }
            try
            {

                // The interval is floored at 30000. A configured 10000 becomes 30000, 45000 is
                // kept, and a missing or non-numeric value also ends up as 30000 through the
                // catch.
                Variables.Timeinterval = ((int)rdr.GetValue("Timeinterval", typeof(int)));
                if (Variables.Timeinterval < 30000)
                {
                    Variables.Timeinterval = 30000;
                }
            }
            catch (Exception ex)
            {
                Variables.Timeinterval = 30000;
                Console.WriteLine(ex.Message);
            }
            try
            {

                if (((string)rdr.GetValue("TradeTimer", typeof(string))) == "Y")
                {
                    Variables.TradeTimer = true;
                }
                else
                {
                    Variables.TradeTimer = false;
                }
            }
            catch (Exception ex)
            {
                Variables.TradeTimer = false;
                Console.WriteLine(ex.Message);
            }
            try
            {

                Variables.ClientType = rdr.GetValue("ClientType", typeof(string)).ToString();
            }
            catch (Exception ex)
            {
                Variables.ClientType = "1";
                Console.WriteLine(ex.Message);
            }

            // These three keys are read outside any try. A missing key makes ToString throw, and
            // Loadrate stops before any loader runs.
            Variables.ToMailids = ConfigurationManager.AppSettings["Toemails"].ToString();
            Variables.peakmarginrequired = ConfigurationManager.AppSettings["PEAKMARGINREQUIRED"].ToString();
            Variables.crossmargin = ConfigurationManager.AppSettings["CROSSMARGIN"].ToString();


            try
            {
                // Here ToString on a missing key throws inside the try, so the catch sets
                // ClientAlert to false.
                if (ConfigurationManager.AppSettings["ClientAlert"].ToString() == "Y")
                {
                    Variables.ClientAlert = true;
                }
                else
                {
                    Variables.ClientAlert = false;
                }
            }
            catch (Exception ex)
            {

                Variables.ClientAlert = false; ;
                Console.WriteLine(ex.Message);
            }





            try
            {

                if (ConfigurationManager.AppSettings["EmailBCCToBranch"] == "Y")
                {
                    Variables.EmailBCCToBranch = "Y"; ;
                }
                else
                {
                    Variables.EmailBCCToBranch = "N";
                }
            }
            catch (Exception ex)
            {
                Variables.EmailBCCToBranch = "N";
                Console.WriteLine(ex.Message);
            }


            try
            {

                if (ConfigurationManager.AppSettings["VARONLY"] == "Y")
                {
                    Variables.varonly = "Y";
                }
                else
                {
                    Variables.varonly = "N";
                }
            }
            catch (Exception ex)
            {
                Variables.varonly = "N";
                Console.WriteLine(ex.Message);
            }

            try
            {
                // If either proxy key is missing, both fall back to empty strings, even if the
                // user name had already been read.
                Variables.ProxyUser = ConfigurationManager.AppSettings["ProxyUser"].ToString();
                Variables.ProxyPassword = ConfigurationManager.AppSettings["ProxyPassword"].ToString();

            }
            catch (Exception ex)
            {
                Variables.ProxyUser = string.Empty;
                Variables.ProxyPassword = string.Empty;
                Console.WriteLine(ex.Message);
            }
            

            // Segment info is loaded only once. The ContainsKey checks further down depend on it
            // not being null.
            if (Variables.cSegmentInfo == null)
            {
                LoadSegmentinfo();
            }
            loadt1scrip();
            SymbolChange();
            // Duplicates are removed and the symbol map is rebuilt before the adjustment, security
            // and rate loaders below run.
            RemovedDuplicate();
            LogWriter.WriteLog("2");
            loadAdjustment();
            loadSymbolClose();
            loadFileimportandTradeImport();
            LogWriter.WriteLog("3");
            loadSecurities();
            LogWriter.WriteLog("4");
            LoadMCXEQRate();
            LogWriter.WriteLog("5");
            LoadMCXFORate();
            LogWriter.WriteLog("6");
            loadTeamMaster();           
            LoadClientMaster();
            loadRmMaster();
            LogWriter.WriteLog("7");
            loadUserMaster();
            LogWriter.WriteLog("8");
            LoadTradeParameters();
            LogWriter.WriteLog("9");
            LoadNSEEQRate();
            LogWriter.WriteLog("10");
            LoadBSEEQRate();
            LogWriter.WriteLog("11");
            LoadNSEFORate();
            LogWriter.WriteLog("12");
            LoadMCXRate();
            LogWriter.WriteLog("13");
            LoadMCXCDRate();
            LogWriter.WriteLog("14");
            LoadNCDEXRate();
            LogWriter.WriteLog("15");
            LoadNSECDRate();
            LogWriter.WriteLog("16");
            LoadBSEFORate();
            LogWriter.WriteLog("17");
            LoadBSECDRate();
            loadlotmulti();
            LogWriter.WriteLog("18");
            // The commodity and DGCX rates, and the matching margin parameters, are loaded only
            // for segments present in cSegmentInfo.
            if (Variables.cSegmentInfo.ContainsKey("BSECOM"))
            {
                LoadBSECOMRate();
                LoadMarginParameters("BSECOM");
            }
            if (Variables.cSegmentInfo.ContainsKey("NSECOM"))
            {
                LoadNSECOMRate();
                LoadMarginParameters("NSECOM");
            }
            if (Variables.cSegmentInfo.ContainsKey("DGCX"))
            {
                LoadDGCXRate();
            }
            LogWriter.WriteLog("19");
            // Alerts are loaded only when none exist yet, so calling Loadrate again keeps the
            // existing alert set.
            if (Variables.CAlert == null)
            {
                loadAlert();
            }
            // Margin parameters for the listed segments are loaded unconditionally, unlike the
            // commodity segments above. The marker "20" is logged twice, so it does not tell the
            // two NSEFO calls apart.
            LoadMarginParameters("NSEFO");
            LogWriter.WriteLog("20");
            LoadMarginParameters("NSEFOO");
            LogWriter.WriteLog("20");
            LoadMarginParameters("BSEFO");
            LogWriter.WriteLog("21");
            LoadMarginParameters("MCX");
            LogWriter.WriteLog("22");
            LoadMarginParameters("NCDEX");
            LogWriter.WriteLog("23");
            LoadMarginParameters("MCXCD");
            LogWriter.WriteLog("24");
            LoadMarginParameters("NSECD");
            LoadMarginParameters("BSECD");
            LogWriter.WriteLog("25");
            LoadMarginParameters("MCXFO");
            LogWriter.WriteLog("26");
            LoadChageMaster();
            LogWriter.WriteLog("27");
            LogWriter.WriteLog("28");         
            loadRemarkMaster();
            LogWriter.WriteLog("31");
            loadUseridWiseLimit();
            LogWriter.WriteLog("32");
            loadBanScrip();
            LogWriter.WriteLog("33");
            LoadDblink();
            LogWriter.WriteLog("35");
            LoadMarketPictureProfiles();
            LogWriter.WriteLog("36");
            loadilliquid();
            LogWriter.WriteLog("37");
            // The business date is passed as both arguments.
            LoadData(Variables.BusinessDate, Variables.BusinessDate);
            LogWriter.WriteLog("38");
            updatesegment();
            loadindexdata();
            LogWriter.WriteLog("39");
            addgroup();
            // Position limits are loaded only when the NSEFO segment exists, and then only if its
            // PositionAlert is "Y" or ARBITVAL has the one value tested. Any exception here is
            // only logged, so the cross mapping below still loads.
            try
            {
                if (Variables.cSegmentInfo.ContainsKey("NSEFO"))
                {
                    if (Variables.cSegmentInfo["NSEFO"].PositionAlert == "Y")
                    {
                        loadPositionLimit();
                    }
                    else if (Variables.para["ARBITVAL"] == "ZEPHYRCAP")
                    {
                        loadPositionLimit();
                    }
                }
            }
            catch (Exception ex) { LogWriter.WriteLog(ex); }

            LogWriter.WriteLog("40");
            GetLoadCrossMapping();

        }






        #endregion
    }
}
