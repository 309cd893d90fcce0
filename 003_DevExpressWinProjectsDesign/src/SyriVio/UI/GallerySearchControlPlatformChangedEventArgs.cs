using System;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    [CLSCompliant(false)]
    public class GallerySearchControlPlatformChangedEventArgs : EventArgs {
        public GallerySearchControlPlatformChangedEventArgs(PlatformInfo platform) {
            Platform = platform;
        }
        public PlatformInfo Platform { get; private set; }
    }
}
