/*
 * Declares a WPF user control with a bubbling routed event that reports a changed gallery
 * extension. Subclasses call RaiseGalleryExtensionChanged with the affected object. The event then
 * travels up the element tree to handlers attached through the GalleryExtensionChanged accessors.
 */
using System.Windows.Controls;
using System.Windows;

namespace DevExpress.Win.Projects.Design.SyriVio {
    public class ExtensionControl : UserControl {
        public static readonly RoutedEvent GalleryExtensionChangedEvent = EventManager.RegisterRoutedEvent("GalleryExtensionChanged",
            RoutingStrategy.Bubble, typeof(GalleryExtensionChangedEventHandler), typeof(ExtensionControl));

        public ExtensionControl() { }

        public event GalleryExtensionChangedEventHandler GalleryExtensionChanged {
            add { AddHandler(GalleryExtensionChangedEvent, value); }
            remove { RemoveHandler(GalleryExtensionChangedEvent, value); }
        }

        protected void RaiseGalleryExtensionChanged(DependencyObject target) {
            var args = new GalleryExtensionChangedEventArg(target);
            // RaiseEvent needs the argument's RoutedEvent to be set, so it is assigned before the
            // overridable hook runs and raises the event.
            args.RoutedEvent = GalleryExtensionChangedEvent;
            OnGalleryExtensionChanged(args);
        }

        protected virtual void OnGalleryExtensionChanged(GalleryExtensionChangedEventArg e) {
            RaiseEvent(e);
        }
    }
}
