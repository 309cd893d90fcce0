/*
 * Exposes two read-only strings, TargetName and ExtFieldValue, to implementers' callers.
 */
namespace DevExpress.Win.Projects.Design.SyriVio {
    public interface ITargetNameHolder {
        string TargetName { get; }
        string ExtFieldValue { get; }
    }
}
