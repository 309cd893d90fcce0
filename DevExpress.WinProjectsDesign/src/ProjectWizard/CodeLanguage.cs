/*
 * Target code language; CSharp is 0 and therefore the default value.
 */
namespace DevExpress.Win.Projects.Design.ProjectWizard {
    public enum CodeLanguage { CSharp, VisualBasic }
}
