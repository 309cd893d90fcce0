/*
 * Child hooks OnPrepareGeneration and OnClosed; ITopWindow adds and removes these.
 */
namespace DevExpress.Win.Projects.Design.SyriVio {
    public interface IChildElement {
        void OnPrepareGeneration();
        void OnClosed();
    }
}
