// Stands in for the view kinds of the DevExpress WinForms grid (DevExpress.XtraGrid views, their
// registrators, handlers, view infos and painters) as part 003's custom-grid generator names them:
// it only writes their names into generated code, so these are the names alone.
using DevExpress.DalratraGrid.Views.Base;
using DevExpress.DalratraGrid.Views.Base.Handler;
using DevExpress.DalratraGrid.Views.Base.ViewInfo;
using DevExpress.DalratraGrid.Views.Grid;

namespace DevExpress.DalratraGrid.Views.Base {
    public class BaseViewPainter { }
}
namespace DevExpress.DalratraGrid.Views.Base.ViewInfo {
    public class BaseViewInfo { }
}
namespace DevExpress.DalratraGrid.Views.Base.Handler {
    public class BaseViewHandler { }
}
namespace DevExpress.DalratraGrid.Registrator {
    public class InfoCollection : System.Collections.CollectionBase { }
    /// <summary>
    /// Empty here, while the library's registrators create each view kind's view info, handler and
    /// painter.
    /// </summary>
    public class BaseInfoRegistrator { }
    public class GridInfoRegistrator : BaseInfoRegistrator { }
    public class CardInfoRegistrator : BaseInfoRegistrator { }
    public class BandedGridInfoRegistrator : GridInfoRegistrator { }
    public class AdvBandedGridInfoRegistrator : BandedGridInfoRegistrator { }
    public class LayoutViewInfoRegistrator : BaseInfoRegistrator { }
    public class WinExplorerViewInfoRegistrator : BaseInfoRegistrator { }
    public class TileViewInfoRegistrator : BaseInfoRegistrator { }
}
namespace DevExpress.DalratraGrid.Views.Grid.Handler { public class GridHandler : BaseViewHandler { } }
namespace DevExpress.DalratraGrid.Views.Grid.ViewInfo { public class GridViewInfo : BaseViewInfo { } }
namespace DevExpress.DalratraGrid.Views.Grid.Drawing { public class GridPainter : BaseViewPainter { } }
namespace DevExpress.DalratraGrid.Views.Card {
    /// <summary>
    /// Derives straight from BaseView here, while in the library this view and the layout,
    /// WinExplorer and tile views derive from ColumnView.
    /// </summary>
    public class CardView : BaseView { }
    namespace Handler { public class CardHandler : BaseViewHandler { } }
    namespace ViewInfo { public class CardViewInfo : BaseViewInfo { } }
    namespace Drawing { public class CardPainter : BaseViewPainter { } }
}
namespace DevExpress.DalratraGrid.Views.BandedGrid {
    public class AdvBandedGridView : BandedGridView { }
    namespace Handler {
        public class BandedGridHandler : Grid.Handler.GridHandler { }
        public class AdvBandedGridHandler : BandedGridHandler { }
    }
    namespace ViewInfo {
        public class BandedGridViewInfo : Grid.ViewInfo.GridViewInfo { }
        public class AdvBandedGridViewInfo : BandedGridViewInfo { }
    }
    namespace Drawing {
        public class BandedGridPainter : Grid.Drawing.GridPainter { }
        public class AdvBandedGridPainter : BandedGridPainter { }
    }
}
namespace DevExpress.DalratraGrid.Views.Layout {
    public class LayoutView : BaseView { }
    namespace Handler { public class LayoutViewHandler : BaseViewHandler { } }
    namespace ViewInfo { public class LayoutViewInfo : BaseViewInfo { } }
    namespace Drawing { public class LayoutViewPainter : BaseViewPainter { } }
}
namespace DevExpress.DalratraGrid.Views.WinExplorer {
    public class WinExplorerView : BaseView { }
    namespace Handler { public class WinExplorerViewHandler : BaseViewHandler { } }
    namespace ViewInfo { public class WinExplorerViewInfo : BaseViewInfo { } }
    namespace Drawing { public class WinExplorerViewPainter : BaseViewPainter { } }
}
namespace DevExpress.DalratraGrid.Views.Tile {
    public class TileView : BaseView { }
    namespace Handler { public class TileViewHandler : BaseViewHandler { } }
    namespace ViewInfo { public class TileViewInfo : BaseViewInfo { } }
    namespace Drawing { public class TileViewPainter : BaseViewPainter { } }
}
