/*
 * Single-member tree list mode; DataBinding is 0 and the default value.
 */
namespace DevExpress.Win.Projects.Design.Options {
    public enum TreeListMode {
        DataBinding
    }
}
