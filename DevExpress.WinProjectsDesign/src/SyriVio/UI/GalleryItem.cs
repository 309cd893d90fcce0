using System;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Projects.SyriVio;
using DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel;

namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    /// <summary>
    /// One template tile of the gallery, shown by its name; a click selects it, a double click
    /// asks for generation.
    /// </summary>
    [CLSCompliant(false)]
    public class GalleryItem : ContentControl {
        public GalleryItem(GalleryItemViewModel viewModel) {
            ViewModel = viewModel;
            DataContext = viewModel;
            // Content is set only once, so a later change to the name does not show.
            Content = viewModel.Name;
        }
        public GalleryItemViewModel ViewModel { get; private set; }
        public TemplateInfo GetTemplate() {
            return ViewModel.TemplateInfo;
        }
        public event GalleryItemSelectItemHandler SelectItem;
        public event GalleryItemDoubleClickEventHandler ItemDoubleClick;
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
            base.OnMouseLeftButtonDown(e);
            // Selection is set before SelectItem is raised, so handlers already see the item
            // selected.
            ViewModel.IsSelected = true;
            if(SelectItem != null) SelectItem(this, new GalleryItemSelectedEventArgs(this));
            // Every press runs this method, so a double click raises SelectItem as well as
            // ItemDoubleClick.
            if(e.ClickCount == 2 && ItemDoubleClick != null) ItemDoubleClick(this, new GalleryItemDoubleClickEventArgs(this));
        }
    }
}
