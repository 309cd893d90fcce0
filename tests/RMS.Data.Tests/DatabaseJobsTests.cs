/*
 * Runs the import, master-load and report jobs against a real database held by the RmsDatabase
 * fixture. xUnit creates that fixture once and shares it across this class, so each test first
 * deletes the rows it depends on and then seeds its own. Tests then call the static loaders in
 * Functions, the importer classes or report objects, and check the result in two places. One is
 * the tables, through RmsDatabase.Query. The other is the static collections in Variables.
 * Settings changed for one test, such as a segment type, an extra importer or a trigger, are
 * undone in finally blocks.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RMS.Global;
using RMS.Import;
using RMS.Logs;
using RMS.Reports;
using Xunit;

namespace RMS.Data.Tests
{
    // The jobs that run the code's Oracle SQL for real, on MariaDB through the Oracle stand-in.
    public class DatabaseJobsTests : IClassFixture<RmsDatabase>
    {
        [Fact]
        public void UpdateDatabaseCreatesTheRmscTables()
        {
            // The table names are compared in upper case, as user_tables returns them.
            var tables = RmsDatabase.Query("select table_name from user_tables").Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList();
            Assert.Contains("RMSC_ADJ_CONTRACTS", tables);
            Assert.Contains("RMSC_TEAMDEPOSIT", tables);
            Assert.Contains("RMSC_ADJ_EXPIRYCHANGE", tables);
        }

        [Fact]
        public void StartOfDayLooksForImportFilesInTheBoundRpffilesPath()
        {
            // The fixture binds <home>\rpffiles\ as lic's ChangeSetting does; the start of day reads it back.
            Assert.StartsWith(Variables.RMS_HOME + "\\rpffiles\\", Variables.objlist.First().FileName);
        }

        [Fact]
        public void ClientMasterLoadsDepositThroughTheOuterJoin()
        {
            // CM2 gets no rmsc_deposit row, so the client master join must still load it, with a
            // deposit of 0.
            RmsDatabase.Execute("insert into rmsc_rmspartymst(par_code, par_name) values(:p0, :p1)", "CM1", "With deposit");
            RmsDatabase.Execute("insert into rmsc_rmspartymst(par_code, par_name) values(:p0, :p1)", "CM2", "Without deposit");
            RmsDatabase.Execute("insert into rmsc_deposit(clientcd, deposit) values(:p0, :p1)", "CM1", 2500.5m);

            Functions.LoadClientMaster();

            Assert.Equal(2500.5, Variables.cClientMaster["CM1"].Deposit);
            Assert.Equal(0, Variables.cClientMaster["CM2"].Deposit);
        }

        [Fact]
        public void ClientMasterUpdateCopiesPartiesFromTheBackOfficeLink()
        {
            // Both back-office tables are emptied first because the fixture is shared. Only branch
            // BR1 is seeded, so BO1 maps to region WEST and BO2, whose branch is BR9, gets no
            // region.
            RmsDatabase.Execute("delete from partymst@backoffice");
            RmsDatabase.Execute("delete from branchmst@backoffice");
            RmsDatabase.Execute("insert into branchmst@backoffice(code, regioncode) values(:p0, :p1)", "BR1", "WEST");
            foreach (var party in new[] { "BO1", "BO2" })
                RmsDatabase.Execute("insert into partymst@backoffice(par_code, par_name, branchind, groupcode) values(:p0, :p1, :p2, 'Sundry Debtors/Creditors')",
                    party, "Party " + party, party == "BO1" ? "BR1" : "BR9");
            var update = new UpdatefromDatabase();
            // The update reads from the link named by DBname; the same name appears after @ in the
            // SQL above.
            update.dblist.Add(new DBMASTER { Action = true, DBname = "backoffice", Delete = true });

            update.update("Client Master");

            // BO2's regionid must come back as DBNull, and exactly two parties must be copied.
            var rows = RmsDatabase.Query("select par_code, regionid from rmsc_rmspartymst order by par_code").Rows;
            Assert.Equal(new object[] { "BO1", "WEST" }, rows[0].ItemArray);
            Assert.Equal(new object[] { "BO2", DBNull.Value }, rows[1].ItemArray);
            Assert.Equal(2, rows.Count);
        }

        [Fact]
        public void TradeFileLandsInTheTradeTableByArrayBinding()
        {
            RmsDatabase.Execute("delete from rmsc_rmstrnfo");
            var file = Path.GetTempFileName();
            // Prices are given in paise and the empty symbol marks a sell. So trade 101 (2550, 10)
            // should land as buy 1, qty 10, price 25.5, and trade 102 (2600, 4) as side 2, qty -4,
            // price 26.
            File.WriteAllLines(file, new[] { BseFoTrade("101", "SENSEX", "2550", "10"), BseFoTrade("102", "", "2600", "4") });
            // TradeUpdateinDataBase is set so the import writes to the table; the other import
            // tests set it the same way.
            Variables.TradeUpdateinDataBase = true;
            var import = new clTradeImport { iFileId = 4, sFileName = file, Batch = 10, lfromoffset = -1, Dbname = "ORCL", dbUser = "SYSADM", dbPassword = "rms" };

            import.importtradefile();

            // BSE F&O rows are stored under exchange BFO.
            var rows = RmsDatabase.Query("select tradeno, buysellind, trn_qty, tradeprice from rmsc_rmstrnfo where exchange = 'BFO' order by tradeno").Rows;
            Assert.Equal(2, rows.Count);
            Assert.Equal(new[] { 101m, 1m, 10m, 25.5m }, rows[0].ItemArray.Select(Convert.ToDecimal));
            Assert.Equal(new[] { 102m, 2m, -4m, 26m }, rows[1].ItemArray.Select(Convert.ToDecimal));
        }

        [Fact]
        public void ASecondBseCurrencyTradeFileLandsInTheTradeTable()
        {
            // Only BSECD rows are cleared, so rows left by other tests stay in the table.
            RmsDatabase.Execute("delete from rmsc_rmstrnfo where exchange = 'BSECD'");
            var file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { BseCdTrade("301") });
            Variables.TradeUpdateinDataBase = true;
            // File ids count on by 11 a further instance of a segment: 22 is BSE currency's (11) second file.
            var import = new clTradeImport { iFileId = 22, sFileName = file, Batch = 10, lfromoffset = -1, Dbname = "ORCL", dbUser = "SYSADM", dbPassword = "rms" };

            import.importtradefile();

            Assert.Single(RmsDatabase.Query("select tradeno from rmsc_rmstrnfo where exchange = 'BSECD' and tradeno = 301").Rows);
        }

        [Fact]
        public void NseCurrencyContractKeepsThePreviousCloseBesideTodaysLtp()
        {
            RmsDatabase.Execute("delete from rmsc_spanrateNSECD");
            RmsDatabase.Execute("delete from rmsc_spanrateCDp");
            var expiry = Variables.BusinessDate.Date.AddDays(30);
            RmsDatabase.Execute("insert into rmsc_spanrateNSECD(token, instrument_type, symbol, expirydate, strikeprice, optiontype, ltp, mktlot) values(5001, 'FUTCUR', 'USDINR', :p0, 0, 'XX', 83.5, 1000)", expiry);
            RmsDatabase.Execute("insert into rmsc_spanrateCDp(instrument_type, symbol, expirydate, strikeprice, optiontype, ltp, exchange) values('FUTCUR', 'USDINR', :p0, 0, 'XX', 83.25, 'NSECD')", expiry);

            Functions.LoadNSECDRate();

            Assert.Equal(83.5, Variables.cNSECDRate[5001].Ltp);
            Assert.Equal(83.25, Variables.cNSECDRate[5001].PreclosePrice);
        }

        [Fact]
        public void AnEquityOnlyBseTradeFileReportsHowFarItWasRead()
        {
            RmsDatabase.Execute("delete from rmsc_rmstrnse where exchange = 'BSE'");
            var file = Path.GetTempFileName();
            // A single equity trade line ending in a newline.
            File.WriteAllText(file, "612,U1,500325,RELIANCE,250050,10,X,X,10:15:30,2026-12-11,C1,O1,X,B,201,CLIENT,INE002A01018,X,X,2026-12-11 10:15:00,11,T1,1\n");
            Variables.TradeUpdateinDataBase = true;
            var import = new clTradeImport { iFileId = 2, sFileName = file, Batch = 10, lfromoffset = -1, Dbname = "ORCL", dbUser = "SYSADM", dbPassword = "rms" };
            // read starts at -1 so a missing bytereades event shows as a mismatch. The last value
            // raised is kept.
            long read = -1;
            import.bytereades += (sender, e) => read = e.lbyteread;

            import.importtradefile();

            Assert.Single(RmsDatabase.Query("select tr_trdno from rmsc_rmstrnse where exchange = 'BSE'").Rows);
            // The reported count is one less than the file length, which includes the final
            // newline.
            Assert.Equal(new FileInfo(file).Length - 1, read);
        }

        [Fact]
        public void SavingMarginAnalysisAgainForADateLeavesTheOtherDatesRows()
        {
            RmsDatabase.Execute("delete from rmsc_marginanalysis");
            Variables.CMarginAnalysis = new ConcurrentDictionary<string, MarginAnalysis>();
            Variables.CMarginAnalysis.TryAdd("CURRENT", null); // so the new day's entry does not register and recompute
            // NiftyFut on each date tells the rows apart when they are read back.
            var day1 = new MarginAnalysis(new DateTime(2026, 1, 5)) { NiftyFut = 100 };
            var day2 = new MarginAnalysis(new DateTime(2026, 1, 6)) { NiftyFut = 200 };

            day1.SaveUpdate();
            day2.SaveUpdate();
            day2.NiftyFut = 250;
            // The second save of the same date must replace that date's row and leave the 5
            // January row alone. The result is two rows holding 100 and 250.
            day2.SaveUpdate();

            var rows = RmsDatabase.Query("select reportdate, niftyfut from rmsc_marginanalysis order by reportdate").Rows;
            Assert.Equal(2, rows.Count);
            Assert.Equal(100m, Convert.ToDecimal(rows[0]["niftyfut"]));
            Assert.Equal(250m, Convert.ToDecimal(rows[1]["niftyfut"]));
        }

        [Fact]
        public void AnMcxContractMasterThatFailsToLoadIsNotReportedAsLoaded()
        {
            RmsDatabase.Execute("delete from rmsc_spanratemcx");
            // A contract with no market lot: converting its row fails.
            RmsDatabase.Execute("insert into rmsc_spanratemcx(token, instrument_type, symbol, expirydate, strikeprice, optiontype, ltp) values(7001, 'FUTCOM', 'GOLD', :p0, 0, 'XX', 71000)", Variables.BusinessDate.Date.AddDays(30));
            // Only messages logged after this count are checked, so messages left by earlier tests
            // cannot affect the result.
            int before = LogWriter.Messages.Count;

            Functions.LoadMCXRate();

            Assert.DoesNotContain("Mcx Contract Master  Sucessfully Loaded", LogWriter.Messages.Skip(before).Select(m => m.Message));
        }

        [Fact]
        public void ReloadingTmCodesRefillsTheSegmentTotalsListAlreadyHeld()
        {
            RmsDatabase.Execute("delete from rmsc_tmcodemapping");
            RmsDatabase.Execute("insert into rmsc_tmcodemapping(tmcode, clientcode) values(:p0, :p1)", "TM1", "TC1");
            // The NSEFO segment type is set to FO for this test and restored in the finally block,
            // because cSegmentInfo is shared.
            var nsefo = Variables.cSegmentInfo["NSEFO"];
            var type = nsefo.Segment_Type;
            nsefo.Segment_Type = "FO";
            try
            {
                Functions.LoadTmCode();
                // The list instance from the first load is kept. After the second load it must
                // again contain TM1 for NSEFO, so the reload has to fill that same list rather
                // than replace it.
                var held = Variables.cTmCodeSeg;

                Functions.LoadTmCode();

                Assert.Contains(held, t => t.TmCode == "TM1" && t.Segment == "NSEFO");
            }
            finally
            {
                nsefo.Segment_Type = type;
            }
        }

        [Fact]
        public void ReloadingTmCodesMapsEachAliasToItsNewDealerOnly()
        {
            RmsDatabase.Execute("delete from rmsc_tmcodemapping");
            // tmcodes is a comma-separated list of aliases. After the first load both TA1 and TA2
            // map to TM1. The second load maps only TA1, to TM2, so TA2 must disappear.
            RmsDatabase.Execute("insert into rmsc_tmcodemapping(tmcode, clientcode, tmcodes) values(:p0, :p1, :p2)", "TM1", "TC1", "TA1,TA2");
            Functions.LoadTmCode();
            RmsDatabase.Execute("delete from rmsc_tmcodemapping");
            RmsDatabase.Execute("insert into rmsc_tmcodemapping(tmcode, clientcode, tmcodes) values(:p0, :p1, :p2)", "TM2", "TC1", "TA1");

            Functions.LoadTmCode();

            Assert.Equal("TM2", Variables.cTmCodes["TA1"]);
            Assert.False(Variables.cTmCodes.ContainsKey("TA2"));
        }

        [Fact]
        public void AnMcxContractWithNoPreviousCloseGetsNoInfiniteSpecialMarginPercent()
        {
            RmsDatabase.Execute("delete from rmsc_spanratemcx");
            RmsDatabase.Execute("delete from rmsc_spanrateCOMp");
            var expiry = Variables.BusinessDate.Date.AddDays(30);
            // A new contract: no previous-day row in rmsc_spanrateCOMp.
            RmsDatabase.Execute("insert into rmsc_spanratemcx(token, instrument_type, symbol, expirydate, strikeprice, optiontype, ltp, mktlot) values(7002, 'FUTCOM', 'SILVER', :p0, 0, 'XX', 90000, 30)", expiry);
            // MCX.TXT is written in the working directory as symbol, expiry in ddMMyyyy form, and
            // 5000. It is deleted in the finally block even if the load throws.
            File.WriteAllText("MCX.TXT", "SILVER," + expiry.ToString("ddMMyyyy") + ",5000");
            try
            {
                Functions.LoadMCXRate();
            }
            finally
            {
                File.Delete("MCX.TXT");
            }

            // The special margin entry is keyed by symbol plus the same ddMMyyyy expiry. With no
            // previous close its percent must be a finite number.
            double percent = Variables.spmargin["SILVER" + expiry.ToString("ddMMyyyy")].Marginper;
            Assert.False(double.IsInfinity(percent) || double.IsNaN(percent));
        }

        [Fact]
        public void PositionLoadReactivatesAScripThatHasAPreviousClose()
        {
            RmsDatabase.Execute("delete from rmsc_spannserate");
            RmsDatabase.Execute("delete from rmsc_spannseratep");
            // The scrip starts inactive ('0') with an LTP of 0, and the previous-day table holds a
            // close of 2500 for the same symbol and series.
            RmsDatabase.Execute("insert into rmsc_spannserate(token, symbol, series, isincode, ltp, active) values(2885, 'RELIANCE', 'BE', 'INE002A01018', 0, '0')");
            RmsDatabase.Execute("insert into rmsc_spannseratep(symbol, series, ltp) values('RELIANCE', 'BE', 2500)");

            Functions.loadPS03();

            Assert.Equal("1", RmsDatabase.Query("select active from rmsc_spannserate where token = 2885").Rows[0][0].ToString());
            // The position-file load, the one a site without PS03 runs, does the same.
            RmsDatabase.Execute("update rmsc_spannserate set active = '0'");
            Functions.loadPOS();
            Assert.Equal("1", RmsDatabase.Query("select active from rmsc_spannserate where token = 2885").Rows[0][0].ToString());
        }

        [Fact]
        public void AMarginInsertThatFailsLeavesTheSegmentsEarlierRows()
        {
            RmsDatabase.Execute("delete from rmsc_spanrateNSECD");
            RmsDatabase.Execute("delete from rmsc_tblmargin");
            RmsDatabase.Execute("insert into rmsc_spanrateNSECD(token, instrument_type, symbol, expirydate, strikeprice, optiontype, ltp, mktlot) values(5002, 'FUTCUR', 'EURINR', :p0, 0, 'XX', 90.5, 1000)", Variables.BusinessDate.Date.AddDays(30));
            // The first insert runs with no trigger and leaves one NSECD row for EURINR.
            Functions.LoadNSECDRate();
            Functions.insertmargin("NSECD");
            // The server refuses the next insert.
            RmsDatabase.Execute("create trigger rmsc_tblmargin_refuse before insert on rmsc_tblmargin for each row signal sqlstate '45000' set message_text = 'refused'");
            try
            {
                Functions.insertmargin("NSECD");
            }
            finally
            {
                // The trigger is dropped in the finally block, because a trigger left in place
                // would refuse inserts in every later test.
                RmsDatabase.Execute("drop trigger rmsc_tblmargin_refuse");
            }

            // The refused second insert must leave exactly the one row written before.
            Assert.Single(RmsDatabase.Query("select symbol from rmsc_tblmargin where segment = 'NSECD'").Rows);
        }

        [Fact]
        public void StopStartRestartsTheImportersOnlyOnceAnImportInFlightHasEnded()
        {
            // ThreadRunning is set to true so the importer looks busy when stopstart runs.
            var importer = new clTradeImportMaster1 { ThreadRunning = true };
            bool ended = false;
            Variables.objtrade1.Add(importer);
            try
            {
                // An import in flight, which ends and clears its running flag a moment later.
                Task.Run(() => { Thread.Sleep(500); ended = true; importer.ThreadRunning = false; });

                Functions.stopstart();

                // stopstart must not return before the background task has cleared the flag, about
                // 500 ms later. So ended is already true when it returns.
                Assert.True(ended);
            }
            finally
            {
                // The importer is removed from the shared list even if the assertion fails.
                Variables.objtrade1.Remove(importer);
            }
        }

        // One line of a BSE currency trade file as clTradeImport's file id 11 reads it: a buy.
        private static string BseCdTrade(string tradeNo)
        {
            // Starts from 45 empty fields and sets only the indexes the import reads. The trade
            // number goes first, the dates at 1, 13 and 43, the contract at 5, and the side value
            // C at 40.
            var f = Enumerable.Repeat("", 45).ToArray();
            f[0] = tradeNo;
            f[1] = "2026-12-11";
            f[2] = "11";
            f[5] = "USDINR";
            f[10] = "T1";
            f[12] = "5";
            f[13] = "2026-12-11 10:15:30";
            f[17] = "800001";
            f[30] = "U";
            f[31] = "1";
            f[32] = "7";
            f[40] = "C";
            f[43] = "2026-12-11 10:15:00";
            return string.Join(",", f);
        }

        // One line of a BSE F&O trade file as clTradeImport's file id 4 reads it; an empty symbol
        // field marks a sell.
        private static string BseFoTrade(string tradeNo, string symbol, string pricePaise, string qty)
        {
            // Unlike the currency line, unused fields are filled with X rather than left empty.
            // Field 1 keeps a leading space before the trade time. The price goes at 14 in paise,
            // the quantity at 15 and the symbol at 31.
            var f = Enumerable.Repeat("X", 45).ToArray();
            f[0] = tradeNo;
            f[1] = " 2026-12-11 10:15:30";
            f[14] = pricePaise;
            f[15] = qty;
            f[31] = symbol;
            f[43] = f[44] = "2026-12-11 10:15:00";
            return string.Join(",", f);
        }
    }
}
