/*
 * Adds to SourceGridView a colour condition on SourceGridColumn that compares each cell with the
 * typed value, using the comparison picked in the list, or clears that column's comparison
 * conditions. SourceGridView and SourceGridColumn must be set before the form is shown, as OnShown
 * and both buttons use them. Each action refreshes the view and then closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.DalratraGrid;
using DevExpress.DalratraGrid.Columns;
using DevExpress.DalratraGrid.Views.Grid;

namespace RMS.UI.Misc
{
    /// <summary>
    /// Simple conditions editor of ViewFormatDesigner: colours the cells of SourceGridColumn whose
    /// value compares with the typed value as chosen, e.g. Greater than 1000.
    /// </summary>
    public class SimpleCondition : Form
    {
        public GridView SourceGridView { get; set; }
        public GridColumn SourceGridColumn { get; set; }

        private ComboBox cmbCondition;
        private TextBox txtValue;
        private Button btnColor;
        private Button btnAdd;
        private Button btnClear;

        public SimpleCondition()
        {
            InitializeComponent();
            // The list holds the enum values themselves, so btnAdd_Click can cast SelectedItem
            // straight back. Index 0 preselects Equal, so the cast never meets a null selection.
            cmbCondition.Items.AddRange(new object[] { FormatConditionEnum.Equal, FormatConditionEnum.NotEqual, FormatConditionEnum.Greater,
                FormatConditionEnum.Less, FormatConditionEnum.GreaterOrEqual, FormatConditionEnum.LessOrEqual });
            cmbCondition.SelectedIndex = 0;
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            using (ColorDialog cd = new ColorDialog { Color = btnColor.BackColor })
            {
                if (cd.ShowDialog() == DialogResult.OK)
                    btnColor.BackColor = cd.Color;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Value1 is the raw typed text, e.g. "1000" with Greater; it is not converted to the
            // column's type here.
            StyleFormatCondition condition = new StyleFormatCondition { Column = SourceGridColumn, Condition = (FormatConditionEnum)cmbCondition.SelectedItem, Value1 = txtValue.Text };
            condition.Appearance.BackColor = btnColor.BackColor;
            condition.Appearance.Options.UseBackColor = true;
            SourceGridView.FormatConditions.Add(condition);
            SourceGridView.RefreshData();
            Close();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Removes every condition on this column except Expression ones, so conditions made by
            // ExpressionContition survive a clear here.
            SourceGridView.FormatConditions.RemoveAll(c => c.Column == SourceGridColumn && c.Condition != FormatConditionEnum.Expression);
            SourceGridView.RefreshData();
            Close();
        }

        protected override void OnShown(EventArgs e)
        {
            Text = "Simple conditions: " + SourceGridColumn.Caption;
            base.OnShown(e);
        }

        private void InitializeComponent()
        {
            this.cmbCondition = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Size = new Size(120, 21) };
            this.txtValue = new TextBox { Location = new Point(138, 12), Size = new Size(120, 20) };
            this.btnColor = new Button { Location = new Point(264, 11), Size = new Size(75, 23), Text = "Colour", BackColor = Color.LightCoral };
            this.btnAdd = new Button { Location = new Point(183, 45), Size = new Size(75, 23), Text = "Add" };
            this.btnClear = new Button { Location = new Point(264, 45), Size = new Size(75, 23), Text = "Clear" };
            this.btnColor.Click += new EventHandler(this.btnColor_Click);
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            this.ClientSize = new Size(351, 80);
            this.Controls.AddRange(new Control[] { cmbCondition, txtValue, btnColor, btnAdd, btnClear });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
        }
    }
}
