/*
 * Spreadsheet style choice; Simple is 0 and therefore the default value.
 */
namespace DevExpress.Win.Projects.Design.Options {
    public enum SpreadsheetStyle {
        Simple,
        FormulaBar
    }
}
