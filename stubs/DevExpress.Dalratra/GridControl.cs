// Stand-in for the grid vendor's DevExpress.DalratraGrid.GridControl and its format-condition and
// group-summary types, as 007 (RMS) uses them: a WinForms DataGridView bound through a
// BindingSource, laid out by the control's main view.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.DalratraGrid.Columns;
using DevExpress.DalratraGrid.Views.Base;
using DevExpress.DalratraGrid.Views.Grid;
using DevExpress.Utils;

namespace DevExpress.DalratraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        internal readonly BindingSource Source = new BindingSource();
        internal readonly GridDataGridView Grid;
        BaseView mainView;
        bool initializing;

        public GridControl()
        {
            Grid = new GridDataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, DataSource = Source };
            Controls.Add(Grid);
        }

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public BaseView MainView
        {
            get => mainView;
            set { mainView = value; if (value != null) value.GridControl = this; }
        }

        public object DataSource
        {
            get => Source.DataSource;
            set { Source.DataSource = value; Bind(); }
        }

        public void RefreshDataSource() { Source.ResetBindings(false); Bind(); }

        void Bind()
        {
            // A view with no columns shows every field of the data, as the vendor's grid does.
            if (mainView is GridView v && !initializing)
            {
                if (v.Columns.Count == 0) v.PopulateColumns(); else v.Sync();
            }
        }

        public void BeginInit() { initializing = true; }
        public void EndInit() { initializing = false; (mainView as GridView)?.Sync(); }
    }

    // The grid's own DataGridView: re-lays out its columns when the view's settings changed since the
    // last layout, and tells the view of a header click before it sorts.
    class GridDataGridView : DataGridView
    {
        internal GridView View;
        protected override void OnPaint(PaintEventArgs e)
        {
            if (View != null && View.StateKey() != View.LaidOutKey) View.Sync();
            base.OnPaint(e);
        }
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) View?.RaiseStartSorting();
            base.OnColumnHeaderMouseClick(e);
        }
    }

    public enum FormatConditionEnum { None, Equal, NotEqual, Greater, Less, GreaterOrEqual, LessOrEqual, Expression }

    public class StyleFormatCondition
    {
        public GridColumn Column { get; set; }
        public FormatConditionEnum Condition { get; set; }
        public object Value1 { get; set; }
        // For Expression conditions: a formula over [FieldName]s, e.g. "[Qty] * [Rate] > 1000".
        public string Expression { get; set; } = "";
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        internal bool Check(GridView view, int row)
        {
            try
            {
                if (Condition == FormatConditionEnum.Expression)
                {
                    // Each [Field] becomes a literal, and the whole string goes to
                    // DataTable.Compute, so only ADO.NET expression syntax works here, not the
                    // library's criteria language. With Qty 10 and Rate 150, "[Qty] * [Rate] >
                    // 1000" becomes "10 * 150 > 1000", which is true. A field that is not found
                    // gives null, so it becomes ''.
                    string expr = Regex.Replace(Expression, @"\[([^\]]+)\]", m => Literal(view.GetFieldValue(row, m.Groups[1].Value)));
                    return true.Equals(new DataTable().Compute(expr, ""));
                }
                object v = view.GetFieldValue(row, Column?.FieldName);
                int cmp = double.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out double a)
                    && double.TryParse(Convert.ToString(Value1, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out double b)
                    ? a.CompareTo(b) : string.Compare(Convert.ToString(v), Convert.ToString(Value1), StringComparison.OrdinalIgnoreCase);
                switch (Condition)
                {
                    case FormatConditionEnum.Equal: return cmp == 0;
                    case FormatConditionEnum.NotEqual: return cmp != 0;
                    case FormatConditionEnum.Greater: return cmp > 0;
                    case FormatConditionEnum.Less: return cmp < 0;
                    case FormatConditionEnum.GreaterOrEqual: return cmp >= 0;
                    case FormatConditionEnum.LessOrEqual: return cmp <= 0;
                }
            }
            catch (Exception) { }  // a formula the user typed that does not evaluate marks nothing
            return false;
        }

        internal static bool IsNumber(object v)
        {
            var code = Convert.GetTypeCode(v);
            return code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }

        static string Literal(object v)
        {
            if (IsNumber(v))
                return ((IConvertible)v).ToString(CultureInfo.InvariantCulture);
            return "'" + Convert.ToString(v).Replace("'", "''") + "'";
        }
    }

    public class GridGroupSummaryItem
    {
        public GridGroupSummaryItem(SummaryItemType summaryType, string fieldName, GridColumn showInGroupColumnFooter, string displayFormat, object tag)
        {
            SummaryType = summaryType; FieldName = fieldName; ShowInGroupColumnFooter = showInGroupColumnFooter; DisplayFormat = displayFormat; Tag = tag;
        }
        public SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; }
        public GridColumn ShowInGroupColumnFooter { get; set; }
        public string DisplayFormat { get; set; }
        public object Tag { get; set; }
    }
}
