namespace DevExpress.Win.Projects.Design.Properties {
    /// <summary>
    /// The option pages' pictures. Their images are not in the repository, so each is a blank
    /// placeholder of the gallery's picture size.
    /// </summary>
    internal static class Resources {
        internal static System.Drawing.Bitmap Spreadsheet_FormulaBar { get { return new System.Drawing.Bitmap(160, 160); } }
        internal static System.Drawing.Bitmap Spreadsheet_Simple { get { return new System.Drawing.Bitmap(160, 160); } }
    }
}
