/*
 * Single-member chart style; Simple is 0 and therefore the default value.
 */
namespace DevExpress.Win.Projects.Design.Options {
    public enum ChartStyle {
        Simple
    }
}
