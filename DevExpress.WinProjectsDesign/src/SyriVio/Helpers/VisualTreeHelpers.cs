/*
 * Helpers for walking the WPF visual tree: upward to find an ancestor of a given type, and
 * downward to find a panel by name or to run a callback on every control. Searches up the tree
 * stop and return null once a parent lookup yields null, and searches down the tree recurse
 * through VisualTreeHelper children.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace DevExpress.Win.Projects.Design.SyriVio.Helpers {
    static class VisualTreeHelpers {
        /// <summary>
        /// The element itself is tested before its visual parents, so an element that is already a
        /// T is returned unchanged.
        /// </summary>
        public static T FindControl<T>(DependencyObject element) where T : class {
            while (element != null) {
                if (element is T)
                    return element as T;
                element = VisualTreeHelper.GetParent(element);
            }
            return null;
        }
        public static void UpdateElementBinding(FrameworkElement element, DependencyProperty dp) {
            BindingExpression bindingExpression = element.GetBindingExpression(dp);
            // The property must have a binding on the element, because GetBindingExpression yields
            // null for an unbound property.
            bindingExpression.UpdateTarget();
        }
        public static ITopWindow FindTopWindow(FrameworkElement element) {
            return FindTopWindow(element, typeof(ITopWindow)) as ITopWindow;
        }
        public static DependencyObject FindTopWindow(FrameworkElement element, Type targetType) {
            // The search starts at the logical Parent rather than at the element, so the element
            // itself never matches; after that it climbs visual parents and returns null if no
            // ancestor is assignable to targetType.
            DependencyObject current = element.Parent;
            while (current != null && !targetType.IsAssignableFrom(current.GetType())) {
                current = VisualTreeHelper.GetParent(current);
            }
            return current;
        }
        public static Panel FindPanel(DependencyObject root, string name) {
            // Depth-first, pre-order: a child is tested before its descendants and before later
            // siblings, so the first panel in that order wins, and names are compared
            // case-sensitively.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++) {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                Panel container = child as Panel;
                if (container != null && string.Equals(container.Name, name, StringComparison.Ordinal))
                    return container;
                Panel result = FindPanel(child, name);
                if (result != null)
                    return result;
            }
            return null;
        }

        public static void ForEachControl(Control root, Action<Control> callback) {
            // The root is passed to the callback here because ForEachControlCore visits only
            // descendants.
            callback(root);
            ForEachControlCore(root, callback);
        }
        private static void ForEachControlCore(Visual root, Action<Control> callback) {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++) {
                Visual child = (Visual)VisualTreeHelper.GetChild(root, i);
                // A child that is not a Control is skipped by the callback but still searched, so
                // controls nested inside panels or decorators are reached.
                if (child is Control)
                    callback(child as Control);
                ForEachControlCore(child, callback);
            }
        }
    }
}
