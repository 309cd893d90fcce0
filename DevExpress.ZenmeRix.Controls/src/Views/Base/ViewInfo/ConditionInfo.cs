/*
 * Collects the appearances a grid row and its cells get from style format conditions.
 * CheckCondition records each matching condition, either as the row's appearance or under its
 * column in a table created on first use. GetCellAppearance returns the cell's own entry and falls
 * back to the row entry. Clear resets all of it, and IsCalculated is a flag that callers set
 * themselves.
 */
using DevExpress.ZenmeRix.Controls.DalratraGrid.Columns;
using System.Collections;
using DevExpress.ZenmeRix.Controls.Utils;

namespace DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base.ViewInfo {
    public class ConditionInfo {
        AppearanceObjectEx rowConditionAppearance;
		Hashtable cellAppearances;
		bool calculated = false;

        public ConditionInfo() {
            Clear();
        }

        public AppearanceObjectEx RowConditionAppearance {
            get { return rowConditionAppearance; }
            set { rowConditionAppearance = value; }
        }

        public bool IsCalculated {
            get { return calculated; }
            set { calculated = value; }
        }

        public Hashtable CellAppearances {
            get { return cellAppearances; }
            set { cellAppearances = value; }
        }

        public virtual void Clear() {
            calculated = false;
            cellAppearances = null;
            rowConditionAppearance = null;
        }

        /// <summary>
        /// Returns null both when no table exists yet and when the column has no entry.
        /// </summary>
        protected virtual AppearanceObjectEx GetCellAppearanceCore(GridColumn column) {
            if (CellAppearances == null) return null;
            return CellAppearances[column] as AppearanceObjectEx;
        }

        public AppearanceObjectEx GetCellAppearance(GridColumn column) {
            AppearanceObjectEx res = GetCellAppearanceCore(column);
            if (res != null) return res;
            return RowConditionAppearance;
        }

        public void CheckCondition(StyleFormatCondition cond, GridColumn column, object value) {
            // A later matching condition overwrites an earlier one for the same row or the same
            // column.
            if (!cond.CheckValue(column, value)) return;
            if (cond.ApplyToRow) {
                RowConditionAppearance = cond.Appearance;
                return;
            }
            if (CellAppearances == null) CellAppearances = new Hashtable();
            CellAppearances[column] = cond.Appearance;
        }
    }
}
