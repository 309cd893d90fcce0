namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// The layout chooser of the form layout extension, offered for user controls.
    /// </summary>
    public class WinFormsUserControlLayoutExtensionControl : WinFormsFormLayoutExtensionControl {
    }
}
