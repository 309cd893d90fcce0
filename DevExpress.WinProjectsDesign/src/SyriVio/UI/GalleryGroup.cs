using System;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Projects.SyriVio;
using DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel;

namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    /// <summary>
    /// One category of the gallery: its caption over its template tiles.
    /// </summary>
    [CLSCompliant(false)]
    public class GalleryGroup : HeaderedItemsControl {
        public GalleryGroup(GalleryGroupViewModelBase viewModel) {
            ViewModel = viewModel;
            DataContext = viewModel;
            // Bound, so the tiles follow the group's filtering, which replaces Items.
            SetBinding(HeaderProperty, new Binding("GroupCaption"));
            SetBinding(ItemsSourceProperty, new Binding("Items"));
        }
        public GalleryGroupViewModelBase ViewModel { get; private set; }
        public GalleryItem GetDefaultItem(CategoryInfo category) {
            return ViewModel.GetDefaultItem(category);
        }
    }
}
