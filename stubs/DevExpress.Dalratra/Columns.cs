// Stand-in for the grid vendor's DevExpress.DalratraGrid.Columns: a grid column's settings and the
// view's column collection, as 007 (RMS) sets and reads them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data;
using DevExpress.Utils;

namespace DevExpress.DalratraGrid.Columns
{
    public enum FilterPopupMode { Default, CheckedList }
    /// <summary>
    /// Only None and Left exist here, while the library's FixedStyle also has Right, so a column
    /// fixed to the right cannot be expressed with this stub.
    /// </summary>
    public enum FixedStyle { None, Left }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class OptionsColumnFilter
    {
        public FilterPopupMode FilterPopupMode { get; set; }
    }

    public class GridColumnSummaryItem
    {
        public string FieldName { get; set; }
        public SummaryItemType SummaryType { get; set; }
        public string DisplayFormat { get; set; } = "";
        public object Tag { get; set; }
    }

    public class GridColumn
    {
        public string Caption { get; set; }
        public string FieldName { get; set; } = "";
        public string Name { get; set; } = "";
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public GridColumnSummaryItem SummaryItem { get; } = new GridColumnSummaryItem();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public string UnboundExpression { get; set; } = "";
        public UnboundColumnType UnboundType { get; set; }
        public bool ShowUnboundExpressionMenu { get; set; }
        public FixedStyle Fixed { get; set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        readonly List<GridColumn> list = new List<GridColumn>();
        public int Count => list.Count;
        public GridColumn this[int index] => list[index];
        public GridColumn this[string name] => list.FirstOrDefault(c => c.Name == name);
        public void Add(GridColumn column) { list.Add(column); }
        public void AddRange(GridColumn[] columns) { list.AddRange(columns); }
        public void Remove(GridColumn column) { list.Remove(column); }
        public void Clear() { list.Clear(); }
        // A new visible column bound to the field of that name, shown last.
        public GridColumn AddVisible(string fieldName)
        {
            var c = new GridColumn { FieldName = fieldName, Name = fieldName, Caption = fieldName, Visible = true, VisibleIndex = list.Count };
            list.Add(c);
            return c;
        }
        public IEnumerator<GridColumn> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
}
