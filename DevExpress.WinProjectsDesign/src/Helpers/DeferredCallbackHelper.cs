using System.Windows.Threading;

namespace DevExpress.Win.Projects.Design.Helpers {
    /// <summary>
    /// Runs a call later on the current dispatcher, once the gallery window is gone.
    /// </summary>
    public class DeferredCallbackHelper {
        public void Call(string name, DeferredCallDelegate callback) {
            Dispatcher.CurrentDispatcher.BeginInvoke(callback, DispatcherPriority.ApplicationIdle, name);
        }
    }
}
