using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Win.Projects.Design.SyriVio.Helpers {
    public static class WpfTreeFindHelper {
        /// <summary>
        /// The element's visual ancestors, nearest first, up to (not including) stopAt.
        /// </summary>
        public static IEnumerable<DependencyObject> GetVisualParents(DependencyObject element, DependencyObject stopAt) {
            // A null stopAt walks up to the root. The element itself is never returned.
            for(DependencyObject parent = VisualTreeHelper.GetParent(element); parent != null && parent != stopAt; parent = VisualTreeHelper.GetParent(parent))
                yield return parent;
        }
        /// <summary>
        /// All visual descendants, depth first.
        /// </summary>
        public static IEnumerable<DependencyObject> GetVisualChildren(DependencyObject root) {
            // Each child is yielded before its own descendants.
            for(int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++) {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                yield return child;
                // The recursion goes as deep as the visual tree, one nested iterator per level.
                foreach(DependencyObject descendant in GetVisualChildren(child))
                    yield return descendant;
            }
        }
    }
}
