/*
 * Bar choice; Simple is 0, so default(BarType) is Simple.
 */
namespace DevExpress.Win.Projects.Design.Options {
    public enum BarType {
        Simple,
        Complex
    }
}
