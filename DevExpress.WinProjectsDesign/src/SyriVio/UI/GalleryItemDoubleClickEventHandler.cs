/*
 * Double-click handler signature, marked non-CLS-compliant, carrying
 * GalleryItemDoubleClickEventArgs.
 */
using System;

namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    [CLSCompliant(false)]
    public delegate void GalleryItemDoubleClickEventHandler(object sender, GalleryItemDoubleClickEventArgs e);
}
