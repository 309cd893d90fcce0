/*
 * Navigation bar style; Explorer is 0 and therefore the default value.
 */
namespace DevExpress.Win.Projects.Design.Options {
    public enum NavBarStyle {
        Explorer,
        Navigation,
        SideBar
    }
}
