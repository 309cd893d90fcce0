/*
 * Carries the choices for generating a custom grid: the selected view type, the class names and
 * the three optional-class flags. All nested class names are derived from GridViewClassName. The
 * internal getters return the fixed method names, parameter names and base type names that the
 * generation strategy writes into code. SetSelectedGridView must be called before the generator
 * runs, because SelectedGridViewType is read unguarded there.
 */
using DevExpress.DalratraGrid;
using DevExpress.DalratraGrid.Views.Base;
using DevExpress.DalratraGrid.Registrator;
using DevExpress.DalratraGrid.Views.Base.ViewInfo;
using DevExpress.DalratraGrid.Views.Base.Handler;

namespace DevExpress.Win.Projects.Design.SyriVio {
    public class WinFormsCustomGridOptions : CustomObjectOptions {
        bool allowCreateViewInfo;
        bool allowCreateCustomHandler;
        bool allowCreatePainter;
        string gridViewClassName;
        string gridControlClassName;
        GridViewTypeViewModel selectedGridViewType;

        public WinFormsCustomGridOptions()
            : base() {
            // By default the view info, handler and painter classes are all generated, and both
            // names start empty.
            allowCreatePainter = allowCreateViewInfo = allowCreateCustomHandler = true;
            gridControlClassName = gridViewClassName = string.Empty;
        }

        public GridViewTypeViewModel SelectedGridViewType { get { return selectedGridViewType; } }
        public bool AllowCreateCustomHandler { get { return allowCreateCustomHandler; } set { allowCreateCustomHandler = value; } }
        public bool AllowCreateViewInfo { get { return allowCreateViewInfo; } set { allowCreateViewInfo = value; } }
        public bool AllowCreatePainter { get { return allowCreatePainter; } set { allowCreatePainter = value; } }
        public string GridViewClassName
        {
            get
            {
                // An empty name falls back to a default built from the view type. For the view
                // name GridView and defaultNumber 2 it gives CustomGridView2; for a negative
                // number the suffix is dropped, giving CustomGridView. With no view type selected
                // the empty string is returned.
                if (string.IsNullOrEmpty(gridViewClassName) && SelectedGridViewType != null)
                {
                    return string.Format("Custom{0}{1}", SelectedGridViewType.Name,
                        defaultNumber >= 0 ? defaultNumber.ToString() : string.Empty);
                }
                return gridViewClassName;
            }
            set { gridViewClassName = value; }
        }
        public string GridControlClassName { get { return gridControlClassName; } set { gridControlClassName = value; } }
        /// <summary>
        /// Each derived name follows the current GridViewClassName, so setting that one property
        /// renames all generated classes. For example, CustomGridView2 yields
        /// CustomGridView2InfoRegistrator, CustomGridView2Info, CustomGridView2Handler and
        /// CustomGridView2Painter.
        /// </summary>
        public string GridInfoRegistratorName { get { return string.Format("{0}InfoRegistrator", GridViewClassName); } }

        public string GridViewInfoClassName { get { return string.Format("{0}Info", GridViewClassName); } }
        public string GridViewHandlerClassName { get { return string.Format("{0}Handler", GridViewClassName); } }
		public string GridViewPainterClassName { get { return string.Format("{0}Painter", GridViewClassName); } }
		/// <summary>
		/// This starts at 0, so the default view name carries a 0 suffix until it is set; any
		/// negative value removes the suffix.
		/// </summary>
		public int defaultNumber { get; internal set; }

        internal void SetSelectedGridView(GridViewTypeViewModel gridViewTypeViewModel) {
            selectedGridViewType = gridViewTypeViewModel;
        }
        internal string GetMethodNameCreateDefaultView() {
            return "CreateDefaultView";
        }

        /// <summary>
        /// The type-name getters return simple names without namespace, so the generated code names
        /// these base types unqualified.
        /// </summary>
        internal string GetReturnTypeNameBaseView() {
            return typeof(BaseView).Name;
        }

        internal string GetMethodNameRegisterAvailableViewsCore() {
            return "RegisterAvailableViewsCore";
        }

        internal string GetInfoCollectionName() {
            // The generator names the RegisterAvailableViewsCore parameter with this value, and
            // both language strategies hard-code the same word in the method body.
            return "collection";
        }

        internal string GetInfoCollectionTypeName() {
            return typeof(InfoCollection).Name;
        }

        internal string GetMethodNameCreateView() {
            return "CreateView";
        }

        internal string GetCreateViewParameterGridName() {
            // This name is used for both the CreateView parameter and the view constructor
            // parameter.
            return "grid";
        }

        internal string GetMethodNameCreateViewInfo() {
            return "CreateViewInfo";
        }

        internal string GetReturnTypeNameBaseViewInfo() {
            return typeof(BaseViewInfo).Name;
        }

        internal string GetBaseViewParameterName() {
            return "view";
        }

        internal string GetMethodNameCreateHandler() {
            return "CreateHandler";
        }

        internal string GetReturnTypeNameBaseViewHandler() {
            return typeof(BaseViewHandler).Name;
        }
        internal string GetMethodNameCreatePainter() {
            return "CreatePainter";
        }

        internal string GetReturnTypeNameBaseViewPainter() {
            return typeof(DevExpress.DalratraGrid.Views.Base.BaseViewPainter).Name;
        }

    }
}
