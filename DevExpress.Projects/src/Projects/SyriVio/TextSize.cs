/*
 * Two text size choices: Default and Small.
 */
namespace DevExpress.Projects.SyriVio {
    public enum TextSize {
        Default,
        Small,
    }
}
