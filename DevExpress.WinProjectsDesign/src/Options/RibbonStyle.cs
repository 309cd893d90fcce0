/*
 * Ribbon look; Office2010 is 0, so it is the default value.
 */
namespace DevExpress.Win.Projects.Design.Options {
    public enum RibbonStyle {
        Office2010,
        Office2007
    }
}
