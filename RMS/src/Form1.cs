/*
 * Connects to up to three segments, keyed "NSEFO", "NSECM" and "NSECD", through a NotisApiReader
 * per segment, and shows progress in the list box and count labels. The constructor reads saved
 * settings from the registry into the text boxes and writes them straight back. The Load handler
 * then checks the licence before filling defaults. Ticking a segment's checkbox validates its
 * fields, saves all settings, resets that segment's counter in the shared Variables.noofrecs
 * dictionary, may seed the counter from today's dump file, and logs in. timer1 copies those
 * counters into labels, and GetEnabledanddisabled locks the other segments once one is checked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;

using System.Windows.Forms;
using RMS.Logs;
using RMS.Notis;
namespace RMS
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Static, so the static closeapplication and code outside the form can reach the readers;
        /// each is replaced by a new instance every time its segment is started.
        /// </summary>
        public static NotisApiReader nsefo;
        public static NotisApiReader nsecm;
        public static NotisApiReader nsecd;
        /// <summary>
        /// Guard for closeapplication: once it is true, further calls launch nothing.
        /// </summary>
        public static bool processStart;
        
        public Form1()
        {
            InitializeComponent();
            // OpenSubKey with writable set to true returns null when the key is absent, and only
            // then is the key created, so the registry reads and writes below have a parent key.
            if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Variables.baseRegistryKey, true) == null)
            {
                Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Variables.baseRegistryKey);
            }
            
            // The order matters. Get runs first, so WriteFile and Writedump reflect the stored
            // FILE and DUMP values before Set overwrites both with "Y". On a first run both flags
            // stay false, and from the next run on both are true.
            GetRegistrySetting();
            SetRegistrySetting();
            // The text is set here rather than in the designer so it can contain a line break.
            label6.Text = "Time Interval\r\n in Sec";
            
          
        }

        /// <summary>
        /// The checks run in a fixed order, and the first empty field shows its message and returns
        /// false, so only one message appears. Only an exact empty string fails, so text made of
        /// spaces passes. The interval box is never checked.
        /// </summary>
        private bool ValidateData(string memid, string userid, string password, string baseadd)
        {
            if (memid == string.Empty)
            {
                MessageBox.Show("Member id is Mandatory");
                return false;
            }
            if (userid == string.Empty)
            {
                MessageBox.Show("Userid is Mandatory");
                return false;
            } 
            if (password == string.Empty)
            {
                MessageBox.Show("Password is Mandatory");
                return false;
            }
            if (baseadd == string.Empty)
            {
                MessageBox.Show("Base address is Mandatory");
                return false;
            }
            
            return true;
        }
       
        /// <summary>
        /// Each segment has its own subkey under the base key, and each holds the values MEMID,
        /// USERID, PASSWORD, BASEADD and INTERVAL. The result of GetRegistryValue is cast to
        /// string, so a stored value of another type would throw InvalidCastException.
        /// </summary>
        private void GetRegistrySetting()
        {

            txtMemberIdNsefo.Text = (string)Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSEFO", "MEMID".ToUpper());
            txtUserIdNsefo.Text = (string)Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSEFO", "USERID");
            txtPasswordNsefo.Text =(string) Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSEFO", "PASSWORD");
            txtBaseAddressNsefo.Text = (string)Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSEFO", "BASEADD");
            txtTimeIntervalNsefo.Text = (string)Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSEFO", "INTERVAL");

            txtMemberIdNsecm.Text = (string)Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSECM", "MEMID".ToUpper());
            txtUserIdNsecm.Text = (string)Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSECM", "USERID");
            txtPasswordNsecm.Text = (string)Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSECM", "PASSWORD");
            txtBaseAddressNsecm.Text = (string)Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSECM", "BASEADD");
            txtTimeIntervalNsecm.Text = (string)Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSECM", "INTERVAL");

            txtMemberIdNsecd.Text = (string)Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSECD", "MEMID".ToUpper());
            txtUserIdNsecd.Text = (string)Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSECD", "USERID");
            txtPasswordNsecd.Text = (string)Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSECD", "PASSWORD");
            txtBaseAddressNsecd.Text = (string)Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSECD", "BASEADD");
            txtTimeIntervalNsecd.Text = (string)Variables.GetRegistryValue(Variables.baseRegistryKey + "\\NSECD", "INTERVAL");

            // Only the exact string "Y" turns a flag on. A missing value or any other text leaves
            // the flag as it was.
            if ((string)Variables.GetRegistryValue(Variables.baseRegistryKey, "FILE") == "Y")
            {
                Variables.WriteFile = true;
            } 
            if ((string)Variables.GetRegistryValue(Variables.baseRegistryKey, "DUMP") == "Y")
            {
                Variables.Writedump = true;
            }

        }

        /// <summary>
        /// All three segments are written on every call, not just the one being started, so
        /// whatever is in every box at that moment is saved.
        /// </summary>
        private void SetRegistrySetting()
        {
            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSEFO", "MEMID".ToUpper(), txtMemberIdNsefo.Text);
            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSEFO", "USERID", txtUserIdNsefo.Text);
            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSEFO", "PASSWORD", txtPasswordNsefo.Text);
            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSEFO", "BASEADD", txtBaseAddressNsefo.Text);
            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSEFO", "INTERVAL", txtTimeIntervalNsefo.Text);

            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSECM", "MEMID".ToUpper(), txtMemberIdNsecm.Text);
            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSECM", "USERID", txtUserIdNsecm.Text);
            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSECM", "PASSWORD", txtPasswordNsecm.Text);
            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSECM", "BASEADD", txtBaseAddressNsecm.Text);
            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSECM", "INTERVAL", txtTimeIntervalNsecm.Text);

            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSECD", "MEMID".ToUpper(), txtMemberIdNsecd.Text);
            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSECD", "USERID", txtUserIdNsecd.Text);
            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSECD", "PASSWORD", txtPasswordNsecd.Text);
            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSECD", "BASEADD", txtBaseAddressNsecd.Text);
            Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSECD", "INTERVAL", txtTimeIntervalNsecd.Text);


            // Both flags are saved as "Y" unconditionally. They take effect only on the next
            // GetRegistrySetting call, which is the next start of the form.
            Variables.UpdateRegistry(Variables.baseRegistryKey, "FILE", "Y");
            Variables.UpdateRegistry(Variables.baseRegistryKey, "DUMP", "Y");

        }


        

        /// <summary>
        /// Click is raised after the CheckBox has toggled Checked, so StartNsefo sees the new state
        /// and can tell a start from a stop.
        /// </summary>
        private void chknsefo_Click(object sender, EventArgs e)
        {
            StartNsefo();
            GetEnabledanddisabled();
        }

        /// <summary>
        /// Shared by all three readers' clMessage events. Invoke runs the add on the UI thread, so
        /// the handler also works when a reader raises the event from another thread.
        /// </summary>
        private void Nsefo_clMessage(string message)
        {
            this.Invoke(new MethodInvoker(() => 
            {
               
                listBox1.Items.Add(message);
            }));
        }
        
        private void chknsecm_Click(object sender, EventArgs e)
        {

            // The equity segment first needs security.txt; see startnsecm.
            startnsecm();
            
            GetEnabledanddisabled();
        }


        private void chknsecd_Click(object sender, EventArgs e)
        {
            Startnsecd();
            GetEnabledanddisabled();
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            // The form closes only when Yes is chosen. Any other answer leaves the application
            // running.
            if (MessageBox.Show("Are Sure Want To close Application", "Warning", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Runs on the UI thread, so the labels are set directly with no Invoke. A label is updated
        /// only once its segment's key has been added by a start method.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The dictionary is created lazily here and in each start method, so whichever runs
            // first creates it.
            if (Variables.noofrecs == null)
                Variables.noofrecs = new Dictionary<string, segmentrecs>();
            if (Variables.noofrecs.ContainsKey("NSEFO"))
            {
                lblnsefo.Text =Variables.noofrecs["NSEFO"].nofrecs.ToString();
            }

            if (Variables.noofrecs.ContainsKey("NSECM"))
            {
                lblnsecm.Text = Variables.noofrecs["NSECM"].nofrecs.ToString();
            }

            if (Variables.noofrecs.ContainsKey("NSECD"))
            {
                lblnsecd.Text = Variables.noofrecs["NSECD"].nofrecs.ToString();
            }
        }

        private void StartNsefo()
        {
            // Setting Checked to false in code does not raise Click, so a failed check does not
            // run this method again.
            if (chknsefo.Checked)
            {
               
                if (!ValidateData(txtMemberIdNsefo.Text, txtUserIdNsefo.Text, txtPasswordNsefo.Text, txtBaseAddressNsefo.Text))
                {
                    chknsefo.Checked = false;
                    return;
                }
                // Settings are saved only after validation passes.
                SetRegistrySetting();
                if (Variables.noofrecs == null)
                    Variables.noofrecs = new Dictionary<string, segmentrecs>();
                // Removing and re-adding the key replaces the counter with a fresh segmentrecs(0),
                // so every start begins from zero unless the dump file below gives a count.
                if (Variables.noofrecs.ContainsKey("NSEFO"))
                {
                    Variables.noofrecs.Remove("NSEFO");
                    Variables.noofrecs.Add("NSEFO", new segmentrecs(0));
                }
                else
                {
                    Variables.noofrecs.Add("NSEFO", new segmentrecs(0));
                }
                nsefo = null;
                 nsefo = new NotisApiReader(txtMemberIdNsefo.Text, txtUserIdNsefo.Text, txtPasswordNsefo.Text, txtBaseAddressNsefo.Text, "NSEFO", txtTimeIntervalNsefo.Text);

                // The file name holds today's date as day, month and four-digit year under the dmp
                // folder. It is read only when the file exists and WriteFile is on.
                if (File.Exists(Path.Combine("dmp", "TradeFo_" + DateTime.Now.ToString("ddMMyyyy") + ".dmp")) && Variables.WriteFile)
                {
                    if (!File.Exists(Path.Combine("dmp", "TradeFo_" + DateTime.Now.ToString("ddMMyyyy") + ".dmp")))
                        File.Delete("TradeFO_" + DateTime.Now.ToString("ddMMyyyy") + ".txt");
                    else
                    {
                        // CountrecordInFile returns two numbers separated by '~'. For "120~45",
                        // nofrecs becomes 120 and lastreq becomes 45. A part that is not a number
                        // makes Convert.ToInt64 throw, and a string with no '~' throws on fre[1].
                        string[] fre = Variables.CountrecordInFile(@"dmp\TradeFo_" + DateTime.Now.ToString("ddMMyyyy") + ".dmp").Split(new char[] { '~' });
                        Variables.noofrecs["NSEFO"].nofrecs = Convert.ToInt64(fre[0]);
                        Variables.noofrecs["NSEFO"].lastreq = Convert.ToInt64(fre[1]);
                    }
                }



                // The handler is attached before GetLogin, so any message raised during login
                // reaches the list box.
                nsefo.clMessage += Nsefo_clMessage;

                nsefo.GetLogin();

                // The credential boxes are locked only when the login succeeds. After a failed
                // login they stay editable, while the checkbox stays checked.
                if (nsefo.IsLogin)
                {
                    txtMemberIdNsefo.Enabled = false;
                    txtUserIdNsefo.Enabled = false;
                    txtPasswordNsefo.Enabled = false;
                    txtBaseAddressNsefo.Enabled = false;
                }
            }
            else
            {
                // Stopping a segment only clears the reader's IsLogin flag. The reader object
                // itself is kept.
                nsefo.IsLogin = false;
                txtMemberIdNsefo.Enabled = true;
                txtUserIdNsefo.Enabled = true;
                txtPasswordNsefo.Enabled = true;
                txtBaseAddressNsefo.Enabled = true;
            }
        }
        private void startnsecm()
        {
            if (chknsecm.Checked)
            {
                // The file is looked up in the working directory. A missing file and a stale file
                // give the same message and uncheck the box.
                if (File.Exists("security.txt"))
                {
                    FileInfo seccsv = new FileInfo("security.txt");
                    // The file is accepted if it was last written within the past four calendar
                    // days. A file written on day D passes through D+4 and fails from D+5.
                    if (seccsv.LastWriteTime.Date.AddDays(4).Date >= DateTime.Now.Date)
                    {
                        // The symbol map is rebuilt from scratch on every start. This happens
                        // before the credential check, so the map is replaced even when validation
                        // later fails.
                        if (Variables.nseeq == null)
                            Variables.nseeq = new Dictionary<int, Nsecmsymbol>();
                        else
                        {
                            Variables.nseeq.Clear();
                        }

                        StreamReader reader = new StreamReader(new FileStream("security.txt", FileMode.Open, FileAccess.Read));
                        reader.BaseStream.Seek(0, SeekOrigin.Begin);

                        while (reader.Peek() > -1)
                        {
                            string[] splitt = reader.ReadLine().Split(new char[] { '|' });
                            // Lines with six or more '|' fields are parsed. Fields 21 and 53 are
                            // read as well, so a line with 6 to 53 fields throws
                            // IndexOutOfRangeException, and a non-numeric field 0 makes
                            // Convert.ToInt32 throw.
                            if (splitt.Length > 5)
                            {
                                Nsecmsymbol sym = new Nsecmsymbol();
                                sym.token = Convert.ToInt32(splitt[0]);
                                sym.Symbol = splitt[1].Trim();
                                sym.Series = splitt[2].Trim();
                                sym.NAME = splitt[21].Trim();
                                // The name is cut to its first 25 characters.
                                if(sym.NAME.Length > 25)
                                {
                                    sym.NAME = sym.NAME.Substring(0, 25);
                                }
                                sym.Isincode = splitt[53].Trim();
                                // When a token repeats, the first line for it is kept and later
                                // ones are skipped.
                                if (!Variables.nseeq.ContainsKey(sym.token))
                                {
                                    Variables.nseeq.Add(sym.token, sym);
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Please Copy security.txt latest file");
                        chknsecm.Checked = false;
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("Please Copy security.txt latest file");
                    chknsecm.Checked = false;
                    return;
                }
                if (!ValidateData(txtMemberIdNsecm.Text, txtUserIdNsecm.Text, txtPasswordNsecm.Text, txtBaseAddressNsecm.Text))
                {
                    chknsecm.Checked = false;
                    return;
                }
                SetRegistrySetting();
                if (Variables.noofrecs == null)
                    Variables.noofrecs = new Dictionary<string, segmentrecs>();
                if (Variables.noofrecs.ContainsKey("NSECM"))
                {
                    Variables.noofrecs.Remove("NSECM");
                    Variables.noofrecs.Add("NSECM", new segmentrecs(0));
                }
                else
                {
                    Variables.noofrecs.Add("NSECM", new segmentrecs(0));
                }
                // The same dump-file seeding as in StartNsefo, using the TradeCM_ prefix.
                if (File.Exists(Path.Combine("dmp", "TradeCM_" + DateTime.Now.ToString("ddMMyyyy") + ".dmp")) && Variables.WriteFile)
                {
                    if (!File.Exists(Path.Combine("dmp", "TradeCM_" + DateTime.Now.ToString("ddMMyyyy") + ".dmp")))
                        File.Delete("TradeCM_" + DateTime.Now.ToString("ddMMyyyy") + ".txt");
                    else
                    {
                        string[] fre = Variables.CountrecordInFile(@"dmp\TradeCM_" + DateTime.Now.ToString("ddMMyyyy") + ".dmp").Split(new char[] { '~' });
                        Variables.noofrecs["NSECM"].nofrecs = Convert.ToInt64(fre[0]);
                        Variables.noofrecs["NSECM"].lastreq = Convert.ToInt64(fre[1]);
                    }
                }
                nsecm = null;
                nsecm = new NotisApiReader(txtMemberIdNsecm.Text, txtUserIdNsecm.Text, txtPasswordNsecm.Text, txtBaseAddressNsecm.Text, "NSECM", txtTimeIntervalNsecm.Text);
                // The equity reader also reports through Nsefo_clMessage.
                nsecm.clMessage += Nsefo_clMessage;

                nsecm.GetLogin();
                if (nsecm.IsLogin)
                {
                    txtMemberIdNsecm.Enabled = false;
                    txtUserIdNsecm.Enabled = false;
                    txtPasswordNsecm.Enabled = false;
                    txtBaseAddressNsecm.Enabled = false;
                }
            }
            else
            {
                nsecm.IsLogin = false;
                txtMemberIdNsecm.Enabled = true;
                txtUserIdNsecm.Enabled = true;
                txtPasswordNsecm.Enabled = true;
                txtBaseAddressNsecm.Enabled = true;
            }
        }
        /// <summary>
        /// Follows the same sequence as StartNsefo for the "NSECD" key and the TradeCD_ dump file.
        /// </summary>
        private void Startnsecd()
        {
            if (chknsecd.Checked)
            {
                if (!ValidateData(txtMemberIdNsecd.Text, txtUserIdNsecd.Text, txtPasswordNsecd.Text, txtBaseAddressNsecd.Text))
                {
                    chknsecd.Checked = false;
                    return;
                }
                SetRegistrySetting();
                if (Variables.noofrecs == null)
                    Variables.noofrecs = new Dictionary<string, segmentrecs>();
                if (Variables.noofrecs.ContainsKey("NSECD"))
                {
                    Variables.noofrecs.Remove("NSECD");
                    Variables.noofrecs.Add("NSECD", new segmentrecs(0));
                }
                else
                {
                    Variables.noofrecs.Add("NSECD", new segmentrecs(0));
                }
                // The dump-file seeding happens before the reader is created. Both only touch the
                // shared counter, so the order does not change the result.
                if (File.Exists(Path.Combine("dmp", "TradeCD_" + DateTime.Now.ToString("ddMMyyyy") + ".dmp")) && Variables.WriteFile)
                {
                    if (!File.Exists(Path.Combine("dmp", "TradeCD_" + DateTime.Now.ToString("ddMMyyyy") + ".dmp")))
                        File.Delete("TradeCD_" + DateTime.Now.ToString("ddMMyyyy") + ".txt");
                    else
                    {
                        string[] fre = Variables.CountrecordInFile(@"dmp\TradeCD_" + DateTime.Now.ToString("ddMMyyyy") + ".dmp").Split(new char[] { '~' });
                        Variables.noofrecs["NSECD"].nofrecs = Convert.ToInt64(fre[0]);
                        Variables.noofrecs["NSECD"].lastreq = Convert.ToInt64(fre[1]);
                    }
                }
                nsecd = new NotisApiReader(txtMemberIdNsecd.Text, txtUserIdNsecd.Text, txtPasswordNsecd.Text, txtBaseAddressNsecd.Text, "NSECD", txtTimeIntervalNsecd.Text);
                nsecd.clMessage += Nsefo_clMessage;

                nsecd.GetLogin();
                if (nsecd.IsLogin)
                {
                    txtMemberIdNsecd.Enabled = false;
                    txtUserIdNsecd.Enabled = false;
                    txtPasswordNsecd.Enabled = false;
                    txtBaseAddressNsecd.Enabled = false;
                }
            }
            else
            {
                // This is reached only when the box is unchecked, and it uses the reader created
                // by the earlier start.
                nsecd.IsLogin = false;
                txtMemberIdNsecd.Enabled = true;
                txtUserIdNsecd.Enabled = true;
                txtPasswordNsecd.Enabled = true;
                txtBaseAddressNsecd.Enabled = true;
            }
        }

        /// <summary>
        /// Starts a new process from the same executable in the application's base directory,
        /// passing the current process id as its only argument. The current process is not ended
        /// here, and processStart ensures only the first call launches anything.
        /// </summary>
        public static void closeapplication()
        {
            if (processStart == false)
            {
                processStart = true;
                Process p = System.Diagnostics.Process.GetCurrentProcess();
                Process.Start(AppDomain.CurrentDomain.BaseDirectory + AppDomain.CurrentDomain.FriendlyName, p.Id.ToString());
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            
            // Any exception while constructing lic is logged, and l stays null, which the check
            // below treats as not valid.
            lic l = null;
            try
            {
                 l = new lic();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
        // Load runs after the constructor, so the text boxes already hold the registry values. The
        // defaults below fill only empty boxes and are not saved until a segment is started.
        if(l != null && l.IsValid)
            {
                txtMemberIdNsefo.Text = Variables.MemberId;
                txtMemberIdNsecm.Text = Variables.MemberId;
                txtMemberIdNsecd.Text =Variables.MemberId;
                // ReadOnly keeps the licensed member id visible and selectable while blocking
                // edits. The Enabled changes elsewhere do not affect this.
                txtMemberIdNsecd.ReadOnly = true;
                txtMemberIdNsecm.ReadOnly = true;
                txtMemberIdNsefo.ReadOnly = true;
                if (txtBaseAddressNsefo.Text == null || txtBaseAddressNsefo.Text == string.Empty)
                {
                    txtBaseAddressNsefo.Text = "https://www.connect2nse.com";
                }
                if (txtBaseAddressNsecm.Text == null || txtBaseAddressNsecm.Text == string.Empty)
                {
                    txtBaseAddressNsecm.Text = "https://www.connect2nse.com";
                }
                if (txtBaseAddressNsecd.Text == null || txtBaseAddressNsecd.Text == string.Empty)
                {
                    txtBaseAddressNsecd.Text = "https://www.connect2nse.com";
                }
                if (txtTimeIntervalNsefo.Text == null || txtTimeIntervalNsefo.Text == string.Empty)
                {
                    // The default interval is 35, matching label6's "in Sec" caption. It is kept
                    // as text and passed to NotisApiReader as a string.
                    txtTimeIntervalNsefo.Text = "35";
                }
                if (txtTimeIntervalNsecm.Text == null || txtTimeIntervalNsecm.Text == string.Empty)
                {
                    txtTimeIntervalNsecm.Text = "35";
                }
                if (txtTimeIntervalNsecd.Text == null || txtTimeIntervalNsecd.Text == string.Empty)
                {
                    txtTimeIntervalNsecd.Text = "35";
                }
            }
        else
            {
                // Close is followed by Application.Exit to end the message loop as well.
                MessageBox.Show("Unauthorised Access of services");
                this.Close();
                Application.Exit();

            }
            // This runs in both branches, so the title is also changed when access is refused. The
            // validity date is shown as day-month-year.
            this.Text = this.Text+ " Member Id : " + Variables.MemberId + " Valid Up to "  + Variables.Validity.ToString("dd-MM-yyyy");
        }

        /// <summary>
        /// When several boxes are checked, the first match in the order NSEFO, NSECM, NSECD stays
        /// enabled and the other two are disabled. Every segment's text boxes, interval included,
        /// are disabled. When no box is checked, nothing changes, so earlier disabled states
        /// remain.
        /// </summary>
        private void GetEnabledanddisabled()
        {
            if (chknsefo.Checked || chknsecm.Checked || chknsecd.Checked)
            {
                if (chknsefo.Checked)
                {
                    chknsecm.Enabled = false;
                    chknsecd.Enabled = false;
                    chknsefo.Enabled = true;
                }
                else if (chknsecm.Checked)
                {
                    chknsecm.Enabled = true;
                    chknsecd.Enabled = false;
                    chknsefo.Enabled = false;
                } else if (chknsecd.Checked)
                {
                    chknsecm.Enabled = false;
                    chknsecd.Enabled = true;
                    chknsefo.Enabled = false;
                }
                txtMemberIdNsefo.Enabled = false;
                txtUserIdNsefo.Enabled = false;
                txtPasswordNsefo.Enabled = false;
                txtBaseAddressNsefo.Enabled = false;
                txtTimeIntervalNsefo.Enabled = false;

                txtMemberIdNsecm.Enabled =false;
                txtUserIdNsecm.Enabled = false;
                txtPasswordNsecm.Enabled = false;
                txtBaseAddressNsecm.Enabled = false;
                txtTimeIntervalNsecm.Enabled = false;

                txtMemberIdNsecd.Enabled = false;
                txtUserIdNsecd.Enabled = false;
                txtPasswordNsecd.Enabled = false;
                txtBaseAddressNsecd.Enabled = false;
                txtTimeIntervalNsecd.Enabled = false;
            }
        }

        /// <summary>
        /// Wired to CheckedChanged but empty. All start and stop work runs from chknsefo_Click, so
        /// changing Checked in code triggers nothing.
        /// </summary>
        private void chknsefo_CheckedChanged(object sender, EventArgs e)
        {

        }

        private delegate void SetTextCallback(string text);
    }
}
