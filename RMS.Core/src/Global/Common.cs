/*
 * Handles licence checking and database setup, plus a margin-date notice and a file-name token
 * helper. A lic instance gets its licence data in one of three ways: by decrypting the Licence app
 * setting, by parsing a request reply through Licence, or from a caller-supplied array. It then
 * writes the database name and a fixed user to the registry, loads them and the password into
 * Variables, connects to Oracle, and turns rmsc_segment_info rows on or off to match the licensed
 * segments. Finally it checks the expiry date, which on success also repoints import file paths.
 * Licence splits a '$'-separated reply into a dictionary, a quoted segment list and '#'-joined
 * strings that follow the layout lic decrypts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Xml;
using Oracle.ManagedDataAccess.Client;
using System.Configuration;

using Microsoft.Win32;


using System.Globalization;

using System.IO.Compression;

namespace RMS.Global
{
    public class FileNameConstructor
    {
        protected CultureInfo Provider;
        private String _FileNameFormat;
        private DateTime _Bdate;
        /// <summary>
        /// Write-only. Assigning a value only stores the format; the token substitution done in the
        /// constructor is not run again.
        /// </summary>
        public String FileNameFormat
        {
            set
            {
                if (_FileNameFormat == value)
                    return;
                _FileNameFormat = value;
            }

        }
        public DateTime Bdate
        {
            set
            {
                if (_Bdate == value)
                    return;
                _Bdate = value;
            }

        }
        /// <summary>
        /// Splits the format on '#' and replaces only pieces that match a token exactly. DD becomes
        /// the two-digit day, D the unpadded day, and both MM and MMM the two-digit month. For
        /// example, on day 5 of month 3 the pieces DD, RPT and MM become 05, RPT and 03. A null
        /// format throws at the Split.
        /// </summary>
        public FileNameConstructor(String FileFormat, DateTime BDate)
        {
            _FileNameFormat = FileFormat;
            _Bdate = BDate;
            String[] temparr = _FileNameFormat.Split(new char[] { '#' });
            for (int i = 0; i < temparr.Length; i++)
            {
                if (temparr[i] == "DD")
                    temparr[i] = _Bdate.Day.ToString("00");
                if (temparr[i] == "D")
                    temparr[i] = _Bdate.Day.ToString("0");
                if (temparr[i] == "MM")
                    temparr[i] = _Bdate.Month.ToString("00");
                if (temparr[i] == "MMM")
                    temparr[i] = _Bdate.Month.ToString("00");
            }

        }
    }

    /// <summary>
    /// The licence check runs inside the constructor, and callers read IsValid afterwards. IsValid
    /// stays false whenever a constructor returns early.
    /// </summary>
    public class lic
    {
        /// <summary>
        /// ChangeSetting, updateSegmentinfo and CreateDlink all replace this command, so it holds
        /// only the most recent one.
        /// </summary>
        OracleCommand _cmd;
        OracleConnection _con;
        OracleDataReader _rdr;
        string UncruptedString;
        /// <summary>
        /// Holds licensed segment names as single-quoted, comma-joined values, such as
        /// 'NSEEQ','BSEFO'. AddSegmentParameters strips the quotes again.
        /// </summary>
        string segments = null;
        string Database;
        string Password;
        string Validity;
        string licence = null;
        string licno;
        /// <summary>
        /// Holds comma-separated NAME-PWD items that CreateDlink reads.
        /// </summary>
        string OTHDB;
        bool _IsValid;

        public bool IsValid
        {
            get { return _IsValid; }
            set
            {
                if (_IsValid == value)
                    return;
                _IsValid = value;
            }
        }
        /// <summary>
        /// Uses the invariant culture so ParseExact reads English month abbreviations whatever the
        /// machine's culture is.
        /// </summary>
        System.Globalization.CultureInfo Provider = System.Globalization.CultureInfo.InvariantCulture;
        string[] TokniseString = new string[4];
        /// <summary>
        /// An absent LICNO key reads as null and takes the request branch. Only the exact value N
        /// uses the licence stored in configuration.
        /// </summary>
        public lic()
        {
            try
            {
                licno = ConfigurationManager.AppSettings["LICNO"];
            }
            catch (Exception ex)
            {
                licno = "N";
                RMS.Logs.LogWriter.Log(ex);
            }
            if (licno == "N")
            {
                try
                {
                    licence = ConfigurationManager.AppSettings["Licence"];

                }

                catch (Exception ex)
                {
                    licence = "";
                    System.Windows.Forms.MessageBox.Show(" INCORRECT  lICENCE" + ex.Message);
                    return;
                }
                // An empty stored licence skips decryption and leaves Database, Password and
                // Validity null for the steps after the branch.
                if (licence.Length > 0)
                {
                    UncruptedString = Functions.Decrypt(licence, true);
                    // The decrypted text must have at least four '#'-separated items, or the
                    // assignments below throw; a fifth item, if present, becomes OTHDB.
                    TokniseString = UncruptedString.Split(new char[] { '#' });
                    segments = TokniseString[2];
                    Database = TokniseString[0];
                    Password = TokniseString[1];
                    Validity = TokniseString[3];
                    try
                    {
                        if (TokniseString.Length > 4)
                            OTHDB = TokniseString[4];
                    }
                    catch (Exception ex1) { RMS.Logs.LogWriter.WriteLog(this, ex1); }
                    GetRegistrySetting();

                    if (!RMS.DataAccess.OracleDataAccess.GetConnection(ref _con)) return;
                }
            }
            else
            {
                try
                {
                    try
                    {
                        // Licence throws on its two fixed expiry replies, so those replies land in
                        // the catch below and fall back to the stored licence.
                        Licence Lic = new Licence(Functions.SendRequest("4.05$$$COMBINEDRMS" + "$" + licno));
                        Database = Lic.licdic["DBNAME"];
                        Password = Lic.licdic["PASSWORD"];
                        Validity = Lic.licdic["VALIDUPTO"];
                        // Writes the registry before reading it so that Variables.Db takes the
                        // database name from this reply.
                        setregistrykey();
                        GetRegistrySetting();
                        // If the current password fails, the old one from the reply is tried once.
                        // Variables.passwd is set directly because GetRegistrySetting has already
                        // run.
                        if (!RMS.DataAccess.OracleDataAccess.GetConnection(ref _con))
                        {
                            Variables.passwd = Lic.licdic["OLDPWD"];
                            Password = Lic.licdic["OLDPWD"];
                            if (!RMS.DataAccess.OracleDataAccess.GetConnection(ref _con))
                                return;
                        }
                        segments = Lic.Segments;
                        // Caches the reply, encrypted, in database#password#segments#date form,
                        // which the N path and the fallback below decrypt. See Licence for how the
                        // date may be capped.
                        Functions.AddUpdateAppSettings("Licence", Functions.Encrypt(Lic.licstr1, true));
                    }
                    catch (Exception ex)
                    {
                        RMS.Logs.LogWriter.WriteLog(this, ex);

                        // On any exception from the request, the parse or the connection steps, a
                        // stored licence longer than 10 characters is decrypted as on the N path.
                        // A shorter or missing value leaves the fields unset.
                        licence = ConfigurationManager.AppSettings["Licence"];
                        if (licence != null && licence.Length > 10)
                        {
                            UncruptedString = Functions.Decrypt(licence, true);

                            TokniseString = UncruptedString.Split(new char[] { '#' });
                            segments = TokniseString[2];
                            Database = TokniseString[0];
                            Password = TokniseString[1];
                            Validity = TokniseString[3];
                            if (TokniseString.Length > 4)
                                OTHDB = TokniseString[4];
                            GetRegistrySetting();
                            if (!RMS.DataAccess.OracleDataAccess.GetConnection(ref _con)) return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only exceptions thrown inside the fallback reach this catch, and they end
                    // the constructor.
                    RMS.Logs.LogWriter.WriteLog(this, ex);
                    return;
                }
            }

            setregistrykey();
            GetRegistrySetting();

            // Database maintenance runs before segment flags are updated and before the validity
            // check decides IsValid.
            new RMS.DataAccess.dbmaint();
            RMS.DataAccess.DatabaseMaintenance objDm = new RMS.DataAccess.DatabaseMaintenance();
            objDm.UpdateDatabase();
            updateSegmentinfo();
            _IsValid = checkvalidity();

        }
        /// <summary>
        /// para[0] is '~'-separated, with the database at index 1, the password at index 2 and an
        /// optional OTHDB at index 4. para[1] is a '~'-separated segment list and para[2] the
        /// expiry date.
        /// </summary>
        public lic(string[] para)
        {
            if (para.Length > 1)
            {
                TokniseString = para[0].Split(new char[] { '~' });

                // Turns NSEEQ~BSEFO into 'NSEEQ','BSEFO', the same quoted form the other paths
                // produce.
                segments = "'" + para[1].Replace("~", "','") + "'";
                Database = TokniseString[1];
                Password = TokniseString[2];
                Validity = para[2];

                try
                {
                    if (TokniseString.Length > 4)
                        OTHDB = TokniseString[4];
                }
                catch (Exception ex) { RMS.Logs.LogWriter.WriteLog(this, ex); }
            }

            setregistrykey();
            GetRegistrySetting();
            // Reports and returns only when GetConnection fails and the connection is not open.
            // Clearing _con keeps the later steps from using it.
            if (!RMS.DataAccess.OracleDataAccess.GetConnection(ref _con) && _con.State != ConnectionState.Open)
            {
                _con = null;
                System.Windows.Forms.MessageBox.Show("INCORRECT  LICENCE OR DATABASE CONNECITIVITY ISSUE");
                return;
            }
            updateSegmentinfo();
            _IsValid = checkvalidity();
            try
            {
                // Creates database links only when para[0] has a fifth item. Link errors are
                // logged and leave IsValid as already set.
                if (TokniseString.Length > 4)
                {
                    CreateDlink();
                }
            }
            catch (Exception ex) { RMS.Logs.LogWriter.WriteLog(this, ex); }

            _con.Dispose();
            _cmd.Dispose();
        }
        /// <summary>
        /// Enables every listed segment and disables all others, then disables any row with
        /// seg_disable 'Y' even if it was listed, so that flag wins. Each statement gets a fresh
        /// command, because reusing one would add a second set of :segN parameters.
        /// </summary>
        private void updateSegmentinfo()
        {
            _cmd = new OracleCommand(string.Empty, _con);
            _cmd.CommandText = "update rmsc_segment_info  set enabled=1 WHERE SEGMENT_NAME IN(" + AddSegmentParameters(_cmd) + ")";
            _cmd.ExecuteNonQuery();
            _cmd = new OracleCommand(string.Empty, _con);
            _cmd.CommandText = "update rmsc_segment_info  set enabled=0  WHERE SEGMENT_NAME not IN(" + AddSegmentParameters(_cmd) + ")";
            _cmd.ExecuteNonQuery();
            // disable segments whose disablement flag is Y
            _cmd = new OracleCommand("update rmsc_segment_info  set enabled=0  WHERE nvl(seg_disable,'N')='Y'", _con);
            _cmd.ExecuteNonQuery();

            _cmd.Dispose();
        }

        /// <summary>
        /// Binds each list entry as :seg0, :seg1 and so on, trimming spaces and single quotes, and
        /// returns the placeholders for the IN clause. For example, 'NSEEQ','BSEFO' returns
        /// :seg0,:seg1 bound to NSEEQ and BSEFO. A null list yields one :seg0 bound to an empty
        /// string.
        /// </summary>
        private string AddSegmentParameters(OracleCommand cmd)
        {
            string[] values = (segments ?? string.Empty).Split(new char[] { ',' });
            string[] names = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                names[i] = ":seg" + i;
                cmd.Parameters.Add(new OracleParameter("seg" + i, values[i].Trim().Trim('\'')));
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// Stores the database name and the fixed user SYSADM under the CREDENTIAL subkey that
        /// GetRegistrySetting reads.
        /// </summary>
        private void setregistrykey()
        {
            Functions.UpdateRegistry(Variables.baseRegistryKey + "\\" + "CREDENTIAL", "DB".ToUpper(), Database);
            Functions.UpdateRegistry(Variables.baseRegistryKey + "\\" + "CREDENTIAL", "USER".ToUpper(), "SYSADM");
        }
        /// <summary>
        /// An expired date (the -1 from ValidateDate) shows a message, calls DeleteConfig and
        /// returns false without touching any paths. One to ten days left shows a warning, but zero
        /// does not. Any non-negative result runs ChangeSetting and returns true.
        /// </summary>
        private bool checkvalidity()
        {
            int validitydays = ValidateDate(Validity);
            if (validitydays < 0)
            {
                System.Windows.Forms.MessageBox.Show(("Validity Expire Please Contact Vendor for Validity"));
                DeleteConfig();
                return false;
            }
            if (validitydays <= 10 && validitydays > 0)
            {
                System.Windows.Forms.MessageBox.Show(("Your Validity will Expire after " + validitydays + " days. Please Contact Vendor for Validity"));
            }
            ChangeSetting();
            return true;
        }

        /// <summary>
        /// Points the destination and extractedfolder nodes of RMSMAIN.XML, and FILEPATH for the
        /// IMPORT and RPF rows, at RMS_HOME\rpffiles\ with a trailing backslash. If the file is
        /// missing, only a message is shown and the database is left unchanged.
        /// </summary>
        private void ChangeSetting()
        {
            XmlDocument doc = new XmlDocument();
            string appPath = Variables.RMS_HOME;
            if (File.Exists(appPath + "\\" + "RMSMAIN.XML"))
            {
                doc.Load(appPath + "\\" + "RMSMAIN.XML");
                doc.SelectSingleNode("/root/common/destination").InnerText = appPath + "\\rpffiles\\";
                doc.SelectSingleNode("/root/common/extractedfolder").InnerText = appPath + "\\rpffiles\\";
                doc.Save(appPath + "\\" + "RMSMAIN.XML");
                string path = appPath + "\\rpffiles\\";
                _cmd = new OracleCommand("UPDATE rmsc_file_detail SET FILEPATH=:path  where module='IMPORT'", _con);
                _cmd.Parameters.Add(new OracleParameter("path", path));
                _cmd.ExecuteNonQuery();
                _cmd = new OracleCommand("UPDATE rmsc_file_detail SET FILEPATH=:path  where module='RPF'", _con);
                _cmd.Parameters.Add(new OracleParameter("path", path));
                _cmd.ExecuteNonQuery();
                _cmd.Dispose();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(appPath + "\\" + "RMSMAIN.XML File not found in Application path");
            }
        }
        private void DeleteConfig()
        {
        }
        /// <summary>
        /// Sets Variables.Validity and returns the whole days from now to midnight of the date,
        /// truncated toward zero. At 10:00, a date two days ahead is 1 day 14 hours away and gives
        /// 1, while today or tomorrow gives 0. A past date gives -1, and text not in dd-MMM-yyyy
        /// form throws.
        /// </summary>
        private int ValidateDate(string date)
        {

            Variables.Validity = DateTime.ParseExact(date, "dd-MMM-yyyy", Provider);
            if (Variables.Validity >= System.DateTime.Now.Date)
            {
                return Variables.Validity.Subtract(DateTime.Now).Days;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Reloads Db and User from the registry. The password comes from the Password field, which
        /// is never written to the registry here.
        /// </summary>
        private void GetRegistrySetting()
        {
            Variables.Db = (string)(Functions.GetRegistryValue((Variables.baseRegistryKey + "\\" + "CREDENTIAL"), "DB".ToUpper()));
            Variables.User = (string)(Functions.GetRegistryValue((Variables.baseRegistryKey + "\\" + "CREDENTIAL"), "USER".ToUpper()));
            Variables.passwd = Password;
        }
        /// <summary>
        /// For each NAME-PWD item, looks for a link whose HOST equals NAME in upper case. If there
        /// is none, it creates a link named NAME that connects as sysadm with PWD, using NAME as
        /// the connect string. The DBMS_ASSERT calls check the name and password and quote the
        /// connect string before EXECUTE IMMEDIATE runs. An item without '-' fails on arr[1] and,
        /// like any other per-item error, is only logged.
        /// </summary>
        private void CreateDlink()
        {
            string[] array = OTHDB.Split(new char[] { ',' });
            foreach (String s in array)
            {
                string[] arr = s.Split(new char[] { '-' });
                try
                {
                    string qry1 = "select HOST FROM user_db_links where upper(HOST)=:host";
                    _cmd = _con.CreateCommand();
                    _cmd.CommandType = CommandType.Text;
                    _cmd.CommandText = qry1;
                    _cmd.Parameters.Add(new OracleParameter("host", arr[0].ToUpper()));
                    _rdr = _cmd.ExecuteReader();
                    if (!_rdr.Read())
                    {
                        _cmd.Parameters.Clear();
                        _cmd.CommandText = "BEGIN EXECUTE IMMEDIATE 'create database link ' || DBMS_ASSERT.QUALIFIED_SQL_NAME(:name) || ' connect to sysadm identified by ' || DBMS_ASSERT.SIMPLE_SQL_NAME(:pwd) || ' using ' || DBMS_ASSERT.ENQUOTE_LITERAL(:tns); END;";
                        _cmd.Parameters.Add(new OracleParameter("name", arr[0].ToString()));
                        _cmd.Parameters.Add(new OracleParameter("pwd", arr[1].ToString()));
                        _cmd.Parameters.Add(new OracleParameter("tns", arr[0].ToString()));
                        _cmd.ExecuteNonQuery();
                    }

                }
                catch (Exception ex) { RMS.Logs.LogWriter.WriteLog(this, ex); }
            }
        }
    }
    public class Licence
    {
        private Dictionary<string, string> _licdic;

        public Dictionary<string, string> licdic
        {
            get { return _licdic; }
            set { _licdic = value; }
        }
        private string _Segments;

        public string Segments
        {
            get { return _Segments; }
            set { _Segments = value; }
        }
        /// <summary>
        /// Uses the same database#password#segments#date#OLDPWD layout as licstr1, but always keeps
        /// the reply's own date.
        /// </summary>
        private string _licstr;

        public string licstr
        {
            get { return _licstr; }
            set { _licstr = value; }
        }
        private string _licstr1;

        public string licstr1
        {
            get { return _licstr1; }
            set { _licstr1 = value; }
        }
        System.Globalization.CultureInfo Provider = System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>
        /// Expects '$'-separated fields. Index 0 is VALIDITY, 1 to 11 are Y/N segment flags, 12 is
        /// VALIDUPTO, 13 is DBNAME and 14 is PASSWORD, followed by an optional 15 OLDPWD and
        /// optional 16 and 17 flags for NSECOM and BSECOM. Fewer than 15 fields throws.
        /// </summary>
        public Licence(string Str)
        {
            if (Str == "RMSLicenceExpired")
                throw (new Exception("RMS Licence Expired"));
            if (Str == "RMSNotActivated")
                throw (new Exception("RMS Not Activated"));
            string[] arrStr = (Str.Split(new char[] { '$' }));
            licdic = new Dictionary<string, string>();
            licdic.Add("VALIDITY", arrStr[0]);
            licdic.Add("NSEEQ", arrStr[1]);

            // Each flag that is exactly Y appends its quoted name, so flags at indices 1 and 4
            // give 'NSEEQ','BSEEQ'. If no flag is Y, Segments stays null.
            if (arrStr[1] == "Y")
                if (Segments != null)
                    Segments = Segments + ",'NSEEQ'";
                else Segments = "'NSEEQ'";
            licdic.Add("NSEFO", arrStr[2]);

            if (arrStr[2] == "Y")
                if (Segments != null)
                    Segments = Segments + ",'NSEFO'";
                else Segments = "'NSEFO'";
            licdic.Add("NSECD", arrStr[3]);

            if (arrStr[3] == "Y")
                if (Segments != null)
                    Segments = Segments + ",'NSECD'";
                else Segments = "'NSECD'";
            licdic.Add("BSEEQ", arrStr[4]);

            if (arrStr[4] == "Y")
                if (Segments != null)
                    Segments = Segments + ",'BSEEQ'";
                else Segments = "'BSEEQ'";
            licdic.Add("BSEFO", arrStr[5]);

            if (arrStr[5] == "Y")
                if (Segments != null)
                    Segments = Segments + ",'BSEFO'";
                else Segments = "'BSEFO'";
            licdic.Add("BSECD", arrStr[6]);

            if (arrStr[6] == "Y")
                if (Segments != null)
                    Segments = Segments + ",'BSECD'";
                else Segments = "'BSECD'";
            licdic.Add("MCXEQ", arrStr[7]);

            if (arrStr[7] == "Y")
                if (Segments != null)
                    Segments = Segments + ",'MCXEQ'";
                else Segments = "'MCXEQ'";
            licdic.Add("MCXFO", arrStr[8]);

            if (arrStr[8] == "Y")
                if (Segments != null)
                    Segments = Segments + ",'MCXFO'";
                else Segments = "'MCXFO'";
            licdic.Add("MCXCD", arrStr[9]);
            if (arrStr[9] == "Y")
                if (Segments != null)
                    Segments = Segments + ",'MCXCD'";
                else Segments = "'MCXCD'";
            licdic.Add("MCX", arrStr[10]);
            if (arrStr[10] == "Y")
                if (Segments != null)
                    Segments = Segments + ",'MCX'";
                else Segments = "'MCX'";
            licdic.Add("NCDEX", arrStr[11]);
            if (arrStr[11] == "Y")
                if (Segments != null)
                    Segments = Segments + ",'NCDEX'";
                else Segments = "'NCDEX'";
            licdic.Add("VALIDUPTO", arrStr[12]);
            licdic.Add("DBNAME", arrStr[13]);
            licdic.Add("PASSWORD", arrStr[14]);
            // A missing or empty field 15 stores OLDPWD as an empty string, so the key always
            // exists.
            if (arrStr.Length > 15 && arrStr[15] != null && arrStr[15] != string.Empty)
            {
                licdic.Add("OLDPWD", arrStr[15]);
            }
            else
            {
                licdic.Add("OLDPWD", "");
            }

            if (arrStr.Length > 16 && arrStr[16] != null && arrStr[16] != string.Empty)
            {
                if (arrStr[16] == "Y")
                    if (Segments != null)
                        Segments = Segments + ",'NSECOM'";
                    else Segments = "'NSECOM'";
            }


            if (arrStr.Length > 17 && arrStr[17] != null && arrStr[17] != string.Empty)
            {
                if (arrStr[17] == "Y")
                    if (Segments != null)
                        Segments = Segments + ",'BSECOM'";
                    else Segments = "'BSECOM'";
            }

            licstr = arrStr[13] + "#" + arrStr[14] + "#" + Segments + "#" + arrStr[12] + "#" + licdic["OLDPWD"];

            // With fewer than 11 days left, including expired, the real date is kept. Otherwise
            // the cached copy carries today plus 15 days, so a date 60 days away is stored as 15
            // days away.
            if (ValidateDate(arrStr[12]) < 11)
            {
                licstr1 = arrStr[13] + "#" + arrStr[14] + "#" + Segments + "#" + arrStr[12] + "#" + licdic["OLDPWD"];
                return;
            }
            licstr1 = arrStr[13] + "#" + arrStr[14] + "#" + Segments + "#" + System.DateTime.Now.AddDays(15).ToString("dd-MMM-yyyy") + "#" + licdic["OLDPWD"];

        }
        /// <summary>
        /// Works the same way as lic.ValidateDate, so parsing a reply also overwrites
        /// Variables.Validity.
        /// </summary>
        private int ValidateDate(string date)
        {

            Variables.Validity = DateTime.ParseExact(date, "dd-MMM-yyyy", Provider);
            if (Variables.Validity >= System.DateTime.Now.Date)
            {
                return Variables.Validity.Subtract(DateTime.Now).Days;
            }
            else
            {
                return -1;
            }
        }


    }
    public class NOTIFICATION
    {
        /// <summary>
        /// Returns "Error" when the connection is not open. Otherwise it returns one CRLF-ended
        /// line per enabled NSEFO, BSEFO or MCXFO exchange, naming its earliest margin date whose
        /// month abbreviation differs from the current month, or an empty string if there are none.
        /// </summary>
        public static string CheckExposureMargin()
        {
            OracleConnection con = null;
            RMS.DataAccess.OracleDataAccess.GetConnection(ref con);
            AppSettingsReader result = new AppSettingsReader();
            OracleDataReader dr;
            string msg = string.Empty;

            if (con.State != ConnectionState.Open)
            {
                con = null;
                return "Error";
            }
            dr = new OracleCommand("SELECT  EXCHANGE,MIN(mgn_date) d FROM rmsc_margindetail WHERE to_char(SYSDATE,'MON')!=TO_CHAR(mgn_date,'MON') AND EXCHANGE IN('NSEFO','BSEFO','MCXFO')  AND EXCHANGE IN(SELECT SEGMENT_NAME FROM rmsc_segment_info WHERE ENABLED=1) GROUP BY EXCHANGE", con).ExecuteReader();
            while (dr.Read())
            {
                msg = msg + "Exposure Margin for Segment " + dr["EXCHANGE"].ToString() + " Dated " + dr["D"].ToString() + "\r\n";
            }
            dr.Close();
            return msg;
        }
    }

}
