/*
 * Drives the RMS admin screens end to end. Each test seeds back-office and RMS tables through Db,
 * opens a screen from the main window's first menu with Screens.Open, sets the screen's controls
 * and clicks its action button inside Ui.Answering. It then checks the list that call returns,
 * along with the rows or in-memory Variables entries the action should have changed.
 * Screens.ClickRow raises a grid row's click through DataGridView's protected handler. Tests that
 * add links, tables, functions, files or Variables entries undo them in finally blocks, because
 * every test in the Server collection shares one database and one set of static state.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.DalratraGrid;
using RMS.Global;
using RMS.Rate;
using RMS.Reports;
using RMS.UI;
using RMS.UI.Master;
using Xunit;

namespace RMS.Tests
{
    // The admin screens as the user reaches them: from the main window's menu.
    static class Screens
    {
        /// <summary>
        /// Opens the screen of type T through the menu item whose text is item, and returns that
        /// screen for the test to drive.
        /// </summary>
        public static T Open<T>(frmMain main, string item) where T : Form
        {
            main.Show();
            ((ToolStripMenuItem)main.MainMenuStrip.Items[0]).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
            // The menu action must leave exactly one form of type T among main's owned forms, or
            // Single throws.
            return main.OwnedForms.OfType<T>().Single();
        }

        // A left click on a row of the grid.
        public static void ClickRow(GridControl grid, int row)
        {
            // The GridControl's inner DataGridView, reached by the field name Grid.
            var view = Ui.Field<DataGridView>(grid, "Grid");
            // OnCellMouseClick is protected, so it is called through reflection. The event args
            // name column 0, the given row, and a single left click at local point (1, 1).
            typeof(DataGridView).GetMethod("OnCellMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { new DataGridViewCellMouseEventArgs(0, row, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)) });
        }
    }

    /// <summary>
    /// Tests in the Server collection run one after another, never side by side, so the shared
    /// database rows they seed and delete cannot interleave.
    /// </summary>
    [Collection("Server")]
    public class AdminScreenTests
    {
        [Fact]
        public void Client_master_copies_the_back_office_parties()
        {
            // Earlier runs may have left these codes behind, so they are removed from the source,
            // the target and the branch table before seeding.
            Db.Exec("delete from backoffice.partymst where par_code in ('CM1', 'CM2')");
            Db.Exec("delete from RMSC_RMSPARTYMST where PAR_CODE in ('CM1', 'CM2')");
            Db.Exec("delete from backoffice.branchmst where code = 'CMB'");
            Db.Exec("insert into backoffice.branchmst(code, name, regioncode) values ('CMB', 'test branch', 'WEST')");
            // Two parties in branch CMB. The action is expected to take each party's region from
            // that branch's regioncode.
            foreach (string code in new[] { "CM1", "CM2" })
                Db.Exec("insert into backoffice.partymst(par_code, par_name, branchind, groupcode, acstatus) values (:p0, :p1, 'CMB', 'Sundry Debtors/Creditors', 'Enable')", code, "party " + code);
            // The list Ui.Answering returns must hold exactly this one entry; anything else the
            // action reports fails the test.
            Assert.Equal(new[] { "Partymst updated" }, Ui.Answering(() =>
            {
                using (var main = new frmMain())
                {
                    var form = Screens.Open<UpdateFromDataBase>(main, "Update From DataBases");
                    // Ticks only the grid rows whose DBname is BACKOFFICE, so that link is the
                    // only source read. TypeDescriptor reads and sets Action and DBname by name,
                    // whatever the row type.
                    foreach (object link in (IList)Ui.Field<GridControl>(form, "gridControl1").DataSource)
                        TypeDescriptor.GetProperties(link)["Action"].SetValue(link, (string)TypeDescriptor.GetProperties(link)["DBname"].GetValue(link) == "BACKOFFICE");
                    Ui.Field<ComboBox>(form, "ActionType").SelectedItem = "Client Master";
                    Ui.Field<Button>(form, "button1").PerformClick();
                }
            }));
            var copied = Db.Query("select PAR_CODE, PAR_NAME, REGIONID, RECTYPE from RMSC_RMSPARTYMST where PAR_CODE in ('CM1', 'CM2') order by PAR_CODE").Rows.Cast<DataRow>();
            // Each party copied with its name, region WEST from branch CMB, and RECTYPE 1. CM1,
            // for example, becomes "CM1 party CM1 WEST 1".
            Assert.Equal(new[] { "CM1 party CM1 WEST 1", "CM2 party CM2 WEST 1" }, copied.Select(r => string.Join(" ", r.ItemArray)));
        }

        // FoNetPositions from a link, the Delete box left empty: the positions loaded before stay.
        [Fact]
        public void Fo_net_positions_keep_the_positions_loaded_before()
        {
            // Gives the FO positions view a table of the same shape, created only if it is absent.
            Db.Exec("create table if not exists backoffice.fotrnmast_view(exch varchar2(5), clientcode varchar2(10), symbol varchar2(12), instrument_type varchar2(6), expirydate date,"
                + " strikeprice number(9,2), optiontype varchar2(2), securityname varchar2(25), trn_qty number(12), segment varchar2(5), trade_date date, tradestatus varchar2(2))");
            // Prices every FO contract at 100, so the action's valuation does not depend on real
            // price data.
            Db.Exec("create or replace function backoffice.getfodailyprice(d varchar2, s varchar2, o varchar2, p number) return number as begin return 100; end");
            Db.Exec("delete from backoffice.fotrnmast_view where clientcode = 'NP2'");
            Db.Exec("delete from backoffice.partymst where par_code = 'NP2'");
            Db.Exec("delete from RMSC_RMSTRNFO where CLIENTCODE in ('NP1', 'NP2')");
            Db.Exec("insert into backoffice.partymst(par_code, par_name) values ('NP2', 'party NP2')");
            // One NIFTY index future for NP2: expiry 20 days ahead, traded yesterday, quantity 75.
            Db.Exec("insert into backoffice.fotrnmast_view values ('NSE', 'NP2', 'NIFTY', 'INDFUT', :p0, 0, 'XX', 'NIFTY FUT', 75, 'FO', :p1, null)", DateTime.Today.AddDays(20), DateTime.Today.AddDays(-1));
            // NP1's position is already in the RMS table before the action runs. The test expects
            // it to survive alongside NP2's new one.
            Db.Exec("insert into RMSC_RMSTRNFO(EXCHANGE, INSTRUMENT_TYPE, CLIENTCODE, SYMBOL, TRN_QTY, TRN_SOURCE, TRADESTATUS) values ('NSEFO', 'FUTIDX', 'NP1', 'NIFTY', 50, 'POS', 'BF')");
            try
            {
                Assert.Equal(new[] { "Position updated" }, Ui.Answering(() =>
                {
                    using (var main = new frmMain())
                    {
                        var form = Screens.Open<UpdateFromDataBase>(main, "Update From DataBases");
                        foreach (object link in (IList)Ui.Field<GridControl>(form, "gridControl1").DataSource)
                            TypeDescriptor.GetProperties(link)["Action"].SetValue(link, (string)TypeDescriptor.GetProperties(link)["DBname"].GetValue(link) == "BACKOFFICE");
                        Ui.Field<ComboBox>(form, "ActionType").SelectedItem = "FoNetPositions";
                        Ui.Field<Button>(form, "button1").PerformClick();
                    }
                }));
                var positions = Db.Query("select CLIENTCODE, TRN_QTY from RMSC_RMSTRNFO where CLIENTCODE in ('NP1', 'NP2') and TRN_SOURCE = 'POS' order by CLIENTCODE").Rows.Cast<DataRow>();
                // NP1 keeps its 50 and NP2 gets 75. If the action had cleared the table first,
                // only "NP2 75" would come back.
                Assert.Equal(new[] { "NP1 50", "NP2 75" }, positions.Select(r => r[0] + " " + Convert.ToDecimal(r[1])));
            }
            finally
            {
                // The link goes back to what the other tests read.
                Db.Exec("delete from RMSC_RMSTRNFO where CLIENTCODE in ('NP1', 'NP2')");
                // The test's own rows, view table and price function are removed, so other tests
                // see the link as before.
                Db.Exec("delete from backoffice.partymst where par_code = 'NP2'");
                Db.Exec("drop table backoffice.fotrnmast_view");
                Db.Exec("drop function backoffice.getfodailyprice");
            }
        }

        // Dp and Ben Stocks from two ticked links, each holding one client's scrip: both holdings stay.
        [Fact]
        public void Dp_and_ben_stocks_keep_the_holdings_of_every_ticked_link()
        {
            // A second back-office link, so the action has two ticked sources to read.
            Db.Exec("create database backoffice2");
            // backoffice2 needs a sharemst of the same shape as backoffice's, so the scrip can be
            // inserted into both.
            Db.Exec("create table backoffice2.sharemst like backoffice.sharemst");
            // The action rebuilds the table: the start of day's holdings are kept aside and put back.
            Db.Exec("create table backoffice2.kept as select * from RMSC_RMSBENHOLDING");
            try
            {
                // Both links get the same tables, the same close-rate function returning 250, and
                // the scrip DBS1. Each link credits 40 shares to a different client: DB1 in
                // backoffice, DB2 in backoffice2.
                foreach (string link in new[] { "backoffice", "backoffice2" })
                {
                    Db.Exec("create table " + link + ".settfile(settno varchar2(10), periodfrom date)");
                    Db.Exec("create table " + link + ".dematlgr(clientcd varchar2(10), scripcd varchar2(12), credit number(15), debit number(15), trxtype varchar2(1))");
                    Db.Exec("create table " + link + ".holdingmst_ctcl(party_code varchar2(10), scrip_code varchar2(12), holding number(15), poa varchar2(1))");
                    Db.Exec("create table " + link + ".nodfile(scripcd varchar2(12), symbol varchar2(20), series varchar2(5), stncode varchar2(1))");
                    Db.Exec("create function " + link + ".fun_getclosrateNew(s varchar2, n varchar2, b varchar2, m varchar2, x varchar2, y varchar2) return number as begin return 250; end");
                    Db.Exec("insert into " + link + ".sharemst(sh_code, sh_symbol, sh_series) values ('DBS1', 'DBSYM', 'EQ')");
                    Db.Exec("insert into " + link + ".dematlgr values (:p0, 'DBS1', 40, 0, 'C')", link == "backoffice" ? "DB1" : "DB2");
                }
                // One success entry per ticked link. With two links there are two entries, so a
                // link that was skipped or failed changes the count.
                Assert.Equal(new[] { "Benholding holding  Updated SuccessFully", "Benholding holding  Updated SuccessFully" }, Ui.Answering(() =>
                {
                    using (var main = new frmMain())
                    {
                        var form = Screens.Open<UpdateFromDataBase>(main, "Update From DataBases");
                        foreach (object link in (IList)Ui.Field<GridControl>(form, "gridControl1").DataSource)
                            TypeDescriptor.GetProperties(link)["Action"].SetValue(link, ((string)TypeDescriptor.GetProperties(link)["DBname"].GetValue(link)).StartsWith("BACKOFFICE"));
                        Ui.Field<ComboBox>(form, "ActionType").SelectedItem = "Dp and Ben Stocks";
                        Ui.Field<Button>(form, "button1").PerformClick();
                    }
                }));
                var holdings = Db.Query("select CLIENTCD, SYMBOL, QTY, VALUE from RMSC_RMSBENHOLDING where CLIENTCD in ('DB1', 'DB2') order by CLIENTCD").Rows.Cast<DataRow>();
                // Both clients hold 40 DBSYM valued at 40 × 250 = 10000. If the second link's load
                // had wiped the first, DB1 would be missing.
                Assert.Equal(new[] { "DB1 DBSYM 40 10000", "DB2 DBSYM 40 10000" }, holdings.Select(r => r[0] + " " + r[1] + " " + Convert.ToDecimal(r[2]) + " " + Convert.ToDecimal(r[3])));
            }
            finally
            {
                // The holdings and the links go back to what the other tests read.
                Db.Exec("delete from RMSC_RMSBENHOLDING");
                // The kept holdings live inside backoffice2, so they must be copied back before
                // that database is dropped.
                Db.Exec("insert into RMSC_RMSBENHOLDING select * from backoffice2.kept");
                Db.Exec("drop database backoffice2");
                // sharemst existed in backoffice before the test, so only the seeded row is
                // removed. The four tables and the function the test created are dropped.
                Db.Exec("delete from backoffice.sharemst where sh_code = 'DBS1'");
                foreach (string table in new[] { "settfile", "dematlgr", "holdingmst_ctcl", "nodfile" })
                    Db.Exec("drop table if exists backoffice." + table);
                Db.Exec("drop function if exists backoffice.fun_getclosrateNew");
            }
        }

        // A path typed into a key's "Value In DataBase" cell is stored as the cell is left.
        [Fact]
        public void Settings_screen_stores_a_typed_value()
        {
            // With the key's row removed first, the value checked afterwards can only have come
            // from this edit.
            Db.Exec("delete from Rmsc_Rmsconfig where Settkey = 'DownloadFilepath'");
            Assert.Equal(new[] { "Updateed" }, Ui.Answering(() =>
            {
                using (var main = new frmMain())
                {
                    var grid = Ui.Field<GridControl>(Screens.Open<frmSetting>(main, "Configuration Setting"), "gridControl1");
                    var view = Ui.Field<DataGridView>(grid, "Grid");
                    // Puts the current cell in the vValue column of the row whose Setting key is
                    // DownloadFilepath. If no such key exists, FindIndex gives -1 and the indexer
                    // throws.
                    view.CurrentCell = view["vValue", ((Setting[])grid.DataSource).ToList().FindIndex(s => s.Key == "DownloadFilepath")];
                    // BeginEdit(true) opens the cell's editing control, the text goes in, and
                    // EndEdit commits it the way leaving the cell would.
                    view.BeginEdit(true);
                    view.EditingControl.Text = @"C:\RMS\rpffiles\";
                    view.EndEdit();
                }
            }));
            // The committed text must arrive in Setvalue unchanged, trailing backslash included.
            Assert.Equal(@"C:\RMS\rpffiles\", Db.Query("select Setvalue from Rmsc_Rmsconfig where Settkey = 'DownloadFilepath'").Rows[0][0]);
        }

        // Spot mode with NIFTY chosen and no value typed: Update does nothing and stays enabled.
        [Fact]
        public void Rate_screen_ignores_an_empty_spot_value()
        {
            // The NIFTY index value before the click, to prove the click leaves it alone.
            decimal before = Variables.csymbolIndexData["NIFTY"].IndexValue;
            // An empty list: the click must not report anything at all.
            Assert.Empty(Ui.Answering(() =>
            {
                using (var main = new frmMain())
                {
                    var form = Screens.Open<frmUpdaterate>(main, "Update Rate Mannual");
                    Ui.Field<RadioButton>(form, "rbnsefo").Checked = true;
                    Ui.Field<CheckBox>(form, "cmbspot").Checked = true;
                    Ui.Field<ComboBox>(form, "comboBox1").Text = "NIFTY";
                    Ui.Field<Button>(form, "button1").PerformClick();
                    // The button stays enabled, so the screen has not gone into a busy or finished
                    // state.
                    Assert.True(Ui.Field<Button>(form, "button1").Enabled);
                }
            }));
            Assert.Equal(before, Variables.csymbolIndexData["NIFTY"].IndexValue);
        }

        // A CM MTM file line of series EQ (symbol in column 0, series in 1, price in 3) sets the spot of the symbol's FO positions.
        [Fact]
        public void Rate_screen_sets_the_spot_of_fo_positions_from_a_cm_mtm_file()
        {
            // The equity rate is keyed by symbol and series, so SPOTSYM's EQ line finds the entry
            // SPOTSYMEQ.
            Variables.cNSEEQRateSymbol["SPOTSYMEQ"] = new NSEEQRate { ISINCode = "INTEST000003", Ltp = 10 };
            var position = new FONETPosition { Client = "SP1", Segment = "NSEFO", InstrumentType = "FUTSTK", Symbol = "SPOTSYM", ExpiryDate = DateTime.Today, OptionType = "FX", StrikePrice = 0 };
            // A position key is client, instrument type, symbol, expiry as ddMMyyyy, option type,
            // strike with two decimals, then segment.
            string key = "SP1FUTSTKSPOTSYM" + DateTime.Today.ToString("ddMMyyyy") + "FX0.00NSEFO";
            Variables.cFONETPosition[key] = position;
            string csv = Path.GetTempFileName();
            // One line: symbol SPOTSYM, series EQ, then 450 in column 2 and 456.5 in column 3.
            // Column 3 is the price the test expects to land on the position.
            File.WriteAllText(csv, "SPOTSYM,EQ,450,456.5\n");
            try
            {
                Assert.Equal(new[] { "Updated" }, Ui.Answering(() =>
                {
                    using (var main = new frmMain())
                    {
                        var form = Screens.Open<frmUpdaterate>(main, "Update Rate Mannual");
                        Ui.Field<RadioButton>(form, "rbnseeq").Checked = true;
                        Ui.Field<CheckBox>(form, "cbcmmtm").Checked = true;
                        Ui.Field<TextBox>(form, "txtpath").Text = csv;
                        Ui.Field<Button>(form, "button1").PerformClick();
                    }
                }));
                // 456.5 from column 3 becomes the FO position's spot. Column 2's 450 is not used.
                Assert.Equal(456.5, position.SpotLtp);
            }
            finally
            {
                // Removes the test's position from the shared dictionary, so no other test sees
                // it.
                Variables.cFONETPosition.TryRemove(key, out position);
                File.Delete(csv);
            }
        }

        // An F_ file whose first line is its header: the header is skipped and the contract's line below still sets its rate.
        [Fact]
        public void Rate_screen_skips_the_header_row_of_an_fo_file()
        {
            DateTime expiry = DateTime.Today.AddDays(20);
            // An FO rate key is instrument type, symbol, expiry as ddMMyyyy, option type and
            // strike with two decimals. The position key below wraps it in client and segment.
            string rateKey = "FUTIDXHDRIDX" + expiry.ToString("ddMMyyyy") + "FX0.00";
            Variables.cNSEFORateSymbol[rateKey] = new NSEFORate { Ltp = 10 };
            var position = new FONETPosition { Client = "HD1", Segment = "NSEFO", InstrumentType = "FUTIDX", Symbol = "HDRIDX", ExpiryDate = expiry, OptionType = "FX", StrikePrice = 0 };
            string key = "HD1" + rateKey + "NSEFO";
            Variables.cFONETPosition[key] = position;
            // A unique temp name that starts with F_, the prefix named in this test's description.
            string csv = Path.Combine(Path.GetTempPath(), "F_" + Guid.NewGuid().ToString("N") + ".csv");
            // The header names six columns and pads with 13 more, 19 in all. The data line has 6
            // fields, 12 zeros, then 321.5 as its 19th field, index 18. The file gives the option
            // type as XX, while the key uses FX.
            File.WriteAllText(csv, "SEG,INSTRUMENT,SYMBOL,EXPIRY_DT,STRIKE_PR,OPTION_TYP" + string.Concat(Enumerable.Repeat(",X", 13)) + "\n"
                + "FO,FUTIDX,HDRIDX," + expiry.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + ",0,XX" + string.Concat(Enumerable.Repeat(",0", 12)) + ",321.5\n");
            try
            {
                Assert.Equal(new[] { "Updated" }, Ui.Answering(() =>
                {
                    using (var main = new frmMain())
                    {
                        var form = Screens.Open<frmUpdaterate>(main, "Update Rate Mannual");
                        Ui.Field<RadioButton>(form, "rbnsefo").Checked = true;
                        Ui.Field<TextBox>(form, "txtpath").Text = csv;
                        Ui.Field<Button>(form, "button1").PerformClick();
                    }
                }));
                // Ltp goes from the seeded 10 to 321.5. That only happens if the header line is
                // skipped and the data line matches the key.
                Assert.Equal(321.5, Variables.cNSEFORateSymbol[rateKey].Ltp);
            }
            finally
            {
                // Both the position and the rate entry are removed from the shared dictionaries,
                // and the temp file is deleted.
                Variables.cFONETPosition.TryRemove(key, out position);
                NSEFORate rate;
                Variables.cNSEFORateSymbol.TryRemove(rateKey, out rate);
                File.Delete(csv);
            }
        }

        // A spot value for MCX's GOLD: GOLD's positions take it, GOLDM's and NSECOM's GOLD keep theirs.
        [Fact]
        public void Rate_screen_sets_a_spot_value_only_on_the_chosen_symbol_and_segment()
        {
            string expiry = DateTime.Today.ToString("ddMMyyyy");
            // Each position starts with its own spot (1, 2 and 3), so the test can see which ones
            // change.
            var gold = new FONETPosition { Client = "SV1", Segment = "MCX", InstrumentType = "FUTCOM", Symbol = "GOLD", ExpiryDate = DateTime.Today, OptionType = "FX", SpotLtp = 1 };
            var goldm = new FONETPosition { Client = "SV1", Segment = "MCX", InstrumentType = "FUTCOM", Symbol = "GOLDM", ExpiryDate = DateTime.Today, OptionType = "FX", SpotLtp = 2 };
            var other = new FONETPosition { Client = "SV1", Segment = "NSECOM", InstrumentType = "FUTCOM", Symbol = "GOLD", ExpiryDate = DateTime.Today, OptionType = "FX", SpotLtp = 3 };
            // GOLD and GOLDM on MCX share every part of the key except the symbol. NSECOM's key
            // formats the strike with four decimals.
            string[] keys = { "SV1FUTCOMGOLD" + expiry + "FX0.00MCX", "SV1FUTCOMGOLDM" + expiry + "FX0.00MCX", "SV1FUTCOMGOLD" + expiry + "FX0.0000NSECOM" };
            Variables.cFONETPosition[keys[0]] = gold;
            Variables.cFONETPosition[keys[1]] = goldm;
            Variables.cFONETPosition[keys[2]] = other;
            try
            {
                Assert.Equal(new[] { "Updated" }, Ui.Answering(() =>
                {
                    using (var main = new frmMain())
                    {
                        var form = Screens.Open<frmUpdaterate>(main, "Update Rate Mannual");
                        Ui.Field<RadioButton>(form, "rbmcx").Checked = true;
                        Ui.Field<CheckBox>(form, "cmbspot").Checked = true;
                        Ui.Field<ComboBox>(form, "comboBox1").Text = "GOLD";
                        Ui.Field<TextBox>(form, "textBox1").Text = "62000";
                        Ui.Field<Button>(form, "button1").PerformClick();
                    }
                }));
                // Only MCX GOLD moves from 1 to 62000. GOLDM keeps 2 and NSECOM's GOLD keeps 3, so
                // matching must be on the exact symbol and segment.
                Assert.Equal(new[] { 62000.0, 2, 3 }, new[] { gold.SpotLtp, goldm.SpotLtp, other.SpotLtp });
            }
            finally
            {
                FONETPosition removed;
                foreach (string key in keys)
                    Variables.cFONETPosition.TryRemove(key, out removed);
            }
        }
    }
}
