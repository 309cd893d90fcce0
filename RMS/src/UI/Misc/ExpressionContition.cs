/*
 * Lets the user pick a colour and type a formula, then adds to SourceGridView a style condition on
 * SourceGridColumn that paints the cell background wherever the formula holds, or removes that
 * column's formula conditions. The caller must set SourceGridView and SourceGridColumn before
 * showing the form, because OnShown and both action buttons read them. Add and Clear each refresh
 * the view so the change is painted at once, then close the dialog.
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
    /// Expression conditions editor of ViewFormatDesigner: colours the cells of SourceGridColumn
    /// on rows where a formula over the row's fields holds, e.g. "[NetQty] * [Ltp] > 100000".
    /// </summary>
    public class ExpressionContition : Form
    {
        public GridView SourceGridView { get; set; }
        public GridColumn SourceGridColumn { get; set; }

        private TextBox txtExpression;
        private Button btnColor;
        private Button btnAdd;
        private Button btnClear;

        public ExpressionContition()
        {
            InitializeComponent();
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            // The colour button's own BackColor holds the chosen colour. The dialog opens on it
            // and a cancelled dialog leaves it unchanged, so Add uses LightCoral until the user
            // picks another.
            using (ColorDialog cd = new ColorDialog { Color = btnColor.BackColor })
            {
                if (cd.ShowDialog() == DialogResult.OK)
                    btnColor.BackColor = cd.Color;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            StyleFormatCondition condition = new StyleFormatCondition { Column = SourceGridColumn, Condition = FormatConditionEnum.Expression, Expression = txtExpression.Text };
            condition.Appearance.BackColor = btnColor.BackColor;
            condition.Appearance.Options.UseBackColor = true;
            SourceGridView.FormatConditions.Add(condition);
            SourceGridView.RefreshData();
            Close();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Only Expression conditions of this column are removed; comparison conditions that
            // SimpleCondition added to the same column stay.
            SourceGridView.FormatConditions.RemoveAll(c => c.Column == SourceGridColumn && c.Condition == FormatConditionEnum.Expression);
            SourceGridView.RefreshData();
            Close();
        }

        protected override void OnShown(EventArgs e)
        {
            Text = "Expression conditions: " + SourceGridColumn.Caption;
            base.OnShown(e);
        }

        private void InitializeComponent()
        {
            this.txtExpression = new TextBox { Location = new Point(12, 12), Size = new Size(246, 20) };
            this.btnColor = new Button { Location = new Point(264, 11), Size = new Size(75, 23), Text = "Colour", BackColor = Color.LightCoral };
            this.btnAdd = new Button { Location = new Point(183, 45), Size = new Size(75, 23), Text = "Add" };
            this.btnClear = new Button { Location = new Point(264, 45), Size = new Size(75, 23), Text = "Clear" };
            this.btnColor.Click += new EventHandler(this.btnColor_Click);
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            this.ClientSize = new Size(351, 80);
            this.Controls.AddRange(new Control[] { txtExpression, btnColor, btnAdd, btnClear });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
        }
    }
}
