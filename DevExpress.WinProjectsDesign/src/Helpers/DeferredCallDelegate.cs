/*
 * Callback type taking a single string name and returning nothing.
 */
namespace DevExpress.Win.Projects.Design.Helpers {
    public delegate void DeferredCallDelegate(string name);
}
