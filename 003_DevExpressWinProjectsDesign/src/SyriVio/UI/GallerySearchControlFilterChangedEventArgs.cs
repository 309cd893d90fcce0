using System;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    [CLSCompliant(false)]
    public class GallerySearchControlFilterChangedEventArgs : EventArgs {
        public GallerySearchControlFilterChangedEventArgs(string filter) {
            Filter = filter;
        }
        public string Filter { get; private set; }
    }
}
