/*
 * Two-value dialog outcome; Ok is 0, so it is the default.
 */
namespace DevExpress.Win.Projects.Design.SyriVio.VSIntegration {
    public enum DialogResultCore {
        Ok,
        Cancel,
    }
}
