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
        public static T Open<T>(frmMain main, string item) where T : Form
        {
            main.Show();
            ((ToolStripMenuItem)main.MainMenuStrip.Items[0]).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
            return main.OwnedForms.OfType<T>().Single();
        }

        // A left click on a row of the grid.
        public static void ClickRow(GridControl grid, int row)
        {
            var view = Ui.Field<DataGridView>(grid, "Grid");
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
            Db.Exec("delete from backoffice.partymst where par_code in ('CM1', 'CM2')");
            Db.Exec("delete from RMSC_RMSPARTYMST where PAR_CODE in ('CM1', 'CM2')");
            Db.Exec("delete from backoffice.branchmst where code = 'CMB'");
            Db.Exec("insert into backoffice.branchmst(code, name, regioncode) values ('CMB', 'test branch', 'WEST')");
            foreach (string code in new[] { "CM1", "CM2" })
                Db.Exec("insert into backoffice.partymst(par_code, par_name, branchind, groupcode, acstatus) values (:p0, :p1, 'CMB', 'Sundry Debtors/Creditors', 'Enable')", code, "party " + code);
            Assert.Equal(new[] { "Partymst updated" }, Ui.Answering(() =>
            {
                using (var main = new frmMain())
                {
                    var form = Screens.Open<UpdateFromDataBase>(main, "Update From DataBases");
                    foreach (object link in (IList)Ui.Field<GridControl>(form, "gridControl1").DataSource)
                        TypeDescriptor.GetProperties(link)["Action"].SetValue(link, (string)TypeDescriptor.GetProperties(link)["DBname"].GetValue(link) == "BACKOFFICE");
                    Ui.Field<ComboBox>(form, "ActionType").SelectedItem = "Client Master";
                    Ui.Field<Button>(form, "button1").PerformClick();
                }
            }));
            var copied = Db.Query("select PAR_CODE, PAR_NAME, REGIONID, RECTYPE from RMSC_RMSPARTYMST where PAR_CODE in ('CM1', 'CM2') order by PAR_CODE").Rows.Cast<DataRow>();
            Assert.Equal(new[] { "CM1 party CM1 WEST 1", "CM2 party CM2 WEST 1" }, copied.Select(r => string.Join(" ", r.ItemArray)));
        }

        // A path typed into a key's "Value In DataBase" cell is stored as the cell is left.
        [Fact]
        public void Settings_screen_stores_a_typed_value()
        {
            Db.Exec("delete from Rmsc_Rmsconfig where Settkey = 'DownloadFilepath'");
            Assert.Equal(new[] { "Updateed" }, Ui.Answering(() =>
            {
                using (var main = new frmMain())
                {
                    var grid = Ui.Field<GridControl>(Screens.Open<frmSetting>(main, "Configuration Setting"), "gridControl1");
                    var view = Ui.Field<DataGridView>(grid, "Grid");
                    view.CurrentCell = view["vValue", ((Setting[])grid.DataSource).ToList().FindIndex(s => s.Key == "DownloadFilepath")];
                    view.BeginEdit(true);
                    view.EditingControl.Text = @"C:\RMS\rpffiles\";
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
                    Assert.True(Ui.Field<Button>(form, "button1").Enabled);
                }
            }));
            Assert.Equal(before, Variables.csymbolIndexData["NIFTY"].IndexValue);
        }
    }
}
