using System;

namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    /// <summary>
    /// Carries no data. It only signals that the platform changed.
    /// </summary>
    public class GallerySearchControlPlatformChangedEventArgs : EventArgs {
    }
}
