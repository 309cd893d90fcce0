/*
 * Input writes the day's trade files, the SPAN file and the CSV import files, and adds the rows
 * that point at them. ServerFixture calls it before Program.StartServer, and the tests then read
 * back what the start of day put into the tables, into Variables and into the services. Where
 * loading goes on in the background, a test polls up to 15 s before asserting.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using RMS.Global;
using Xunit;

namespace RMS.Tests
{
    // The start of day on a fresh database with the cash and F&O segments, run by ServerFixture:
    // the day's input below is in place before RMS.Program.StartServer.
    [Collection("Server")]
    public class StartOfDayTests
    {
        /// <summary>
        /// A month ahead keeps NIFTY's future unexpired on the test day.
        /// </summary>
        static readonly DateTime Expiry = DateTime.Today.AddMonths(1);
        static readonly string Today = DateTime.Today.ToString("dd MMM yyyy");

        // The day's files and rows: a cash trade file (FileId 1) and an empty F&O one (3); the SPAN
        // file of the parameter file's NSEFO segment; NIFTY's contract, previous close and exposure
        // rate; in the folder the licence sets the IMPORT files of the deposits of HC01, AL01 and
        // HC02 (FileId 14: a blank line, no line feed after the last row), ST01's stock (15),
        // brought-forward long 50 NIFTY (16), P201's and P202's ARV amounts (34) and a custom mapping
        // file (35) that fails (its row is cut short); HC01's pledge.
        public static void Input(string rpf)
        {
            // FILEPATH holds this prefix and FILENAME holds "nseeq.txt" or "nsefo.txt", so the
            // files written here are the prefix followed by the name.
            string trades = Path.Combine(Path.GetTempPath(), "rms-sod-");
            File.WriteAllText(trades + "nseeq.txt", "9101,11,TESTSYM,EQ,TESTSYM,RL,RL,100.00,12345,1,1,10,100.00,1,HE01,TR1,N,,," + Today + " 10:00:00," + Today + " 10:00:00,O9101,," + Today + " 09:59:00,111111111111\n");
            File.WriteAllText(trades + "nsefo.txt", "");
            Db.Exec("insert into RMSC_FILE_DETAIL(FILEID, MODULE, SEGMENTID, DESCRIPTION, FILEPATH, FILENAME, ENABLE) values (1, 'TRADEIMP', 1, 'NSE cash trades', :p0, 'nseeq.txt', 'Y')", trades);
            Db.Exec("insert into RMSC_FILE_DETAIL(FILEID, MODULE, SEGMENTID, DESCRIPTION, FILEPATH, FILENAME, ENABLE) values (3, 'TRADEIMP', 2, 'NSE F&O trades', :p0, 'nsefo.txt', 'Y')", trades);
            // The same 16-value risk array serves the underlying and the future; its largest loss
            // is 1200 a unit, which gives 50 units × 1200 = 60000 of SPAN margin in the margin
            // test.
            string ra = "<ra><r>1</r>" + string.Concat(new[] { 0, 0, 400, -400, 400, -400, 800, -800, 800, -800, 1200, -1200, 1200, -1200, 500, -500 }.Select(a => "<a>" + a + "</a>")) + "<d>1</d></ra>";
            File.WriteAllText(rpf + "NSEFO_TEST.SPN", "<spanFile><pointInTime><clearingOrg><exchange><phyPf><pfCode>NIFTY</pfCode><phy><p>24000</p>" + ra + "</phy></phyPf>"
                + "<futPf><pfCode>NIFTY</pfCode><fut><p>24000</p><pe>" + Expiry.ToString("yyyyMMdd") + "</pe>" + ra + "</fut></futPf></exchange></clearingOrg></pointInTime></spanFile>");
            Db.Exec("insert into RMSC_SPANFORATE(TOKEN, ASSET_TOKEN, INSTRUMENT_TYPE, SYMBOL, EXPIRYDATE, STRIKEPRICE, OPTION_TYPE, MINIMUM_LOT_SIZE, LTP) values (35001, 26000, 'FUTIDX', 'NIFTY', :p0, 0, 'FX', 50, 24000)", Expiry);
            Db.Exec("insert into RMSC_SPANFORATEP(INSTRUMENT_TYPE, SYMBOL, EXPIRYDATE, STRIKEPRICE, OPTION_TYPE, LTP) values ('FUTIDX', 'NIFTY', :p0, 0, 'FX', 24000)", Expiry);
            // An exposure rate of 2 on today's date gives 50 × 24000 × 0.02 = 24000 of exposure
            // margin for the brought-forward position.
            Db.Exec("insert into RMSC_MARGINDETAIL(MGN_DATE, EXCHANGE, INSTRUMENT_TYPE, SYMBOL, EXPIRYDATE, EXP_MGN) values (:p0, 'NSEFO', 'FUTIDX', 'NIFTY', :p1, 2)", DateTime.Today, Expiry);
            // AL01 and EQ01 are added by ServerFixture, so only the clients the day's files need
            // are added here.
            Db.Exec("insert into RMSC_RMSPARTYMST(PAR_CODE, PAR_NAME) values ('HC01', 'Brought forward')");
            Db.Exec("insert into RMSC_RMSPARTYMST(PAR_CODE, PAR_NAME) values ('HC02', 'Deposit')");
            Db.Exec("insert into RMSC_RMSPARTYMST(PAR_CODE, PAR_NAME) values ('P201', 'ARV')");
            Db.Exec("insert into RMSC_RMSPARTYMST(PAR_CODE, PAR_NAME) values ('P202', 'ARV')");
            File.WriteAllText(rpf + "ARV.CSV", "CODE,DEP1,DEP2,DEP3,DEP4,DEP5\nP201,1000,2000,3000,4000,5000\nP202,500,0,0,0,250.5\n");
            // The deposit file has a blank line and no line feed after its last row; HC01 must
            // still load as 150000 with 25000 collateral, and HC02 as 90000.
            File.WriteAllText(rpf + "DEPOSIT.CSV", "CODE,DEPOSIT,COLETTRAL\nHC01,150000,25000\n\nAL01,1000,0\nHC02,90000,0");
            File.WriteAllText(rpf + "STOCK.CSV", "CLIENT,EXCHANGE,SYMBOL,SERIES,QUANTITY,VALUE\nST01,NSE,TESTSYM,EQ,10,1000\n");
            // HS01's row has one field under a four-field header, so this import fails and the log
            // is expected to name BADMAP.CSV.
            File.WriteAllText(rpf + "BADMAP.CSV", "CODE,SUBBRANCH,BRANCH,REGION\nHS01\n");
            // The expiry date is written as dd-MMM-yyyy here, while the SPAN file uses yyyyMMdd.
            File.WriteAllText(rpf + "FOPOS.CSV", "TM1,HC01,X,FUTIDX,NIFTY," + Expiry.ToString("dd-MMM-yyyy") + ",FX,0,50,24000\n");
            Db.Exec("insert into RMSC_FILE_DETAIL(FILEID, MODULE, SEGMENTID, DESCRIPTION, FILEPATH, FILENAME) values (14, 'IMPORT', 1, 'deposits', :p0, 'DEPOSIT.CSV')", rpf);
            Db.Exec("insert into RMSC_FILE_DETAIL(FILEID, MODULE, SEGMENTID, DESCRIPTION, FILEPATH, FILENAME) values (15, 'IMPORT', 1, 'stock positions', :p0, 'STOCK.CSV')", rpf);
            Db.Exec("insert into RMSC_FILE_DETAIL(FILEID, MODULE, SEGMENTID, DESCRIPTION, FILEPATH, FILENAME) values (35, 'IMPORT', 1, 'custom mapping', :p0, 'BADMAP.CSV')", rpf);
            Db.Exec("insert into RMSC_FILE_DETAIL(FILEID, MODULE, SEGMENTID, DESCRIPTION, FILEPATH, FILENAME) values (34, 'IMPORT', 1, 'ARV amounts', :p0, 'ARV.CSV')", rpf);
            Db.Exec("insert into RMSC_FILE_DETAIL(FILEID, MODULE, SEGMENTID, DESCRIPTION, FILEPATH, FILENAME) values (16, 'IMPORT', 2, 'F&O positions', :p0, 'FOPOS.CSV')", rpf);
            // The pledge is dated the previous weekday: a Monday goes back 3 days to Friday, and
            // any other day goes back 1 day, so Tuesday gives Monday.
            Db.Exec("insert into SEC_PLEDGE(WDATE, SEGMENT, CLIENTCD, INSTRUMENT_TYPE, FINAL_EFFECTIVE_VALUE) values (:p0, 'FO', 'HC01', 'SEC', 40000)", DateTime.Today.AddDays(DateTime.Today.DayOfWeek == DayOfWeek.Monday ? -3 : -1));
        }

        // The segments parameter file with the NSEFO segment whose SPAN file comes at 11.
        public const string Segments = "<segment><name>NSEFO</name><ftp><url/><website/><userid/><password/></ftp><files><ID>1</ID><description>SPAN</description>"
            + "<Decri>0</Decri><key/><sourcefolder>/common/</sourcefolder><downloadType>WEB</downloadType><sheduledtime>11</sheduledtime><name>NSEFO_TEST.SPN</name></files></segment>";

        [Fact]
        public void Start_of_day_runs_with_the_cash_and_FO_segments()
        {
            // Keys are sorted so the assertion does not depend on the order of the dictionary.
            Assert.Equal(new[] { "NSEEQ", "NSEFO" }, Variables.cSegmentInfo.Keys.OrderBy(k => k));
        }

        [Fact]
        public void A_fresh_trade_files_first_trade_is_read_whole()
        {
            Trades.NSEEQTrade trade = null;
            // ?. allows the trade list to be null while the start is still loading, and ToArray
            // searches a copy taken on each round.
            for (int i = 0; i < 150 && trade == null; i++, Thread.Sleep(100))
                trade = Variables.cNSEEQTrade?.ToArray().FirstOrDefault(t => t.OrgClientCode == "HE01");
            Assert.Equal("9101", trade?.TradeNo);
        }

        [Fact]
        public void A_brought_forward_FO_position_gets_its_margin_once_the_SPAN_file_is_loaded()
        {
            Reports.FOMargin margin = null;
            // This waits for HC01's NSEFO margin to exist with a non-zero SPAN margin, because the
            // SPAN file loads after the position.
            for (int i = 0; i < 150 && (margin == null || margin.SpanMargin == 0); i++, Thread.Sleep(100))
                margin = Variables.cMarginTable.Values.FirstOrDefault(m => m.ClientCode == "HC01" && m.Segment == "NSEFO");
            Assert.Equal(50 * 1200m, margin?.SpanMargin);
            Assert.Equal(50 * 24000 * 0.02m, margin.ExposureMargin);
        }

        [Fact]
        public void The_days_import_files_land_in_their_tables_once_and_the_engine_sees_them()
        {
            // 'HC%' leaves out AL01, whose deposit is in the same file.
            Assert.Equal(new[] { "HC01 150000 25000", "HC02 90000 0" }, Db.Query("select CLIENTCD, DEPOSIT, COLLATERAL from RMSC_DEPOSIT where CLIENTCD like 'HC%' order by 1").Rows.Cast<DataRow>().Select(r => r[0] + " " + Convert.ToDecimal(r[1]) + " " + Convert.ToDecimal(r[2])));
            Assert.Equal(50m, Convert.ToDecimal(Db.Query("select TRN_QTY from RMSC_RMSTRNFO where CLIENTCODE = 'HC01' and TRN_SOURCE = 'POS'").Rows.Cast<DataRow>().Single()[0]));
            Assert.Equal(new[] { 150000d, 25000d, 90000d }, new[] { Variables.cClientMaster["HC01"].Deposit, Variables.cClientMaster["HC01"].Collateral, Variables.cClientMaster["HC02"].Deposit });
            var rms = new System.ServiceModel.ChannelFactory<WcfRmsService.IRmsService>(new System.ServiceModel.BasicHttpBinding(), "http://127.0.0.1:8733/RmsService.svc").CreateChannel();
            Assert.Equal(150000d, rms.GetMarginClient("HC01").Single().Deposit);
            // The log's file name comes from LogWriter's private static field vsLogFileName.
            Assert.Contains("BADMAP.CSV", File.ReadAllText((string)typeof(Logs.LogWriter).GetField("vsLogFileName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)));
        }

        [Fact]
        public void The_stock_file_lands_in_its_table()
        {
            // The file's exchange NSE is stored under the segment NSEEQ.
            Assert.Equal("NSEEQ TESTSYM EQ 10 1000", string.Join(" ", Db.Query("select SEGMENT, SYMBOL, SERIES, QTY, VALUE from RMSC_RMSBENHOLDING where CLIENTCD = 'ST01'").Rows.Cast<DataRow>().Single().ItemArray));
        }

        [Fact]
        public void A_clients_ARV_amounts_reach_the_engine_each_in_its_own_place()
        {
            // Ten values must appear in order, DEP1 to DEP5 of P201 and then of P202, with 250.5
            // keeping its fraction.
            Assert.Equal(new[] { 1000d, 2000d, 3000d, 4000d, 5000d, 500d, 0d, 0d, 0d, 250.5d }, new[] { "P201", "P202" }.Select(c => Variables.cClientMaster[c])
                .SelectMany(c => new[] { c.DEP1, c.DEP2, c.DEP3, c.DEP4, c.DEP5 }));
        }

        // A second start the same day, after the program's exit, loads the day's files again in place of the first's.
        [Fact]
        public void A_restart_on_the_same_day_gives_the_same_positions_margins_and_deposits()
        {
            // The snapshot joins the POS positions and HC deposits in the table, HC01's SPAN and
            // exposure margins (after waiting for the SPAN load) and HC02's deposit in memory.
            Func<string> day = () =>
            {
                Reports.FOMargin m = null;
                for (int i = 0; i < 150 && (m == null || m.SpanMargin == 0); i++, Thread.Sleep(100))
                    m = Variables.cMarginTable.Values.FirstOrDefault(x => x.ClientCode == "HC01" && x.Segment == "NSEFO");
                return string.Join(" ", Db.Query("select CLIENTCODE, TRN_QTY from RMSC_RMSTRNFO where TRN_SOURCE = 'POS' union all select CLIENTCD, DEPOSIT from RMSC_DEPOSIT where CLIENTCD like 'HC%' order by 1, 2")
                    .Rows.Cast<DataRow>().Select(r => r[0] + "=" + Convert.ToDecimal(r[1]))) + " " + m?.SpanMargin + " " + m?.ExposureMargin + " " + Variables.cClientMaster["HC02"].Deposit;
            };
            string first = day();
            // Restart reloads the same day's files onto the database the first start filled, so
            // any duplicate row would change the snapshot.
            ServerFixture.Restart();
            Assert.Equal(first, day());
        }

        [Fact]
        public void Pledge_values_are_loaded_at_the_start()
        {
            // HC01's pledge row gives a PledgeValueFO of 40000 at the start.
            Assert.Equal(40000d, Variables.cClientMaster["HC01"].PledgeValueFO);
        }
    }
}
