using System.Windows;

namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// Raised by an extension control when one of its inputs changes; Target is the changed input.
    /// </summary>
    public class GalleryExtensionChangedEventArg : RoutedEventArgs {
        public GalleryExtensionChangedEventArg(DependencyObject target) {
            Target = target;
        }
        public DependencyObject Target { get; private set; }
    }
}
