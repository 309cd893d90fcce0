/*
 * Grid view style choice; Table is 0 and therefore the default value.
 */
namespace DevExpress.Win.Projects.Design.Options {
    public enum GridViewStyle {
        Table,
        Layout
    }
}
