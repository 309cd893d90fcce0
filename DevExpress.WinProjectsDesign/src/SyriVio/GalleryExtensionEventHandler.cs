/*
 * Handler signature for gallery extension change events, with sender and args.
 */
namespace DevExpress.Win.Projects.Design.SyriVio {
    public delegate void GalleryExtensionChangedEventHandler(object sender, GalleryExtensionChangedEventArg e);
}
