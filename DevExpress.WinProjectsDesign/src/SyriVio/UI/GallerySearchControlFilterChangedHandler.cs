/*
 * Handler signature for search control filter changes, with sender and args.
 */
namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    public delegate void GallerySearchControlFilterChangedHandler(object sender, GallerySearchControlFilterChangedEventArgs e);
}
