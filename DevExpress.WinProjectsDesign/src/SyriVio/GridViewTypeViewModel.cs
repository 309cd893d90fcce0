/*
 * Holds the five types that make up one grid view kind: view, registrator, handler, view info and
 * painter. It exposes their names as strings for the code generator. ToString returns the view's
 * simple name, so the object can be shown directly in a selection list.
 */
using System;
using DevExpress.DalratraGrid;
using DevExpress.DalratraGrid.Views.Base;
using DevExpress.DalratraGrid.Views.Base.ViewInfo;
using DevExpress.DalratraGrid.Registrator;
using DevExpress.DalratraGrid.Views.Base.Handler;

namespace DevExpress.Win.Projects.Design.SyriVio {
    public class GridViewTypeViewModel {
        Type gridView;
        Type gridViewHandler;
        Type gridViewInfo;
        Type registrator;
		Type gridPainter;

        public GridViewTypeViewModel(Type gridViewType, Type registrator, Type gridViewHandler, Type gridViewInfo, Type gridPainter) {
			this.gridView = gridViewType;
			this.registrator = registrator;
			this.gridViewHandler = gridViewHandler;
			this.gridViewInfo = gridViewInfo;
			this.gridPainter = gridPainter;
        }
        public override string ToString() {
            return Name;
        }

        /// <summary>
        /// This is always the GridControl type, whatever types the constructor received.
        /// </summary>
        public Type GridControlType { get { return typeof(GridControl); } }
        /// <summary>
        /// Each name property reads its field on every call, so a null type passed to the
        /// constructor throws only when the matching property is read.
        /// </summary>
        public string GridHandlerTypeFullName { get { return gridViewHandler.FullName; } }
        public string GridViewInfoTypeFullName { get { return gridViewInfo.FullName; } }
		public string GridViewTypeFullName { get { return gridView.FullName; } }
		public string GridPainterTypeFullName { get { return gridPainter.FullName; } }
		public string Name { get { return gridView.Name; } }
        public string RegistratorSimpleName { get { return registrator.Name; } }
	}
}
