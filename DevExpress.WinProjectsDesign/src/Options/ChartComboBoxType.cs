/*
 * Internal to the assembly; SeriesView is 0 and therefore the default value.
 */
namespace DevExpress.Win.Projects.Design.Options {
    enum ChartComboBoxType {
        SeriesView,
        Appearance,
        Palette
    }
}
