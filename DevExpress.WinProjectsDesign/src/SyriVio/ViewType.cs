/*
 * View kind; ObjectView is 0 and therefore the default value.
 */
namespace DevExpress.Win.Projects.Design.SyriVio {
    public enum ViewType {
        ObjectView,
        CollectionView,
        DocumentView
    }
}
