using System;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    /// <summary>
    /// Carries the item that was selected. Item is set only by the constructor.
    /// </summary>
    [CLSCompliant(false)]
    public class GalleryItemSelectedEventArgs : EventArgs {
        public GalleryItemSelectedEventArgs(GalleryItem item) {
            Item = item;
        }
        public GalleryItem Item { get; private set; }
    }
}
