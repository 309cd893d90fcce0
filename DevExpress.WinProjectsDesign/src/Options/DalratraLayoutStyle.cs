/*
 * Single-member layout style; DetailedForm is 0 and therefore the default value.
 */
namespace DevExpress.Win.Projects.Design.Options {
    public enum DalratraLayoutStyle {
        DetailedForm
    }
}
