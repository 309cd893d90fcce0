// Stand-in for the grid vendor's view option bases (DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base)
// that 006's view options derive from.
using DevExpress.ZenmeRix.Controls.Utils.Controls;
using DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout;

namespace DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base {
	public class ViewBaseOptions : BaseOptions { }

	public class ColumnViewOptionsBehavior : ViewBaseOptions {
		LayoutView view;
		public ColumnViewOptionsBehavior(LayoutView view) { this.view = view; }
	}
}
