/*
 * Handler signature for search control language changes, with sender and args.
 */
namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    public delegate void GallerySearchControlLanguageChangedHandler(object sender, GallerySearchControlLanguageChangedEventArgs e);
}
