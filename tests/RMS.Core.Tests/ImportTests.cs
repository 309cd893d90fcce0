/*
 * Runs the importers and the date-range position report against an Oracle database and the
 * process-wide Variables, with each fact starting from Day.Start. Import facts write a temporary
 * file, give it to clGeneralImport with a FileId, call ImportFilearray and query the tables with
 * oraaccess.GetTable to see what landed. Date-range facts create a scratch database of trade
 * tables through Exec and point the program's settings at it through Setting. They then run
 * UpdateNetposDtrng and read the positions left in cFONETPositiondtrngback; DateRange packs that
 * setup for C001's futures. Each fact that changes a setting, a table constraint or a rate puts it
 * back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using RMS.DataAccess;
using RMS.Global;
using RMS.Import;
using RMS.Logs;
using RMS.Masters;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace RMS.Core.Tests
{
    public class ImportTests
    {
        // A cross-margin workbook: sheet NIFTY, a heading row, NIFTY's own ratio 1, then RELIANCE at 0.5.
        static readonly string[] Parts = {
            "xl/workbook.xml", "<workbook xmlns='http://schemas.openxmlformats.org/spreadsheetml/2006/main' xmlns:r='http://schemas.openxmlformats.org/officeDocument/2006/relationships'><sheets><sheet name='NIFTY' sheetId='1' r:id='rId1'/></sheets></workbook>",
            "xl/_rels/workbook.xml.rels", "<Relationships xmlns='http://schemas.openxmlformats.org/package/2006/relationships'><Relationship Id='rId1' Type='http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet' Target='worksheets/sheet1.xml'/></Relationships>",
            "xl/worksheets/sheet1.xml", "<worksheet xmlns='http://schemas.openxmlformats.org/spreadsheetml/2006/main'><sheetData>"
                + "<row r='1'><c r='A1' t='inlineStr'><is><t>Symbol</t></is></c><c r='B1' t='inlineStr'><is><t>Ratio</t></is></c></row>"
                + "<row r='2'><c r='A2' t='inlineStr'><is><t>NIFTY</t></is></c><c r='B2'><v>1</v></c></row>"
                + "<row r='3'><c r='A3' t='inlineStr'><is><t>RELIANCE</t></is></c><c r='B3'><v>0.5</v></c></row></sheetData></worksheet>"
        };

        [Fact]
        public void SegmentWiseDepositFileLandsAtTheStart()
        {
            Day.Start();
            // Nothing is imported here. The SD01 row, with NSEFO deposit 5000 and collateral 700,
            // must already be present after Day.Start.
            Assert.Single(oraaccess.GetTable("select CLIENTCD from RMSC_DEPOSIT where CLIENTCD = 'SD01' and DEPOSIT_NSEFO = 5000 and COLLATERAL_NSEFO = 700").Rows);
        }

        [Fact]
        public void ATradeFileFromAnotherDayIsReadAgainOnlyOnce()
        {
            Day.Start();
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "9101\n");
            // The last write is set to the day before the business date, so this is another day's
            // file.
            File.SetLastWriteTime(file, Variables.BusinessDate.AddDays(-1));
            var entry = new clTradeImportMaster { FilePath = file };
            var files = new List<clTradeImportMaster> { entry };
            var watch = new clfilesizechznged();
            int restarts = 0;
            // An event with an old size of -1 is counted as the file being read again from the
            // start.
            watch.onfilechanged += (sender, e) => { if (e.old_FileSize == -1) restarts++; };

            for (int pass = 0; pass < 3; pass++)
            {
                // Each pass finds the file read whole.
                entry.FileSize = entry.FileImported = new FileInfo(file).Length;
                watch.checkstatus(ref files);
            }

            // Three passes over a file already read whole give exactly one restart: the first
            // check of the old-dated file, and none after it.
            Assert.Equal(1, restarts);
        }

        [Fact]
        public void CrossMarginMappingFromExcelWorkbook()
        {
            Day.Start();
            string file = Path.Combine(Variables.RMS_HOME, "crossmargin.xlsx");
            // ZipArchiveMode.Create refuses an existing file, so any workbook left by an earlier
            // run is deleted first.
            File.Delete(file);
            // Parts alternates entry path and content, so each step of two writes one part of the
            // workbook.
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
                for (int i = 0; i < Parts.Length; i += 2)
                    using (var w = new StreamWriter(zip.CreateEntry(Parts[i]).Open())) w.Write(Parts[i + 1]);

            new clGeneralImport { FileId = 36, FileName = file }.ImportFilearray();

            // The sheet name NIFTY becomes Fsymbol, and its own row gives fratio 1. RELIANCE's row
            // gives Dsymbol and ratio 0.5, and the heading row adds nothing.
            Assert.Single(oraaccess.GetTable("select Fsymbol from rmsc_crossmarginmapping where Fsymbol = 'NIFTY' and Dsymbol = 'RELIANCE' and ratio = 0.5 and fratio = 1 and Priority = 0").Rows);
        }

        [Fact]
        public void DateRangeCurrencyPositionKeepsItsBroughtForwardRows()
        {
            Day.Start();
            // A combined link whose currency table holds FX01's opening 10 USDINR (BF) and a buy of 5
            // on the first day of the range; its commodity table has no trade in the range.
            DateTime from = DateTime.Today.AddDays(-3);
            Exec("create database dtrnglink");
            try
            {
                Exec("create table dtrnglink.cotrnmast(clientcode varchar2(10), exchange varchar2(10), instrument_type varchar2(10), symbol varchar2(20), expirydate date,"
                    + " strikeprice number(15,4), optiontype varchar2(2), trn_qty number(15), unit number(15), tradeprice number(15,4), multiplier number(15), trade_date date, tradestatus varchar2(2))");
                // cotrnmast stays empty; only fxtrnmast holds rows.
                Exec("create table dtrnglink.fxtrnmast like dtrnglink.cotrnmast");
                // :p0 and :p1 take Day.Expiry and the first day of the range.
                Exec("insert into dtrnglink.fxtrnmast values ('FX01', 'NSE', 'FUTCUR', 'USDINR', :p0, 0, 'FF', 10, 10, 83, 1000, :p1, 'BF')", Day.Expiry, from);
                Exec("insert into dtrnglink.fxtrnmast values ('FX01', 'NSE', 'FUTCUR', 'USDINR', :p0, 0, 'FF', 5, 5, 84, 1000, :p1, null)", Day.Expiry, from);
                // The combined-link setting names the new database for the report to read.
                Setting("ARBITPOSITIONDTRNG", "Y");
                Setting("ARBITDATASHILPI", "dtrnglink");

                UpdatefromDatabase.UpdateNetposDtrng(from, DateTime.Today, DateTime.Now, DateTime.Now, "DTRNG", true, null);

                // The key runs client, instrument, symbol, expiry as ddMMyyyy, option type and
                // strike as 0.0000, then ends with the segment NSECD. 10 brought forward plus 5
                // bought gives 15; dropping the BF row would show 5.
                Assert.Equal(15, Variables.cFONETPositiondtrngback["FX01FUTCURUSDINR" + Day.Expiry.ToString("ddMMyyyy") + "FX0.0000NSECD"].BuyQty);
            }
            finally
            {
                // Settings go back and the database is dropped even when an assert fails, so later
                // facts find no trace of this link.
                Setting("ARBITPOSITIONDTRNG", "N");
                Setting("ARBITDATASHILPI", null);
                Exec("drop database dtrnglink");
            }
        }

        [Fact]
        public void DateRangePositionOfOneClientTakesOnlyItsBroughtForwardRows()
        {
            Day.Start();
            // A commodity link holding C001's and B001's opening GOLD (BF) and C001's buy of 2 on
            // the first day of the range; the report is for C001 alone.
            DateTime from = DateTime.Today.AddDays(-3);
            Exec("create database dtrngcom");
            try
            {
                Exec("create table dtrngcom.cotrnmast(clientcode varchar2(10), exchange varchar2(10), instrument_type varchar2(10), symbol varchar2(20), expirydate date,"
                    + " strikeprice number(15,4), optiontype varchar2(2), trn_qty number(15), unit number(15), tradeprice number(15,4), multiplier number(15), trade_date date, tradestatus varchar2(2))");
                // C001 has 10 brought forward and buys 2 in the range; B001 has 7 brought forward
                // of the same contract.
                Exec("insert into dtrngcom.cotrnmast values ('C001', 'MCX', 'FUTCOM', 'GOLD', :p0, 0, 'FF', 10, 10, 75000, 1, :p1, 'BF')", Day.Expiry, from);
                Exec("insert into dtrngcom.cotrnmast values ('B001', 'MCX', 'FUTCOM', 'GOLD', :p0, 0, 'FF', 7, 7, 75000, 1, :p1, 'BF')", Day.Expiry, from);
                Exec("insert into dtrngcom.cotrnmast values ('C001', 'MCX', 'FUTCOM', 'GOLD', :p0, 0, 'FF', 2, 2, 75100, 1, :p1, null)", Day.Expiry, from);
                Setting("ARBITPOSITIONDTRNG", "Y");
                Setting("ARBITDATACOM", "dtrngcom");

                UpdatefromDatabase.UpdateNetposDtrng(from, DateTime.Today, DateTime.Now, DateTime.Now, "DTRNG", true, "CLIENT", "C001");

                // C001's rows merge into one position of 10 + 2 = 12, and the CLIENT filter keeps
                // B001's 7 out.
                Assert.Equal(12, Variables.cFONETPositiondtrngback.Values.Single(p => p.Client == "C001").BuyQty);
                Assert.DoesNotContain(Variables.cFONETPositiondtrngback.Values, p => p.Client == "B001");
            }
            finally
            {
                Setting("ARBITPOSITIONDTRNG", "N");
                Setting("ARBITDATACOM", null);
                Exec("drop database dtrngcom");
            }
        }

        [Fact]
        public void FOBroughtForwardRowsKeepToTheReportsClientsAndExpiry()
        {
            Day.Start();
            // An F&O link: C001 bought 3 INFY of the month's expiry in the range; its brought-forward
            // table holds C001's opening 4 of the next expiry and B001's opening 6 of the month's.
            DateTime from = DateTime.Today.AddDays(-3), next = Day.Expiry.AddMonths(1);
            Exec("create database dtrngfo");
            try
            {
                Exec("create table dtrngfo.fotrnmast_view(clientcode varchar2(10), exch varchar2(10), instrument_type varchar2(10), symbol varchar2(20), expirydate date,"
                    + " strikeprice number(15,4), optiontype varchar2(2), trn_qty number(15), tradeprice number(15,4), trade_date date, tradestatus varchar2(2))");
                Exec("create table dtrngfo.bftrnmast(trn_clientcd varchar2(10), symbol varchar2(20), expirydate date, strikeprice number(15,4), optiontype varchar2(2),"
                    + " securityname varchar2(40), trn_qty number(15), trn_mktrate number(15,4), segmenttype varchar2(5), status varchar2(2), trn_date date)");
                // C001's trade of 3 is of the month's expiry. C001's brought-forward 4 is of the
                // next expiry, and B001's 6 is of the month's.
                Exec("insert into dtrngfo.fotrnmast_view values ('C001', 'NSE', 'FUTSTK', 'INFY', :p0, 0, 'XX', 3, 1400, :p1, null)", Day.Expiry, from);
                Exec("insert into dtrngfo.bftrnmast values ('C001', 'INFY', :p0, 0, 'XX', 'FUTSTK INFY', 4, 1400, 'F&O', 'BF', :p1)", next, from);
                Exec("insert into dtrngfo.bftrnmast values ('B001', 'INFY', :p0, 0, 'XX', 'FUTSTK INFY', 6, 1400, 'F&O', 'BF', :p1)", Day.Expiry, from);
                Setting("ARBITPOSITIONDTRNG", "Y");
                Setting("ARBITDATASHILPI", "dtrngfo");

                // The month's expiry for C001: its trade alone.
                UpdatefromDatabase.UpdateNetposDtrng(from, DateTime.Today, Day.Expiry, DateTime.Now, "EXP", true, "CLIENT", "C001");
                // EXP with the month's expiry leaves a single position, the trade of 3. C001's
                // brought-forward row is of another expiry, and B001's belongs to another client.
                Assert.Equal(3, Variables.cFONETPositiondtrngback.Values.Single().BuyQty);

                // The date range for C001: its trade and its own opening position, not B001's.
                UpdatefromDatabase.UpdateNetposDtrng(from, DateTime.Today, DateTime.Now, DateTime.Now, "DTRNG", true, "CLIENT", "C001");
                // The same call with DTRNG brings in C001's brought-forward 4 under the next
                // expiry, while B001's 6 stays out.
                Assert.Equal(4, Variables.cFONETPositiondtrngback.Values.Single(p => p.ExpiryDate == next).BuyQty);
                Assert.DoesNotContain(Variables.cFONETPositiondtrngback.Values, p => p.Client == "B001");
            }
            finally
            {
                Setting("ARBITPOSITIONDTRNG", "N");
                Setting("ARBITDATASHILPI", null);
                Exec("drop database dtrngfo");
            }
        }

        [Fact]
        public void ADepositFileLongerThanOneChunkLandsWhole()
        {
            Day.Start();
            // A header, CH01's deposit, then rows of no amount up to the first chunk's 65000 lines,
            // and CH02's deposit alone in the second chunk.
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "CODE,DEPOSIT,COLETTRAL", "CH01,100,0" }.Concat(Enumerable.Repeat("ZZ01,0,0", 64998)).Concat(new[] { "CH02,200,0" }));

            // FileId 14 is given the CODE,DEPOSIT,COLETTRAL layout written above.
            new clGeneralImport { FileId = 14, FileName = file }.ImportFilearray();

            Assert.Single(oraaccess.GetTable("select CLIENTCD from RMSC_DEPOSIT where CLIENTCD = 'CH01' and DEPOSIT = 100").Rows);
            // Finding CH02 shows the second chunk was imported as well as the first.
            Assert.Single(oraaccess.GetTable("select CLIENTCD from RMSC_DEPOSIT where CLIENTCD = 'CH02' and DEPOSIT = 200").Rows);
        }

        [Fact]
        public void AnImportedFileIsLeftFreeForItsWriter()
        {
            Day.Start();
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "CODE,DEPOSIT,COLETTRAL", "CW01,100,0" });

            // No assert follows. The fact fails only if the rewrite below throws, which it does if
            // the import still holds the file open.
            new clGeneralImport { FileId = 14, FileName = file }.ImportFilearray();

            // The back office rewrites the file for the next import.
            File.WriteAllLines(file, new[] { "CODE,DEPOSIT,COLETTRAL", "CW01,150,0" });
        }

        [Fact]
        public void DepositsAddUpOnRowsWhoseAmountsAreEmpty()
        {
            Day.Start();
            // A client's template mapping made without amounts, and a deposit row made by the
            // segment-wise deposit with the other columns empty.
            Exec("insert into rmsc_tempatemapping(clientcd, templetid) values ('TM01', 'T1')");
            Exec("begin RMSC_segmentwisedeposit('NSEFO', 'TM01', 50, 0); end;");

            // The two procedures then set the mapping's amounts and the deposit and collateral on
            // those rows.
            Exec("begin RMSC_GETUPDATETEMPMAPING('TM01', 100, 0, 0, 0, 0); end;");
            Exec("begin rmsc_getupdateDeposit('TM01', 300, 20); end;");

            // An SQL equality never matches NULL, so each row is found only if its empty columns
            // were given numbers. That means dep1 100 and dep5 0, and deposit 300 and collateral
            // 20 with the segment-wise 50 kept.
            Assert.Single(oraaccess.GetTable("select clientcd from rmsc_tempatemapping where clientcd = 'TM01' and dep1 = 100 and dep5 = 0").Rows);
            Assert.Single(oraaccess.GetTable("select clientcd from rmsc_deposit where clientcd = 'TM01' and deposit = 300 and collateral = 20 and deposit_nsefo = 50").Rows);
        }

        [Fact]
        public void ALimitTheDatabaseRefusesIsNotReportedSaved()
        {
            Day.Start();
            // The database refuses a negative exchange deposit and a negative buy limit.
            Exec("alter table RMSC_SEGMENT_INFO add constraint SEGINFO_DEPOSIT check (EXCHDEPOSIT >= 0)");
            Exec("alter table RMSC_USERIDWISE_LIMIT add constraint USERIDLIMIT_BUY check (BUYLIMIT >= 0)");
            try
            {
                // Messages logged earlier are skipped, so only what these two calls log is
                // searched.
                int seen = LogWriter.Messages.Count;

                new SegmentInfo { Segment = "NSEFO" }.updateSegmentInfo("-1000", "0");
                new UseridWiseLimit().updateLimit("NSEFO", "UL01", 0, 0, 0, -1000, 0, 0, 0, 0, "dealer", "Permanent", "ADMIN");

                // Neither refused update may log a success message.
                Assert.DoesNotContain(LogWriter.Messages.Skip(seen), m => m.Message.Contains("Limit Updated Sucessfully"));
            }
            finally
            {
                // The constraints are dropped so that they do not outlast this fact.
                Exec("alter table RMSC_SEGMENT_INFO drop constraint SEGINFO_DEPOSIT");
                Exec("alter table RMSC_USERIDWISE_LIMIT drop constraint USERIDLIMIT_BUY");
            }
        }

        // Sets (or, for null, removes) one of the program's settings for this run. Mono's
        // ConfigurationManager reads its settings once (RefreshSection reloads nothing), so the
        // setting is changed in the configuration it holds, not in the file.
        static void Setting(string key, string value)
        {
            // If the runtime lacks the private configSystem field or the Configuration property,
            // the lookup yields null and the call throws.
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var config = (Configuration)system.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system);
            // Removing first means null leaves the key absent, and any other value is the only one
            // stored.
            config.AppSettings.Settings.Remove(key);
            if (value != null)
                config.AppSettings.Settings.Add(key, value);
        }

        static void Exec(string sql, params object[] values)
        {
            OracleConnection con = null;
            OracleDataAccess.GetConnection(ref con);
            using (var cmd = new OracleCommand(sql, con))
            {
                // Parameters are added in the order their :pN markers appear. Oracle's managed
                // client binds by position unless BindByName is set, so this order is what places
                // them.
                for (int i = 0; i < values.Length; i++) cmd.Parameters.Add("p" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
        }

        [Fact]
        public void ArvDepositsLandFromTheColumnsTheHeaderNames()
        {
            Day.Start();
            // The ARV layout names DEP3 before DEP2 and leaves DEP4 and DEP5 out.
            Setting("ArvFile", "CODE,DEP1,DEP3,DEP2");
            try
            {
                string file = Path.GetTempFileName();
                File.WriteAllLines(file, new[] { "CODE,DEP1,DEP3,DEP2", "D001,100,30,20" });

                // FileId 34 runs with DeleteBeforImport set.
                new clGeneralImport { FileId = 34, FileName = file, DeleteBeforImport = true }.ImportFilearray();

                // 20 and 30 land by header name, in dep2 and dep3, and the columns not named are
                // 0.
                Assert.Single(oraaccess.GetTable("select clientcd from rmsc_tempatemapping where clientcd = 'D001' and dep1 = 100 and dep2 = 20 and dep3 = 30 and dep4 = 0 and dep5 = 0").Rows);
                var d001 = Variables.cClientMaster["D001"];
                // The in-memory client master gets the same five amounts as the table.
                Assert.Equal(new[] { 100d, 20, 30, 0, 0 }, new[] { d001.DEP1, d001.DEP2, d001.DEP3, d001.DEP4, d001.DEP5 });
            }
            finally
            {
                // The full five-column layout is put back for the facts that follow.
                Setting("ArvFile", "CODE,DEP1,DEP2,DEP3,DEP4,DEP5");
            }
        }

        [Fact]
        public void APositionRowTakesTheBuyPriceOrElseTheSellPrice()
        {
            Day.Start();
            // The multi-exchange position file: a header, P001 bought 10 INFY at 1400 and sold none,
            // P002 bought none (no buy price) and sold 4 at 1450.
            string expiry = Day.Expiry.ToString("yyyy-MM-dd");
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "NO,CODE,INSTRUMENT,SYMBOL,EXPIRY,STRIKE,OPTION,BUYQTY,BUYPRICE,SELLQTY,SELLPRICE",
                "1,P001,FUTSTK,INFY," + expiry + ",0,FF,10,1400,0,", "2,P002,FUTSTK,INFY," + expiry + ",0,FF,0,,4,1450" });

            new clGeneralImport { FileId = 31, FileName = file, exchange = "NSEFO", DeleteBeforImport = true }.ImportFilearray();

            // P001's row takes its buy price of 1400 for both prices. P002's sale is stored as -4
            // and, since its buy price is empty, takes the sell price of 1450.
            Assert.Single(oraaccess.GetTable("select clientcode from rmsc_rmstrnfo where trn_source = 'POS' and clientcode = 'P001' and trn_qty = 10 and tradeprice = 1400 and netprice = 1400").Rows);
            Assert.Single(oraaccess.GetTable("select clientcode from rmsc_rmstrnfo where trn_source = 'POS' and clientcode = 'P002' and trn_qty = -4 and tradeprice = 1450 and netprice = 1450").Rows);
        }

        // A link for the date-range report of C001, named by the given settings: its cotrnmast and
        // fxtrnmast each hold C001's futures of the exchange and symbol as (quantity, price,
        // multiplier, expiry) rows, traded on the first day of the range.
        static void DateRange(string settings, string exchange, string symbol, params object[][] rows)
        {
            // The range starts three days back, and every row is traded on its first day.
            DateTime from = DateTime.Today.AddDays(-3);
            Exec("create database dtrnglot");
            try
            {
                Exec("create table dtrnglot.cotrnmast(clientcode varchar2(10), exchange varchar2(10), instrument_type varchar2(10), symbol varchar2(20), expirydate date,"
                    + " strikeprice number(15,4), optiontype varchar2(2), trn_qty number(15), unit number(15), tradeprice number(15,4), multiplier number(15), trade_date date, tradestatus varchar2(2))");
                // Each row gives quantity, price, multiplier and expiry. The quantity fills both
                // trn_qty and unit; MCX rows are FUTCOM and all others FUTCUR.
                foreach (object[] r in rows)
                    Exec("insert into dtrnglot.cotrnmast values ('C001', :p0, :p1, :p2, :p3, 0, 'FF', :p4, :p5, :p6, :p7, :p8, null)",
                        exchange, exchange == "MCX" ? "FUTCOM" : "FUTCUR", symbol, r[3], r[0], r[0], r[1], r[2], from);
                // fxtrnmast is a copy, so whichever settings name the database read the same C001
                // rows.
                Exec("create table dtrnglot.fxtrnmast as select * from dtrnglot.cotrnmast");
                Setting("ARBITPOSITIONDTRNG", "Y");
                // Each of the space-separated setting names is pointed at the new database.
                foreach (string setting in settings.Split(' '))
                    Setting(setting, "dtrnglot");
                // Positions left in cFONETPositiondtrngback survive the drop, so the caller checks
                // them after this returns.
                UpdatefromDatabase.UpdateNetposDtrng(from, DateTime.Today, DateTime.Now, DateTime.Now, "DTRNG", true, "CLIENT", "C001");
            }
            finally
            {
                Setting("ARBITPOSITIONDTRNG", "N");
                foreach (string setting in settings.Split(' '))
                    Setting(setting, null);
                Exec("drop database dtrnglot");
            }
        }

        [Fact]
        public void DateRangePositionWithoutATradePriceKeepsItsQuantity()
        {
            Day.Start();
            // C001's buy of 10 GOLD came without a price, so its value is NULL.
            DateRange("ARBITDATACOM", "MCX", "GOLD", new object[] { 10, DBNull.Value, 1, Day.Expiry });

            var gold = Variables.cFONETPositiondtrngback.Values.Single(p => p.Client == "C001");
            Assert.Equal(10, gold.BuyQty);
            // The row without a price is kept at quantity 10 with value 0 rather than dropped.
            Assert.Equal(0, gold.BuyValue);
        }

        [Fact]
        public void DateRangeMCXPositionOfLotsAboveOneMarksEachLotOnce()
        {
            Day.Start();
            // GOLD traded in lots of 10: C001 bought 2 lots at 75100.
            var rate = Variables.cMCXRateSymbol.Values.Single(r => r.Symbol == "GOLD" && r.ExpiryDate == Day.Expiry);
            // The GOLD rate for the current expiry comes from Day.Start. Its lot size is set to 10
            // and restored afterwards.
            int lot = rate.MktLot;
            rate.MktLot = 10;
            try
            {
                DateRange("ARBITDATACOM", "MCX", "GOLD", new object[] { 2, 75100, 10, Day.Expiry });

                var gold = Variables.cFONETPositiondtrngback.Values.Single(p => p.Client == "C001");
                Assert.Equal(2, gold.NetQty);
                // The lot counts once. With Ltp 75200 and Comultipler 1: 2 × 75200 × 10 − 2 ×
                // 75100 × 10 = 1,504,000 − 1,502,000 = 2,000.
                Assert.Equal(Math.Round(2 * rate.Ltp * rate.Comultipler * 10 - 2 * 75100 * 10, 2), gold.MTM);
            }
            finally
            {
                rate.MktLot = lot;
            }
        }

        [Fact]
        public void DateRangeCurrencyPositionMarksEachLotWhole()
        {
            Day.Start();
            // USDINR quoted at 84 in lots of 1000: C001 bought 2 lots at 83.
            var rate = new RMS.Rate.NSECDRate(9001, 84) { InstrumentType = "FUTCUR", Symbol = "USDINR", ExpiryDate = Day.Expiry, OptionType = "FX", MktLot = 1000, Comultipler = 1 };
            // The rate is keyed by instrument, symbol, expiry as ddMMyyyy, option type and strike
            // as 0.0000.
            string key = "FUTCURUSDINR" + Day.Expiry.ToString("ddMMyyyy") + "FX0.0000";
            // The currency rates may be absent after Day.Start, so the dictionary is made when
            // needed.
            if (Variables.cNSECDRateSymbol == null)
                Variables.cNSECDRateSymbol = new System.Collections.Concurrent.ConcurrentDictionary<string, RMS.Rate.NSECDRate>();
            Variables.cNSECDRateSymbol[key] = rate;
            try
            {
                DateRange("ARBITDATAFX", "NSE", "USDINR", new object[] { 2, 83, 1000, Day.Expiry });

                // 2 × 84 × 1000 − 2 × 83 × 1000 = 168,000 − 166,000 = 2,000, with the whole lot of
                // 1000 applied to each side.
                Assert.Equal(2 * 84 * 1000 - 2 * 83 * 1000, Variables.cFONETPositiondtrngback.Values.Single(p => p.Client == "C001").MTM);
            }
            finally
            {
                Variables.cNSECDRateSymbol.TryRemove(key, out rate);
            }
        }

        [Fact]
        public void DateRangeCrossCurrencyPositionIsTurnedIntoRupeesOnce()
        {
            Day.Start();
            // EURUSD quoted at 1.09 in lots of 1000, with the dollar at 83 rupees: C001 bought 2 lots
            // at 1.08, as both the currency link and the combined link report.
            var rate = new RMS.Rate.NSECDRate(9002, 1.09) { InstrumentType = "FUTCUR", Symbol = "EURUSD", ExpiryDate = Day.Expiry, OptionType = "FX", MktLot = 1000, Comultipler = 1 };
            string key = "FUTCUREURUSD" + Day.Expiry.ToString("ddMMyyyy") + "FX0.0000";
            if (Variables.cNSECDRateSymbol == null)
                Variables.cNSECDRateSymbol = new System.Collections.Concurrent.ConcurrentDictionary<string, RMS.Rate.NSECDRate>();
            if (Variables.cRbirefrate == null)
                Variables.cRbirefrate = new System.Collections.Concurrent.ConcurrentDictionary<string, RMS.Rate.rbirate>();
            Variables.cNSECDRateSymbol[key] = rate;
            // The dollar is set at 83. updateRbirefrate runs after adding it and again after
            // removing it, so what it derives follows the table.
            Variables.cRbirefrate["USD"] = new RMS.Rate.rbirate(1, DateTime.Today, 83);
            Functions.updateRbirefrate();
            try
            {
                // Naming both settings makes the report read the same rows twice, from the
                // currency link and the combined link, so C001 holds 4 lots.
                DateRange("ARBITDATAFX ARBITDATASHILPI", "NSE", "EURUSD", new object[] { 2, 1.08, 1000, Day.Expiry });

                var eur = Variables.cFONETPositiondtrngback.Values.Single(p => p.Segment == "NSECD");
                Assert.Equal(4, eur.BuyQty);
                // 4 lots × 1000 × 1.08 = 4,320 dollars, and × 83 = 358,560 rupees, negative for a
                // buy. 2,160 × 83 is the value of 2 of those lots.
                Assert.Equal(-4320 * 83, eur.NetValue, 6);
                Assert.Equal(2160 * 83, eur.BfBuyValue, 6);
                // (4 × 1.09 × 1000 − 4,320) × 83 = 40 × 83 = 3,320. Converting twice would
                // multiply by 83 again.
                Assert.Equal(Math.Round((4 * 1.09 * 1000 - 4320) * 83, 2), eur.MTM);
            }
            finally
            {
                Variables.cNSECDRateSymbol.TryRemove(key, out rate);
                RMS.Rate.rbirate usd;
                Variables.cRbirefrate.TryRemove("USD", out usd);
                Functions.updateRbirefrate();
            }
        }

        [Fact]
        public void ContractsOfNextYearAreTheNextAndFarMonthsOfADecemberExpiry()
        {
            Day.Start();
            // The current expiry is in December; C001 holds GOLD of January and February.
            int year = DateTime.Today.Year;
            string current = Variables.CurrentExpiry;
            // The current expiry is moved to December of this year, written as ddMMyyyy, and
            // restored in finally.
            Variables.CurrentExpiry = new DateTime(year, 12, 26).ToString("ddMMyyyy");
            try
            {
                // C001 gets two positions, one in January and one in February of next year.
                DateRange("ARBITDATACOM", "MCX", "GOLD", new object[] { 1, 75000, 1, new DateTime(year + 1, 1, 29) }, new object[] { 1, 75000, 1, new DateTime(year + 1, 2, 26) });

                // Across the year end, January counts as the next month (NM) and February as the
                // far month (FM).
                Assert.Equal("1-NM", Variables.cFONETPositiondtrngback.Values.Single(p => p.ExpiryDate.Month == 1).MonthExpiry);
                Assert.Equal("2-FM", Variables.cFONETPositiondtrngback.Values.Single(p => p.ExpiryDate.Month == 2).MonthExpiry);
            }
            finally
            {
                Variables.CurrentExpiry = current;
            }
        }
    }
}
