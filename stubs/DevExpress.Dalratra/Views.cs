// Stand-in for the grid vendor's views (DevExpress.DalratraGrid.Views.Base/Grid/BandedGrid) as 007
// (RMS) uses them: the view lays out the grid control's DataGridView from its columns and options,
// raises the row, cell, sort and header-menu events, edits rows of the bound list, keeps layouts in
// XML files and exports the shown rows to files.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.DalratraGrid.Columns;
using DevExpress.Utils;
using DevExpress.Utils.Menu;

namespace DevExpress.DalratraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        GridControl grid;
        public string Name { get; set; }
        public GridControl GridControl
        {
            get => grid;
            set { if (grid == value) return; grid = value; OnGridControlChanged(); }
        }
        protected virtual void OnGridControlChanged() { }
        public void BeginInit() { }
        public void EndInit() { }
    }

    // The view's cell-change event: the row of the cell whose edit was committed.
    public class CellValueChangedEventArgs : EventArgs
    {
        public int RowHandle { get; set; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}

namespace DevExpress.DalratraGrid.Views.Grid
{
    using DevExpress.DalratraGrid.Views.Base;

    public enum GridMenuType { Column, Row }

    public class RowClickEventArgs : MouseEventArgs
    {
        public RowClickEventArgs(MouseEventArgs e, int rowHandle) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }
    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    public class GridHitInfo { public GridColumn Column { get; set; } }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridMenuType menuType, GridColumn column) { MenuType = menuType; HitInfo = new GridHitInfo { Column = column }; }
        public GridMenuType MenuType { get; }
        public GridHitInfo HitInfo { get; }
        public DXPopupMenu Menu { get; } = new DXPopupMenu();
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class OptionsLayoutColumns
    {
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
        public bool RemoveOldColumns { get; set; } = true;
        public bool AddNewColumns { get; set; } = true;
    }
    public class OptionsLayoutGrid
    {
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
        public bool StoreVisualOptions { get; set; } = true;
        public OptionsLayoutColumns Columns { get; } = new OptionsLayoutColumns();
    }
    /// <summary>
    /// This stub reads only EnableAppearanceOddRow from these options. It draws no footer, group
    /// panel or auto-filter row and never computes GroupSummary, all of which the library shows.
    /// </summary>
    public class GridOptionsView
    {
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowGroupPanel { get; set; } = true;
        public bool EnableAppearanceOddRow { get; set; }
    }
    public class GridOptionsBehavior { public DefaultBoolean AllowAddRows { get; set; } }
    public class GridOptionsCustomization { public bool AllowSort { get; set; } = true; }
    public class GridViewAppearances
    {
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
    }

    public partial class GridView : BaseView
    {
        internal string LaidOutKey;
        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public List<StyleFormatCondition> FormatConditions { get; } = new List<StyleFormatCondition>();
        public List<GridGroupSummaryItem> GroupSummary { get; } = new List<GridGroupSummaryItem>();

        public event EventHandler StartSorting;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event RowClickEventHandler RowClick;
        public event CellValueChangedEventHandler CellValueChanged;

        DataGridView Grid => GridControl?.Grid;
        BindingSource Source => GridControl?.Source;

        protected override void OnGridControlChanged()
        {
            var g = GridControl.Grid;
            g.View = this;
            g.CellMouseClick += (s, e) =>
            {
                if (e.Button == MouseButtons.Right) ShowMenu(e.RowIndex < 0 ? GridMenuType.Column : GridMenuType.Row, ColumnAt(e.ColumnIndex));
                else if (e.RowIndex >= 0) RowClick?.Invoke(this, new RowClickEventArgs(e, e.RowIndex));
            };
            g.CellValueChanged += (s, e) => { if (e.RowIndex >= 0) CellValueChanged?.Invoke(this, new CellValueChangedEventArgs { RowHandle = e.RowIndex }); };
            g.CellFormatting += (s, e) =>
            {
                if (e.RowIndex < 0) return;
                // Only the condition's BackColor reaches the cell, while the library applies the
                // rest of the condition's appearance as well, such as font and fore colour.
                foreach (var fc in FormatConditions.Where(fc => fc.Column == null || fc.Column == ColumnAt(e.ColumnIndex)))
                    if (fc.Check(this, e.RowIndex)) e.CellStyle.BackColor = fc.Appearance.BackColor;
            };
            g.ColumnWidthChanged += (s, e) =>
            {
                if (e.Column.Tag is GridColumn c) { c.Width = e.Column.Width; LaidOutKey = StateKey(); }
            };
        }

        internal void RaiseStartSorting() { StartSorting?.Invoke(this, EventArgs.Empty); }

        GridColumn ColumnAt(int index) => index >= 0 && index < Grid.Columns.Count ? Grid.Columns[index].Tag as GridColumn : null;

        // Shows the items the PopupMenuShowing handlers added; a click runs the item's own handler.
        void ShowMenu(GridMenuType type, GridColumn column)
        {
            // The menu holds only the items that handlers added, and nothing appears when they add
            // none. The library's column header menu already holds its own items, such as sorting,
            // when this event is raised.
            var args = new PopupMenuShowingEventArgs(type, column);
            PopupMenuShowing?.Invoke(this, args);
            if (args.Menu.Items.Count == 0) return;
            var strip = new ContextMenuStrip();
            foreach (var item in args.Menu.Items)
            {
                var i = item;
                strip.Items.Add(i.Caption, null, (s, e) => i.PerformClick());
            }
            strip.Show(Cursor.Position);
        }

        internal string StateKey()
        {
            return string.Join("|", Columns.Select(c => string.Join(",", c.Name, c.FieldName, c.Caption, c.Visible, c.VisibleIndex, c.Width, c.Fixed,
                c.OptionsColumn.ReadOnly, c.OptionsColumn.AllowEdit, c.DisplayFormat.FormatString, c.AppearanceCell.Font)))
                + string.Join(",", OptionsView.EnableAppearanceOddRow, Appearance.OddRow.BackColor, Appearance.HeaderPanel.BackColor,
                Appearance.HeaderPanel.Font, Appearance.HeaderPanel.TextOptions.HAlignment, OptionsBehavior.AllowAddRows, OptionsCustomization.AllowSort);
        }

        // Lays the DataGridView out from the visible columns in VisibleIndex order and the view's options.
        internal void Sync()
        {
            // Column and option changes show only when this runs: on binding with columns present,
            // at EndInit, after PopulateColumns or a layout restore, or at the next paint that
            // finds StateKey changed. In the library, a change shows as soon as each property is
            // set.
            var g = Grid;
            if (g == null) return;
            LaidOutKey = StateKey();
            g.Columns.Clear();
            foreach (var c in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex))
            {
                // A true/false field is ticked in a check box, any other shown as text.
                var type = Source.GetItemProperties(null).Find(c.FieldName, true)?.PropertyType;
                DataGridViewColumn dc = type == typeof(bool) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                dc.Name = c.Name; dc.DataPropertyName = c.FieldName; dc.HeaderText = HeaderOf(c); dc.Width = c.Width; dc.Tag = c;
                dc.ReadOnly = c.OptionsColumn.ReadOnly || !c.OptionsColumn.AllowEdit; dc.Frozen = c.Fixed == FixedStyle.Left;
                dc.SortMode = OptionsCustomization.AllowSort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
                dc.DefaultCellStyle.Format = c.DisplayFormat.FormatString;
                if (c.AppearanceCell.Font != null) dc.DefaultCellStyle.Font = c.AppearanceCell.Font;
                g.Columns.Add(dc);
            }
            g.AllowUserToAddRows = OptionsBehavior.AllowAddRows == DefaultBoolean.True;
            var h = Appearance.HeaderPanel;
            var hs = g.ColumnHeadersDefaultCellStyle;
            g.EnableHeadersVisualStyles = !h.Options.UseBackColor;
            if (h.Options.UseBackColor) hs.BackColor = h.BackColor;
            if (h.Options.UseFont && h.Font != null) hs.Font = h.Font;
            if (h.Options.UseTextOptions)
            {
                hs.Alignment = h.TextOptions.HAlignment == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
                hs.WrapMode = h.TextOptions.WordWrap == WordWrap.Wrap ? DataGridViewTriState.True : DataGridViewTriState.NotSet;
            }
            g.AlternatingRowsDefaultCellStyle.BackColor = OptionsView.EnableAppearanceOddRow && Appearance.OddRow.Options.UseBackColor ? Appearance.OddRow.BackColor : Color.Empty;
        }

        protected virtual string HeaderOf(GridColumn c) => c.Caption ?? c.FieldName;

        // One column per field of the bound rows, all visible, in field order.
        public void PopulateColumns()
        {
            Columns.Clear();
            if (Source != null)
                foreach (PropertyDescriptor pd in Source.GetItemProperties(null))
                    Columns.Add(new GridColumn { FieldName = pd.Name, Name = "col" + pd.Name, Caption = pd.DisplayName, Visible = true, VisibleIndex = Columns.Count });
            Sync();
        }

        public void RefreshData() { Source?.ResetBindings(false); }

        public void AddNewRow()
        {
            Source.AddNew();
            FocusedRowHandle = Source.Count - 1;
        }

        public void DeleteRow(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < Source.Count) Source.RemoveAt(rowHandle);
        }

        // Row handles are positions in the bound list, the same as the DataGridView's row indexes.
        public int FocusedRowHandle
        {
            get => Grid?.CurrentCell?.RowIndex ?? int.MinValue;
            set
            {
                if (value >= 0 && value < Grid.Rows.Count && Grid.Columns.Count > 0) Grid.CurrentCell = Grid[Grid.FirstDisplayedCell?.ColumnIndex ?? 0, value];
                else Grid.CurrentCell = null;
            }
        }

        public object GetRowCellValue(int rowHandle, GridColumn column) => GetFieldValue(rowHandle, column?.FieldName);

        internal object GetFieldValue(int rowHandle, string field)
        {
            if (Source == null || field == null || rowHandle < 0 || rowHandle >= Source.Count) return null;
            return Source.GetItemProperties(null).Find(field, true)?.GetValue(Source[rowHandle]);
        }

        /// <summary>
        /// Writes this stub's own XML, a Layout element of Column elements, whatever OptionsLayout
        /// asks. Appearance and view options are never saved, and files written by the library's
        /// SaveLayoutToXml do not restore here.
        /// </summary>
        public void SaveLayoutToXml(string path)
        {
            new XElement("Layout", Columns.Select(c => new XElement("Column",
                new XAttribute("Name", c.Name), new XAttribute("FieldName", c.FieldName), new XAttribute("Caption", c.Caption ?? ""),
                new XAttribute("Visible", c.Visible), new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width),
                new XAttribute("Fixed", c.Fixed), new XAttribute("Format", c.DisplayFormat.FormatString ?? "")))).Save(path);
        }

        public void RestoreLayoutFromXml(string path)
        {
            var saved = XElement.Load(path).Elements("Column").ToList();
            if (OptionsLayout.Columns.RemoveOldColumns)
                foreach (var c in Columns.Where(c => saved.All(x => (string)x.Attribute("Name") != c.Name)).ToList()) Columns.Remove(c);
            foreach (var x in saved)
            {
                var c = Columns[(string)x.Attribute("Name")];
                if (c == null)
                {
                    if (!OptionsLayout.Columns.AddNewColumns) continue;
                    c = Columns.AddVisible((string)x.Attribute("FieldName"));
                    c.Name = (string)x.Attribute("Name");
                }
                c.Caption = (string)x.Attribute("Caption");
                c.Visible = (bool)x.Attribute("Visible");
                c.VisibleIndex = (int)x.Attribute("VisibleIndex");
                c.Width = (int)x.Attribute("Width");
                c.Fixed = (FixedStyle)Enum.Parse(typeof(FixedStyle), (string)x.Attribute("Fixed"));
                c.DisplayFormat.FormatString = (string)x.Attribute("Format");
            }
            Sync();
        }
    }
}

namespace DevExpress.DalratraGrid.Views.BandedGrid
{
    using DevExpress.DalratraGrid.Views.Grid;

    public class BandedGridColumn : GridColumn { }

    public class GridBand
    {
        public string Caption { get; set; }
        public string Name { get; set; }
        public int RowCount { get; set; } = 1;
        public int Width { get; set; }
        public List<BandedGridColumn> Columns { get; } = new List<BandedGridColumn>();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
    }

    public class BandedGridView : GridView
    {
        /// <summary>
        /// The library draws band headers above their columns. This stub draws none and only puts
        /// the caption into column headers through HeaderOf, and nothing here reads a band's
        /// RowCount, Width or AppearanceHeader.
        /// </summary>
        public List<GridBand> Bands { get; } = new List<GridBand>();
        public Rectangle CustomizationFormBounds { get; set; }

        // A column in a band of several shows the band's caption over its own, e.g. "Deposits NSEEQ".
        protected override string HeaderOf(GridColumn c)
        {
            var band = Bands.FirstOrDefault(b => b.Columns.Contains(c));
            return band != null && band.Columns.Count > 1 ? band.Caption + " " + base.HeaderOf(c) : base.HeaderOf(c);
        }
    }
}
