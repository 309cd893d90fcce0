/*
 * Configurator priority levels, valued Layout 0, High 1, Normal 2, Low 3.
 */
namespace DevExpress.Win.Projects.Design.ProjectWizard {
    public enum Priority { Layout, High, Normal, Low }
}
