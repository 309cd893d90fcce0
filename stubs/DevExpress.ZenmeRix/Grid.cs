// Stand-in for the grid vendor's view, column, format-condition and appearance types and the enums
// 006 uses (DevExpress.ZenmeRix.Controls.*), with only the members 006 uses.
using System;

namespace DevExpress.ZenmeRix.Controls.Utils {
	public class AppearanceObjectEx { }
}

namespace DevExpress.ZenmeRix.Controls.DalratraGrid {
	using DevExpress.ZenmeRix.Controls.Utils;
	using DevExpress.ZenmeRix.Controls.DalratraGrid.Columns;

	public enum AutoFilterCondition { Default }
	public enum ScrollVisibility { Always }
	public enum ScrollBarOrientation { Default }
	public enum CardsAlignment { Center }
	public enum FieldTextAlignMode { AlignGlobal, AutoSize, CustomSize }
	public enum TextAlignMode { AlignWithLayout, AlignWithControl, AutoSize, CustomSize }

	/// <summary>An "equal to" condition: it matches when the value equals Value1 in Column (any column when Column is null).</summary>
	public class StyleFormatCondition {
		public GridColumn Column { get; set; }
		public object Value1 { get; set; }
		public bool ApplyToRow { get; set; }
		public AppearanceObjectEx Appearance { get; set; }
		public bool CheckValue(GridColumn column, object value) {
			return (Column == null || Column == column) && Equals(Value1, value);
		}
	}
}

namespace DevExpress.ZenmeRix.Controls.DalratraGrid.Columns {
	public class GridColumn { }
}

namespace DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout {
	public class LayoutView { }
}
