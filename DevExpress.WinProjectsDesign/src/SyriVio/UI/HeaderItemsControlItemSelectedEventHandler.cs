/*
 * Handler signature for header item selection, with sender and args.
 */
namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    public delegate void HeaderItemsControlItemSelectedHandler(object sender, HeaderItemsControlItemSelectedEventArgs e);
}
