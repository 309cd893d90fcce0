using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.DalratraGrid;
using RMS.Global;
using RMS.UI;
using RMS.UI.Master;
using Xunit;

namespace RMS.Tests
{
    // The admin screens as the user reaches them: from the main window's menu.
    static class Screens
    {
        /// <summary>
        /// Clicks the item with this exact text on the first top menu. Single throws unless exactly
        /// one item matches and exactly one owned form of type T is open.
        /// </summary>
        public static T Open<T>(frmMain main, string item) where T : Form
        {
            main.Show();
            ((ToolStripMenuItem)main.MainMenuStrip.Items[0]).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
            return main.OwnedForms.OfType<T>().Single();
        }

        // A left click on a row of the grid.
        public static void ClickRow(GridControl grid, int row)
        {
            // The grid keeps its DataGridView in a private field named Grid.
            var view = Ui.Field<DataGridView>(grid, "Grid");
            // OnCellMouseClick is protected, so reflection raises the left click on column 0 of
            // the row as a real click would.
            typeof(DataGridView).GetMethod("OnCellMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { new DataGridViewCellMouseEventArgs(0, row, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)) });
        }
    }

    [Collection("Server")]
    public class AdminScreenTests
    {
        [Fact]
        public void Client_master_copies_the_back_office_parties()
        {
            // Rows from earlier runs are removed first, so the inserts below do not collide.
            Db.Exec("delete from backoffice.partymst where par_code in ('CM1', 'CM2')");
            Db.Exec("delete from RMSC_RMSPARTYMST where PAR_CODE in ('CM1', 'CM2')");
            Db.Exec("delete from backoffice.branchmst where code = 'CMB'");
            Db.Exec("insert into backoffice.branchmst(code, name, regioncode) values ('CMB', 'test branch', 'WEST')");
            foreach (string code in new[] { "CM1", "CM2" })
                Db.Exec("insert into backoffice.partymst(par_code, par_name, branchind, groupcode, acstatus) values (:p0, :p1, 'CMB', 'Sundry Debtors/Creditors', 'Enable')", code, "party " + code);
            // The copy must finish with exactly this one message box.
            Assert.Equal(new[] { "Partymst updated" }, Ui.Answering(() =>
            {
                using (var main = new frmMain())
                {
                    var form = Screens.Open<UpdateFromDataBase>(main, "Update From DataBases");
                    // Only the BACKOFFICE link is marked. Every other link is unmarked, so nothing
                    // else is copied.
                    foreach (object link in (IList)Ui.Field<GridControl>(form, "gridControl1").DataSource)
                        TypeDescriptor.GetProperties(link)["Action"].SetValue(link, (string)TypeDescriptor.GetProperties(link)["DBname"].GetValue(link) == "BACKOFFICE");
                    Ui.Field<ComboBox>(form, "ActionType").SelectedItem = "Client Master";
                    Ui.Field<Button>(form, "button1").PerformClick();
                }
            }));
            var copied = Db.Query("select PAR_CODE, PAR_NAME, REGIONID, RECTYPE from RMSC_RMSPARTYMST where PAR_CODE in ('CM1', 'CM2') order by PAR_CODE").Rows.Cast<DataRow>();
            // The region comes from branch CMB (WEST), and every copied party gets RECTYPE 1.
            Assert.Equal(new[] { "CM1 party CM1 WEST 1", "CM2 party CM2 WEST 1" }, copied.Select(r => string.Join(" ", r.ItemArray)));
        }

        // FoNetPositions from a link, the Delete box left empty: the positions loaded before stay.
        [Fact]
        public void Fo_net_positions_keep_the_positions_loaded_before()
        {
            // The view is created only if missing, and it is dropped again in the finally block.
            Db.Exec("create table if not exists backoffice.fotrnmast_view(exch varchar2(5), clientcode varchar2(10), symbol varchar2(12), instrument_type varchar2(6), expirydate date,"
                + " strikeprice number(9,2), optiontype varchar2(2), securityname varchar2(25), trn_qty number(12), segment varchar2(5), trade_date date, tradestatus varchar2(2))");
            // Every price lookup answers 100.
            Db.Exec("create or replace function backoffice.getfodailyprice(d varchar2, s varchar2, o varchar2, p number) return number as begin return 100; end");
            Db.Exec("delete from backoffice.fotrnmast_view where clientcode = 'NP2'");
            Db.Exec("delete from backoffice.partymst where par_code = 'NP2'");
            Db.Exec("delete from RMSC_RMSTRNFO where CLIENTCODE in ('NP1', 'NP2')");
            Db.Exec("insert into backoffice.partymst(par_code, par_name) values ('NP2', 'party NP2')");
            // The contract expires 20 days ahead and was traded yesterday.
            Db.Exec("insert into backoffice.fotrnmast_view values ('NSE', 'NP2', 'NIFTY', 'INDFUT', :p0, 0, 'XX', 'NIFTY FUT', 75, 'FO', :p1, null)", DateTime.Today.AddDays(20), DateTime.Today.AddDays(-1));
            // NP1's position is already in the table. With Delete left empty it must survive the
            // update.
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
                // NP1 keeps its 50 and NP2's 75 comes in from the link.
                Assert.Equal(new[] { "NP1 50", "NP2 75" }, positions.Select(r => r[0] + " " + Convert.ToDecimal(r[1])));
            }
            finally
            {
                // The link goes back to what the other tests read.
                Db.Exec("delete from RMSC_RMSTRNFO where CLIENTCODE in ('NP1', 'NP2')");
                Db.Exec("delete from backoffice.partymst where par_code = 'NP2'");
                // The view and the function are dropped, so the other tests read the link without
                // them.
                Db.Exec("drop table backoffice.fotrnmast_view");
                Db.Exec("drop function backoffice.getfodailyprice");
            }
        }

        // A path typed into a key's "Value In DataBase" cell is stored as the cell is left.
        [Fact]
        public void Settings_screen_stores_a_typed_value()
        {
            // The key's row is deleted first, so the stored value can only come from this edit.
            Db.Exec("delete from Rmsc_Rmsconfig where Settkey = 'DownloadFilepath'");
            Assert.Equal(new[] { "Updateed" }, Ui.Answering(() =>
            {
                using (var main = new frmMain())
                {
                    var grid = Ui.Field<GridControl>(Screens.Open<frmSetting>(main, "Configuration Setting"), "gridControl1");
                    var view = Ui.Field<DataGridView>(grid, "Grid");
                    // The row is found by its key in the Setting[] source, and the cell is the
                    // vValue column.
                    view.CurrentCell = view["vValue", ((Setting[])grid.DataSource).ToList().FindIndex(s => s.Key == "DownloadFilepath")];
                    view.BeginEdit(true);
                    view.EditingControl.Text = @"C:\RMS\rpffiles\";
                    // Ending the edit leaves the cell, which is when the value is stored.
                    // "Updateed" is the exact text of the box shown.
                    view.EndEdit();
                }
            }));
            Assert.Equal(@"C:\RMS\rpffiles\", Db.Query("select Setvalue from Rmsc_Rmsconfig where Settkey = 'DownloadFilepath'").Rows[0][0]);
        }

        // Spot mode with NIFTY chosen and no value typed: Update does nothing and stays enabled.
        [Fact]
        public void Rate_screen_ignores_an_empty_spot_value()
        {
            decimal before = Variables.csymbolIndexData["NIFTY"].IndexValue;
            Assert.Empty(Ui.Answering(() =>
            {
                using (var main = new frmMain())
                {
                    var form = Screens.Open<frmUpdaterate>(main, "Update Rate Mannual");
                    Ui.Field<RadioButton>(form, "rbnsefo").Checked = true;
                    Ui.Field<CheckBox>(form, "cmbspot").Checked = true;
                    Ui.Field<ComboBox>(form, "comboBox1").Text = "NIFTY";
                    Ui.Field<Button>(form, "button1").PerformClick();
                    // With no value typed, the button must not be left disabled.
                    Assert.True(Ui.Field<Button>(form, "button1").Enabled);
                }
            }));
            Assert.Equal(before, Variables.csymbolIndexData["NIFTY"].IndexValue);
        }
    }
}
