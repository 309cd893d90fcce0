/*
 * Internal callback taking previous and next WPF UIElements, returning nothing.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace DevExpress.Win.Projects.Design.SyriVio.Helpers {
    delegate void TransitionAnimationCompleted(UIElement prev, UIElement next);
}
