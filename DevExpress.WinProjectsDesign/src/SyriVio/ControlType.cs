/*
 * Control kind; Form is 0 and therefore the default value.
 */
namespace DevExpress.Win.Projects.Design.SyriVio {
    public enum ControlType {
        Form,
        UserControl,
    }
}
