/*
 * Fades a WPF element's opacity between 0 and 1 over 400 ms with a cubic ease-in-out, then passes
 * the element to an optional callback. Both public methods feed one core method that builds a
 * one-animation storyboard and links it to the element through the element's Name.
 * FillBehavior.Stop makes opacity drop back to its own value once the animation ends, so the fade
 * itself changes no lasting state.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace DevExpress.Win.Projects.Design.SyriVio.Helpers {
    internal static class FadeAnimationHelper {
        public static void FadeIn(FrameworkElement element, FadeAnimationCompleted callback) {
            PerformFadeEffectCore(element, callback, FadeType.In);
        }
        public static void FadeOut(FrameworkElement element, FadeAnimationCompleted callback) {
            PerformFadeEffectCore(element, callback, FadeType.Out);
        }
        static void PerformFadeEffectCore(FrameworkElement element, FadeAnimationCompleted callback, FadeType fadeType) {
            var animation = new DoubleAnimation() {
                From = (fadeType == FadeType.In) ? 0.0 : 1.0,
                To = (fadeType == FadeType.In) ? 1.0 : 0.0,
                Duration = new Duration(TimeSpan.FromMilliseconds(400)),
                EasingFunction = new PowerEase() {
                    EasingMode = EasingMode.EaseInOut,
                    Power = 3
                },
                FillBehavior = FillBehavior.Stop
            };
            var story = new Storyboard();
            story.Children.Add(animation);

            // The storyboard begins on element, so the animation's target is found by this Name
            // within that element.
            Storyboard.SetTargetName(animation, element.Name);
            Storyboard.SetTargetProperty(animation, new PropertyPath(UIElement.OpacityProperty));

            // The handler detaches the storyboard and clears any Opacity animation before the
            // callback runs; a null callback is skipped.
            animation.Completed += (sender, e) => {
                story.Remove(element);
                element.BeginAnimation(UIElement.OpacityProperty, null);
                if(callback != null) callback(element);
            };
            story.Begin(element);
        }
        enum FadeType {
            In,
            Out
        }
    }

}
