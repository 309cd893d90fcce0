/*
 * UI layout kind; TabbedMDI is 0 and therefore the default value.
 */
namespace DevExpress.Win.Projects.Design.SyriVio {
    public enum UIType {
        TabbedMDI,
        HybridUI,
        Outlook
    }
}
