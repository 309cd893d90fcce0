/*
 * Sets up one running RMS server for every test in the "Server" collection and drives it through
 * its screens, web services and listeners. ServerFixture empties the login's schema, rebuilds and
 * seeds it, writes the parameter file and the day's input from StartOfDayTests.Input, and only
 * then calls Program.StartServer under Ui.Answering, failing if any modal box appears. Restart
 * tears down the importers, hosts, broadcast receiver and every static field of Variables, then
 * repeats the schema step and the start on the data as the first run left it. Db and Ui are the
 * helpers all tests use: Db binds values in order to p0, p1 and so on, and Ui reads private form
 * fields and answers modal boxes. The tests read and change the same static Variables state the
 * server runs on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Windows.Forms;
using DevExpress.DalratraGrid;
using Newtonsoft.Json;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Global;
using RMS.Rate;
using RMS.Trades;
using RMS.UI;
using RMS.UI.Master;
using Xunit;

namespace RMS.Tests
{
    // Right behind the licence check, on a fresh database: what RMS.Global.lic does once its licence
    // passes, in its order, then the one method the check starts; the test's own input goes in before it.
    public class ServerFixture : IDisposable
    {
        // The mail server and SMS gateway stand-in, up before the server as at a site.
        public readonly Sink Sink = new Sink();

        // A trade file of the day, watched by importer 901 (RMSC_FILE_DETAIL, module TRADEIMP).
        public static readonly string TradeFile = Path.Combine(Path.GetTempPath(), "rms-trades-901.txt");

        /// <summary>
        /// The order matters: Login must come first because Db takes its connection from the login
        /// in Variables, and every input row and file must exist before StartServer, which loads
        /// them at start.
        /// </summary>
        public ServerFixture()
        {
            // The database login, on a fresh database.
            Login();
            // Only objects listed in user_tables are dropped, so each run begins with no tables
            // left from an earlier run.
            foreach (DataRow r in Db.Query("select table_name from user_tables").Rows) Db.Exec("drop table " + r[0]);
            // The schema (dbmaint, then the upgrade), the licensed segments NSEEQ and NSEFO enabled (the
            // upgrade seeds no row for them) and the others disabled, the validity.
            new dbmaint();
            new DatabaseMaintenance().UpdateDatabase();
            // The two segment rows use the ids the trade and import rows below refer to: SEGMENTID
            // 1 for NSEEQ and 2 for NSEFO.
            Db.Exec("insert into RMSC_SEGMENT_INFO(SEGMENT_ID, SEGMENT_NAME) values ('1', 'NSEEQ')");
            Db.Exec("insert into RMSC_SEGMENT_INFO(SEGMENT_ID, SEGMENT_NAME) values ('2', 'NSEFO')");
            // decode gives 1 to a row named NSEEQ or NSEFO and 0 to any other row the upgrade
            // seeded, so exactly these two segments end up enabled.
            Db.Exec("update rmsc_segment_info set enabled = decode(SEGMENT_NAME, 'NSEEQ', 1, 'NSEFO', 1, 0)");
            // A validity a year ahead keeps the licence period covering the test day.
            Variables.Validity = DateTime.Today.AddYears(1);
            // The licence's setting paths: the parameter file's folders and the IMPORT and RPF files
            // in <home>\rpffiles\; the parameter file's segment list is the test's.
            string rpf = Variables.RMS_HOME + "\\rpffiles\\";
            // Both folders point at rpf, and the appended Segments XML makes NSEFO's SPAN download
            // name NSEFO_TEST.SPN, the file Input writes into that folder.
            File.WriteAllText(Path.Combine(Variables.RMS_HOME, "RMSMAIN.XML"), "<root><common><destination>" + rpf + "</destination><extractedfolder>" + rpf
                + "</extractedfolder></common>" + StartOfDayTests.Segments + "</root>");
            // Db.Exec binds its first extra value as p0, so :p0 takes rpf.
            Db.Exec("update rmsc_file_detail set FILEPATH = :p0 where module in ('IMPORT', 'RPF')", rpf);
            // The folder must exist before Input writes its files into it.
            Directory.CreateDirectory(rpf);
            StartOfDayTests.Input(rpf);
            // The trade file starts empty, so importer 901 begins at size zero;
            // Trade_import_watches_the_days_trade_files waits for that size to change after it
            // appends a line.
            File.WriteAllText(TradeFile, "");
            // FILEPATH is stored as the directory with a trailing "/" and FILENAME as the bare
            // name.
            Db.Exec("insert into RMSC_FILE_DETAIL(FILEID, MODULE, SEGMENTID, DESCRIPTION, FILEPATH, FILENAME, ENABLE) values (901, 'TRADEIMP', 1, 'test trades', :p0, :p1, 'Y')",
                Path.GetDirectoryName(TradeFile) + "/", Path.GetFileName(TradeFile));
            // ServerServiceTests' input: client AL01 (mail, mobile, SMS; its deposit is in the deposit file), client EQ01, two typed
            // client alert rules, team T1's deposit and the exchange alert rule it mails, the segment VaR rule, NSEEQ's exchange alerts.
            Db.Exec("insert into RMSC_RMSPARTYMST(PAR_CODE, PAR_NAME, SHORTNM, BRANCHIND, MOBILENOS, EMAILNO, SMSSEND) select 'AL01', 'AL01', 'AL01', 'HO', '9800000001', 'al01@example.com', 'Y' from dual union all select 'EQ01', 'EQ01', 'EQ01', 'HO', null, null, 'N' from dual");
            // Rules 2 and 1 fire at deposits of 2000 and 10000, and both reset only below zero;
            // rule 3 fires at 250000, the amount T1's team deposit row holds, and rule 4 fires on
            // VarMarginUsed above 60000.
            Db.Exec("insert into RMSC_RMS_ALERT(ALERTTYPE, ALERTGROUP, ALERTID, ALERTEXPRESSION, RESETEXPRESSION, ENABLED, MESSAGE, MAILFORMAT, MAILTYPE) select 'Client Alert', 'G', 2, 'Deposit >= 2000', 'Deposit < 0', 'Y', 'Deposit topped up', 'HTML', 'HTML' from dual"
                + " union all select 'Client Alert', 'G', 1, 'Deposit >= 10000', 'Deposit < 0', 'Y', 'Deposit above limit', 'HTML', 'HTML' from dual union all select 'Exchange Alert', 'G', 3, 'Deposit >= 250000', 'Deposit < 0', 'Y', 'Team deposit', null, null from dual"
                + " union all select 'Exchange Alert', 'G', 4, 'VarMarginUsed > 60000', 'VarMarginUsed < 0', 'Y', 'Segment VaR', null, null from dual");
            Db.Exec("insert into RMSC_TEAMDEPOSIT(SEGMENT, SEGMENT_TYPE, TEAM, DEPOSIT, EMAIL, SENDEMAIL) values ('NSEEQ', 'EQ', 'T1', 250000, 't1@example.com', 'Y')");
            // Only NSEEQ has exchange alerts switched on.
            Db.Exec("update RMSC_SEGMENT_INFO set EXCHALERT = 'Y' where SEGMENT_NAME = 'NSEEQ'");
            // Every modal box shown during the start is collected, and their texts are joined into
            // the exception so a failing start reports them.
            var shown = Ui.Answering(Program.StartServer);
            if (shown.Count > 0) throw new InvalidOperationException(string.Join("\n", shown));
        }

        /// <summary>
        /// RMS_HOME is the test's output folder with any trailing separator removed, so paths built
        /// as RMS_HOME + "\\rpffiles\\" get one separator; Restart calls this again because it
        /// clears Variables.
        /// </summary>
        static void Login()
        {
            Variables.RMS_HOME = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            Variables.Db = "ORCL";
            Variables.User = "SYSADM";
            Variables.passwd = "rms";
        }

        // The program's exit and a new start the same day: the listeners close and the process's memory
        // (Variables) goes; then what lic does on the database as it is, and the one method again.
        public static void Restart()
        {
            // No trade import starts any more, and those under way, with their reloads, end.
            var importers = Variables.objtrade1;
            // The importer list is kept in a local so the wait below can still watch its threads
            // after Variables no longer holds it.
            Variables.objtrade1 = null;
            // The loop ends after 10 checks in a row, 100 ms apart, find no importer thread
            // running and the rpf scheduler not started, or after 600 checks, about 60 s; any busy
            // check sets quiet back to 0. For example, busy on checks 1 to 3 and idle after, it
            // ends after check 13.
            for (int quiet = 0, i = 0; quiet < 10 && i < 600; i++, System.Threading.Thread.Sleep(100))
                quiet = importers.Any(t => t.ThreadRunning) || Variables.rpfschedulerstarted ? 0 : quiet + 1;
            // The hosts are closed and cleared before the new start, because StartServer opens
            // them again on the same ports.
            Program.Hosts.ForEach(h => h.Close());
            Program.Hosts.Clear();
            System.Transactions.Transaction.Current = null; // as after opening them (Program.StartServer)
            Program.Server.Stop();
            Variables.cBroadcast.Close();
            // Every non-constant static field of Variables, public or private, is set to its
            // type's default (0, false or null), and then the static initializer runs again, so
            // Variables looks as it would in a new process.
            foreach (FieldInfo f in typeof(Variables).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Where(f => !f.IsLiteral))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            typeof(Variables).TypeInitializer?.Invoke(null, null);
            Login();
            // Unlike the constructor, no table is dropped and no input is added, so the start runs
            // on the database as the first start left it.
            new dbmaint();
            new DatabaseMaintenance().UpdateDatabase();
            Variables.Validity = DateTime.Today.AddYears(1);
            // Assert.Empty makes the calling test fail if this start shows any modal box.
            Assert.Empty(Ui.Answering(Program.StartServer));
        }

        /// <summary>
        /// Killing the sink when the collection ends stops the separate mail and SMS process.
        /// </summary>
        public void Dispose() => Sink.Dispose();
    }

    // One server a test run: every test class that needs it joins this collection.
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }

    static class Db
    {
        /// <summary>
        /// Each call takes a connection from OracleDataAccess.GetConnection. OracleCommand binds by
        /// position unless BindByName is set, so the values must follow the order of the
        /// placeholders in the SQL; the p0, p1 names only label them.
        /// </summary>
        public static void Exec(string sql, params object[] values)
        {
            OracleConnection con = null;
            OracleDataAccess.GetConnection(ref con);
            using (OracleCommand cmd = con.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < values.Length; i++) cmd.Parameters.Add(new OracleParameter("p" + i, values[i]));
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Takes no parameters and returns the first table the adapter fills.
        /// </summary>
        public static DataTable Query(string sql)
        {
            OracleConnection con = null;
            OracleDataAccess.GetConnection(ref con);
            DataSet ds = new DataSet();
            new OracleDataAdapter(sql, con).Fill(ds);
            return ds.Tables[0];
        }
    }

    static class Ui
    {
        /// <summary>
        /// Reads a private instance field by its exact name; a missing name leaves GetField
        /// returning null, and the call then throws NullReferenceException.
        /// </summary>
        public static T Field<T>(object form, string name) => (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        // Runs a user action and answers the modal message boxes it shows, returning their texts.
        public static List<string> Answering(Action act)
        {
            var texts = new List<string>();
            // This is a Windows Forms timer, so its Tick runs on the UI thread's message loop and
            // fires only while act pumps messages, for instance inside a modal box's own loop.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // A form with a private msgbox_text field gives that text, and any other modal
                    // form gives its caption.
                    texts.Add(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string ?? f.Text);
                    f.Close();
                }
            };
            timer.Start();
            // The timer is stopped even when act throws, so later calls are not answered by a
            // stale timer.
            try { act(); } finally { timer.Stop(); }
            return texts;
        }
    }

    /// <summary>
    /// This class is outside the "Server" collection and calls Main itself, expecting the licence
    /// check to refuse.
    /// </summary>
    public class LicenceTests
    {
        [Fact]
        public void Without_a_licence_the_server_stops_at_the_check()
        {
            int hosts = Program.Hosts.Count;
            // The login is saved and put back after Main, so tests that run later still connect
            // with it.
            string db = Variables.Db, user = Variables.User, pwd = Variables.passwd;
            var shown = Ui.Answering(() => typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
            Variables.Db = db; Variables.User = user; Variables.passwd = pwd;
            Assert.Equal("Unauthorised Access of services", shown.Last());
            // An unchanged host count shows that Main opened no service after the refusal.
            Assert.Equal(hosts, Program.Hosts.Count);
        }
    }

    [Collection("Server")]
    public class ServerTests
    {
        [Fact]
        public void Main_window_opens_each_admin_screen()
        {
            // Opening every screen must show no message box.
            Assert.Empty(Ui.Answering(() =>
            {
                using (var main = new frmMain())
                {
                    main.Show();
                    // Every item of the first top-level menu is clicked; DoEvents lets the opened
                    // forms settle before the owned forms are counted in order.
                    var menu = (ToolStripMenuItem)main.MainMenuStrip.Items[0];
                    foreach (ToolStripItem item in menu.DropDownItems) item.PerformClick();
                    Application.DoEvents();
                    Assert.Equal(new[] { "frmSetting", "frmClientDeposit", "frmUpdaterate", "frmTradeModification", "UpdateFromDataBase" },
                        main.OwnedForms.Select(f => f.GetType().Name));
                }
            }));
        }

        [Fact]
        public void Deposit_editor_saves_an_added_a_changed_and_a_deleted_row()
        {
            // Deleting first makes the test repeatable: TD2 starts absent, and TD1 and TD3 start
            // with known amounts.
            Db.Exec("delete from RMSC_DEPOSIT where CLIENTCD in ('TD1', 'TD2', 'TD3')");
            Db.Exec("insert into RMSC_DEPOSIT(CLIENTCD, DEPOSIT_NSEFO) select 'TD1', 80000 from dual union all select 'TD3', 5 from dual");
            Assert.Equal(new[] { "Update Successfully" }, Ui.Answering(() =>
            {
                using (var main = new frmMain())
                {
                    var form = Screens.Open<frmClientDeposit>(main, "Client Deposit Editor");
                    var grid = Ui.Field<GridControl>(form, "gridControl1");
                    DataView rows = ((DataTable)grid.DataSource).DefaultView;
                    Ui.Field<Button>(form, "button3").PerformClick();
                    // The test takes the last row of the view as the one just added.
                    DataRowView added = rows[rows.Count - 1];
                    added["CLIENTCD"] = "TD2";
                    added["DEPOSIT_NSEEQ"] = 250;
                    added.EndEdit();
                    DataRowView changed = rows.Cast<DataRowView>().Single(r => (string)r["CLIENTCD"] == "TD1");
                    changed["DEPOSIT_NSEFO"] = 95000;
                    changed.EndEdit();
                    // TD3's row is selected in the grid before the next two clicks, and the save
                    // is expected to show one box, "Update Successfully".
                    Screens.ClickRow(grid, rows.Cast<DataRowView>().ToList().FindIndex(r => (string)r["CLIENTCD"] == "TD3"));
                    Ui.Field<Button>(form, "button2").PerformClick();
                    Ui.Field<Button>(form, "button4").PerformClick();
                }
            }));
            // nvl turns a missing segment amount into 0 before the sum, so TD1 gives 0 + 95000 and
            // TD2 gives 250 + 0; TD3 must no longer be there.
            var saved = Db.Query("select CLIENTCD, nvl(DEPOSIT_NSEEQ, 0) + nvl(DEPOSIT_NSEFO, 0) from RMSC_DEPOSIT where CLIENTCD like 'TD_' order by CLIENTCD").Rows.Cast<DataRow>();
            Assert.Equal(new[] { "TD1 95000", "TD2 250" }, saved.Select(r => r[0] + " " + Convert.ToDecimal(r[1])));
        }

        [Fact]
        public void Rate_screen_applies_a_csv_file_with_a_blank_line_and_updates_again()
        {
            // The rate dictionary is keyed by symbol and series joined, so "TESTSYM" with series
            // "EQ" is found as "TESTSYMEQ".
            Variables.cNSEEQRateSymbol["TESTSYMEQ"] = new NSEEQRate { ISINCode = "INTEST000001", Ltp = 10 };
            Variables.cNSEEQRateSymbol["TESTSYM2EQ"] = new NSEEQRate { ISINCode = "INTEST000002", Ltp = 10 };
            string csv = Path.GetTempFileName();
            Assert.Equal(new[] { "Updated", "Updated" }, Ui.Answering(() =>
            {
                using (var main = new frmMain())
                {
                    var form = Screens.Open<frmUpdaterate>(main, "Update Rate Mannual");
                    Ui.Field<RadioButton>(form, "rbnseeq").Checked = true;
                    Ui.Field<CheckBox>(form, "cbcmmtm").Checked = true;
                    // The first file has a blank line between its two rows, and the second changes
                    // only TESTSYM, so the end state is 130 from the second file and 67.8 kept
                    // from the first.
                    foreach (string text in new[] { "TESTSYM,EQ,EQ,123.45\n\nTESTSYM2,EQ,EQ,67.8\n", "TESTSYM,EQ,EQ,130\n" })
                    {
                        File.WriteAllText(csv, text);
                        Ui.Field<TextBox>(form, "txtpath").Text = csv;
                        Ui.Field<Button>(form, "button1").PerformClick();
                    }
                }
            }));
            Assert.Equal(130, Variables.cNSEEQRateSymbol["TESTSYMEQ"].Ltp);
            Assert.Equal(67.8, Variables.cNSEEQRateSymbol["TESTSYM2EQ"].Ltp);
        }

        [Fact]
        public void Trade_modification_lists_loaded_trades_by_segment()
        {
            // The trade goes straight into the in-memory list rather than the database.
            Variables.cNSEEQTrade.Add(new NSEEQTrade { Segment = "NSEEQ", ClientCode = "TM1", OrgClientCode = "TM1", TradeNo = "9001", Symbol = "TESTSYM" });
            Assert.Empty(Ui.Answering(() =>
            {
                using (var form = new frmTradeModification())
                {
                    form.Show();
                    Ui.Field<ComboBox>(form, "comboBox1").SelectedItem = "NSEEQ";
                    Ui.Field<ComboBox>(form, "comboBox2").SelectedItem = "CLIENTCODE";
                    // The search text is lower case while the client code is upper case, so the
                    // search must ignore case to find trade 9001.
                    Ui.Field<TextBox>(form, "textBox1").Text = "tm1";
                    Ui.Field<Button>(form, "button1").PerformClick();
                    var rows = (List<TradeModify>)Ui.Field<GridControl>(form, "gridControl1").DataSource;
                    Assert.Equal("9001", rows.Single().TradeNo);
                    Assert.True(Ui.Field<Button>(form, "button2").Enabled);
                }
            }));
        }

        [Fact]
        public void Update_from_databases_lists_the_db_links()
        {
            // Host names are trimmed and upper-cased before the comparison, and the grid's DBname
            // values must match them in the same order.
            var hosts = Db.Query("select host from USER_DB_LINKS where USERNAME = 'SYSADM'").Rows.Cast<DataRow>().Select(r => r[0].ToString().Trim().ToUpper());
            Assert.Contains("BACKOFFICE", hosts);
            Assert.Empty(Ui.Answering(() =>
            {
                using (var form = new UpdateFromDataBase())
                {
                    var links = (System.Collections.IList)Ui.Field<GridControl>(form, "gridControl1").DataSource;
                    // TypeDescriptor reads DBname without the test naming the grid's element type.
                    Assert.Equal(hosts, links.Cast<object>().Select(l => TypeDescriptor.GetProperties(l)["DBname"].GetValue(l)));
                }
            }));
        }

        [Fact]
        public void Http_api_answers_the_margins_of_a_posted_client()
        {
            // One NSEFO future line of 50 units is posted for client API1 as a JSON array, to the
            // HTTP port from the app settings.
            string body = JsonConvert.SerializeObject(new[] { new WcfRmsService.GetGridDataCombo { Client = "API1", Segment = "NSEFO", Symbol = "NIFTY", InstrumentType = "FUTIDX", Expirydate = DateTime.Today, OptionType = "XX", Qty = 50 } });
            string reply = new WebClient().UploadString("http://127.0.0.1:" + System.Configuration.ConfigurationManager.AppSettings["HttpPort"] + "/?API=1", body);
            // The reply is a JSON array of strings, and one of them must begin with "2,API1,".
            Assert.Contains(JsonConvert.DeserializeObject<string[]>(reply), l => l.StartsWith("2,API1,"));
        }

        [Fact]
        public void Services_answer_on_their_ports()
        {
            // Trade 9002 is added in memory, and GetTradeEq must then return it over the service
            // on port 8733.
            Variables.cNSEEQTrade.Add(new NSEEQTrade { Segment = "NSEEQ", ClientCode = "WCF1", OrgClientCode = "WCF1", TradeNo = "9002", Symbol = "TESTSYM" });
            var rms = new ChannelFactory<WcfRmsService.IRmsService>(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, "http://127.0.0.1:8733/RmsService.svc").CreateChannel();
            Assert.Contains(rms.GetTradeEq("NSEEQ"), t => t.ClientCode == "WCF1");
            var rms1 = new ChannelFactory<WcfRmsService.IRmsService1>(new BasicHttpBinding(), "http://127.0.0.1:8734/RmsService1.svc").CreateChannel();
            Assert.NotNull(rms1.GetDataMargin(new List<WcfRmsService.GetGridDataCombo>()));
            // The alert service uses net.tcp on port 8735 with a duplex channel; the empty
            // callback only satisfies the contract.
            var alerts = new DuplexChannelFactory<WcfSubPub.IAlertService>(new InstanceContext(new Callback()), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:8735/AlertService").CreateChannel();
            alerts.Subscribe(new WcfSubPub.RmsSubscriber { Loginid = "T1", Ip = "127.0.0.1" });
            // Subscribe must register login T1 in Variables.subs.
            Assert.Contains(Variables.subs.Values, s => s.GLoginid == "T1");
        }

        class Callback : WcfSubPub.IAlertContract
        {
            public void AlertChange(WcfSubPub.RmsMessage rmsm) { }
        }

        [Fact]
        public void Trade_import_watches_the_days_trade_files()
        {
            var importer = Variables.objtrade1.Single(t => t.FileId == 901);
            File.AppendAllText(ServerFixture.TradeFile, "1,11,TESTSYM,EQ\n");
            // This waits up to 150 × 100 ms, 15 s, for the importer to notice the line, then
            // requires its size to equal the file's length.
            for (int i = 0; i < 150 && importer.FileSize == 0; i++) System.Threading.Thread.Sleep(100);
            Assert.Equal(new FileInfo(ServerFixture.TradeFile).Length, importer.FileSize);
        }

        [Fact]
        public void Rate_receiver_takes_packets_on_its_port()
        {
            long before = Variables.cBroadcast.nPacketReceived;
            // Three bytes go to the broadcast port from the app settings, and the counter must
            // rise by exactly one within 5 s.
            new UdpClient().Send(new byte[] { 1, 2, 3 }, 3, "127.0.0.1", int.Parse(System.Configuration.ConfigurationManager.AppSettings["BroadcastPort"]));
            for (int i = 0; i < 50 && Variables.cBroadcast.nPacketReceived == before; i++) System.Threading.Thread.Sleep(100);
            Assert.Equal(before + 1, Variables.cBroadcast.nPacketReceived);
        }
    }
}
