/*
 * Logs a NotisApiReader in to a local HTTP exchange, which Exchange.Start runs on a free port and
 * feeds with trade lines from a text file. The facts then check the trade counts kept in
 * Variables.noofrecs and the dmp and Trades files written under the current directory. Each fact
 * that writes files makes its own temporary directory current, because the reader writes relative
 * paths. Dismissing closes modal dialogs on a WinForms timer while a call runs and reports what
 * they said, and WaitFor pumps messages while polling a condition. Other facts reach private Form1
 * members by reflection to check a failed login, validation and the licence check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NotisExchange;
using RMS;
using RMS.Notis;
using Xunit;

namespace NotisApi.Tests
{
    // Run with MONO_IOMAP=all (the code writes Trades\ and dmp\ paths) and MONO_REGISTRY_PATH set.
    public class NotisApiTests
    {
        // Fields 1..28 of an exchange trade line ({0}: trade number); 1451692800 s after 1980 is 01-Jan-2026,
        // 1454198400 is 30-Jan-2026; field 22 is the member id.
        const string FoTrade = "11,{0},13 Dec 2026 10:15:30,35001,5000{0},1850050,1,100000000000000{0},001,12345,50,CLIENT1,PART1,,,,1451692800,1,,CTCL1,,12345,FUTIDX,,NIFTY,1454198400,-1,XX";
        /// <summary>
        /// {0} fills several numbers of a line, so trades 1, 2 and 3 differ in each of them.
        /// </summary>
        const string CmTrade = "11,000000001234567{0},13 Dec 2026 10:15:30,2885,5000{0},150025,1,100000000000000{0},001,12345,10,CLIENT1,PART1,,,,1451692800,1,,CTCL1,,12345,0,,,INFY,EQ,";

        static HttpListener StartExchange(string seg, string file, out string baseadd)
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped so that
            // Exchange.Start can bind that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string port = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
            free.Stop();
            baseadd = "http://127.0.0.1:" + port;
            // The exchange takes the port, member id, user, password and segment=file. A reader
            // given other credentials fails to log in, as the wrong-password fact shows.
            return Exchange.Start(new[] { port, "12345", "U1", "PW", seg + "=" + file });
        }

        // Runs a call that shows modal dialogs, closes each one and returns its type and text.
        static List<string> Dismissing(Action call)
        {
            List<string> shown = new List<string>();
            // A Forms timer ticks from the thread's message loop, which a modal dialog keeps
            // running, so ticks arrive while call is blocked inside ShowDialog.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 300 };
            t.Tick += (s, e) =>
            {
                // Copied with ToList because closing a form changes OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // Where a form has the private msgbox_text field, that field gives the
                    // message; otherwise the window title is used.
                    shown.Add(f.GetType().Name + ":" + (f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) ?? f.Text));
                    f.Close();
                }
            };
            t.Start();
            call();
            // Dialogs shown after call returns are neither closed nor recorded.
            t.Stop();
            return shown;
        }

        static void WaitFor(Func<bool> done)
        {
            // Polls at most 100 rounds of 100 ms, about ten seconds. The final Assert turns a
            // timeout into a failure.
            for (int i = 0; i < 100 && !done(); i++)
            {
                Application.DoEvents();   // Form1 shows the reader's messages through Invoke
                Thread.Sleep(100);
            }
            Assert.True(done());
        }

        [Theory]
        [InlineData("NSEFO", FoTrade, "30JAN2026", "TradeFo_")]
        [InlineData("NSECM", CmTrade, "INFY", "TradeCM_")]   // each segment in its own files
        public void Reader_logs_in_fetches_writes_and_counts_trades(string seg, string trade, string field, string file)
        {
            // A new name per run keeps each fact's files apart.
            string dir = Path.Combine(Path.GetTempPath(), "notis-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            // Only the first trade is there at login. The second is appended later to show that a
            // following inquiry fetches it.
            File.WriteAllText("exchange.txt", string.Format(trade, 1) + "\n");
            HttpListener exchange = StartExchange(seg, Path.Combine(dir, "exchange.txt"), out string baseadd);
            // What lic and Form1 set before a segment starts; a first start stores no FILE value,
            // so the trade file is written by default.
            Variables.MemberId = "12345";
            Variables.nseeq = new Dictionary<int, Nsecmsymbol>();
            Variables.noofrecs = new Dictionary<string, segmentrecs> { { seg, new segmentrecs(0) } };
            NotisApiReader reader = new NotisApiReader("12345", "U1", "PW", baseadd, seg, "1");
            // Once GetLogin returns with IsLogin true, trades keep arriving with no further calls.
            // Clearing IsLogin at the end is what lets the reader stop.
            reader.GetLogin();
            Assert.True(reader.IsLogin);
            WaitFor(() => Variables.noofrecs[seg].nofrecs == 1);
            // The count going from 1 to 2 shows the appended line was fetched and added to the
            // first, not counted afresh.
            File.AppendAllText("exchange.txt", string.Format(trade, 2) + "\n");
            WaitFor(() => Variables.noofrecs[seg].nofrecs == 2);
            Thread.Sleep(1500);   // a later inquiry asks after the last sequence number: nothing twice
            reader.IsLogin = false;
            exchange.Stop();

            string day = DateTime.Now.ToString("ddMMyyyy");
            // The file names join each prefix with today's date as ddMMyyyy.
            Assert.Equal("2~2", Variables.CountrecordInFile(Path.Combine(dir, "dmp", file + day + ".dmp")));
            string[] lines = File.ReadAllLines(Path.Combine(dir, "Trades", file + day + ".txt")).Where(l => l != "").ToArray();
            Assert.Equal(2, lines.Length);
            // The trade time comes back with its month upper-cased, so "Dec" becomes "DEC".
            Assert.All(lines, l => Assert.Contains("13 DEC 2026 10:15:30", l));
            Assert.All(lines, l => Assert.Contains("01 JAN 2026 00:00:00", l));
            // lines[1] is the appended trade, so the segment's own field is checked on a trade
            // from a later inquiry.
            Assert.Contains(field, lines[1]);
            // The directory is left before it is deleted, because a process's current directory
            // cannot be removed on every platform.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(dir, true);
        }

        [Fact]
        public void A_restart_the_same_day_fetches_only_the_new_trades()
        {
            string dir = Path.Combine(Path.GetTempPath(), "notis-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            HttpListener exchange = StartExchange("NSEFO", Path.Combine(dir, "exchange.txt"), out string baseadd);
            Variables.MemberId = "12345";
            // The login details are stored in the registry under the NSEFO key before either form
            // exists, so the click that follows has them to start a reader with.
            foreach (string[] v in new[] { new[] { "MEMID", "12345" }, new[] { "USERID", "U1" }, new[] { "PASSWORD", "PW" }, new[] { "BASEADD", baseadd }, new[] { "INTERVAL", "1" } })
                Variables.UpdateRegistry(Variables.baseRegistryKey + "\\NSEFO", v[0], v[1]);
            for (int n = 2; n <= 3; n++)   // two trades, then the program started again with a third
                using (Form1 form = new Form1())
                {
                    // The file is rewritten whole each round with trades 1 to n, so the second
                    // round sees trades 1 and 2 again plus trade 3.
                    File.WriteAllText("exchange.txt", string.Join("\n", Enumerable.Range(1, n).Select(i => string.Format(FoTrade, i))) + "\n");
                    // The private checkbox and its click handler are reached by reflection.
                    // Setting Checked and then calling the handler acts as a user's click.
                    CheckBox box = (CheckBox)typeof(Form1).GetField("chknsefo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    MethodInfo click = typeof(Form1).GetMethod("chknsefo_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                    _ = form.Handle;   // the window the reader's messages are shown through
                    box.Checked = true;
                    click.Invoke(form, new object[] { box, EventArgs.Empty });
                    // On the second form, the total reaching 3 rather than 5 shows the restarted
                    // reader fetched only trade 3.
                    WaitFor(() => Variables.noofrecs["NSEFO"].nofrecs == n);
                    box.Checked = false;
                    click.Invoke(form, new object[] { box, EventArgs.Empty });
                    DateTime stopped = DateTime.Now.AddSeconds(2);   // the unticked reader ends its last round
                    WaitFor(() => DateTime.Now > stopped);
                }
            exchange.Stop();

            string day = DateTime.Now.ToString("ddMMyyyy");
            // Three records and three lines after two runs show that trades 1 and 2 were not
            // written a second time.
            Assert.Equal("3~3", Variables.CountrecordInFile(Path.Combine(dir, "dmp", "TradeFo_" + day + ".dmp")));
            Assert.Equal(3, File.ReadAllLines(Path.Combine(dir, "Trades", "TradeFo_" + day + ".txt")).Count(l => l != ""));
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(dir, true);
        }

        [Fact]
        public void A_malformed_trade_is_logged_in_the_program_folder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "notis-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            // Main is run only for its effect on the process; its dialogs are closed and their
            // texts dropped.
            Dismissing(() => typeof(Form1).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));   // refused: no licence
            // LogWriter fixes its file at its first use, which in the program comes after Main: as in a fresh process.
            typeof(RMS.Logs.LogWriter).GetField("vsLogFileName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // A random hex line is no valid trade and is unique, so finding it in a log proves
            // this run logged it.
            string bad = Guid.NewGuid().ToString("N");
            File.WriteAllText("exchange.txt", bad + "\n");
            HttpListener exchange = StartExchange("NSEFO", Path.Combine(dir, "exchange.txt"), out string baseadd);
            Variables.noofrecs = new Dictionary<string, segmentrecs> { { "NSEFO", new segmentrecs(0) } };
            NotisApiReader reader = new NotisApiReader("12345", "U1", "PW", baseadd, "NSEFO", "1");
            reader.GetLogin();
            WaitFor(() => Variables.noofrecs["NSEFO"].lastreq == 1);   // the line read and logged
            reader.IsLogin = false;
            exchange.Stop();

            // The log folder sits beside the program, not in the temporary current directory that
            // the fact set.
            string logs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");
            // Every subfolder is searched, so the check holds wherever under logs the file was
            // placed.
            Assert.Contains(Directory.GetFiles(logs, "*.log", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains(bad));
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Wrong_password_is_refused()
        {
            // The trade file is never read, since the login fails first.
            HttpListener exchange = StartExchange("NSEFO", "none.txt", out string baseadd);
            List<string> messages = new List<string>();
            NotisApiReader reader = new NotisApiReader("12345", "U1", "WRONG", baseadd, "NSEFO", "1");
            // Messages go to the list through clMessage instead of to a window.
            reader.clMessage += messages.Add;
            reader.GetLogin();
            exchange.Stop();
            Assert.False(reader.IsLogin);
            // Exactly one message is expected, and it carries the exchange's INVALID_CREDENTIALS
            // reason.
            Assert.Equal(new[] { "NSEFO Login Failed : INVALID_CREDENTIALS" }, messages);
        }

        [Fact]
        public void ValidateData_refuses_an_empty_member_id()
        {
            using (Form1 form = new Form1())
            {
                MethodInfo validate = typeof(Form1).GetMethod("ValidateData", BindingFlags.NonPublic | BindingFlags.Instance);
                object ok = null;
                // The result is taken inside the lambda because Dismissing returns the dialogs,
                // not the call's value.
                List<string> shown = Dismissing(() => ok = validate.Invoke(form, new object[] { "", "U1", "PW", "http://127.0.0.1" }));
                Assert.False((bool)ok);
                Assert.Equal(new[] { "MessageBoxForm:Member id is Mandatory" }, shown);
            }
        }

        [Fact]
        public void Without_a_licence_the_window_refuses_service()
        {
            using (Form1 form = new Form1())
            {
                MethodInfo load = typeof(Form1).GetMethod("Form1_Load", BindingFlags.NonPublic | BindingFlags.Instance);
                List<string> shown = Dismissing(() => load.Invoke(form, new object[] { form, EventArgs.Empty }));
                Application.DoEvents();   // takes the quit that Application.Exit posts, or the next dialog closes at once
                // The licence window is shown twice, each time with a trailing space in its title,
                // before the refusal message.
                Assert.Equal(new[] { "frmUpdateLic:Update Licence ", "frmUpdateLic:Update Licence ", "MessageBoxForm:Unauthorised Access of services" }, shown);
            }
        }
    }
}
