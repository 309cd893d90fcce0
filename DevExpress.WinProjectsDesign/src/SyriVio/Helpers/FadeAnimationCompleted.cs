/*
 * Internal callback taking a single WPF UIElement and returning nothing.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace DevExpress.Win.Projects.Design.SyriVio.Helpers {
    delegate void FadeAnimationCompleted(UIElement element);
}
