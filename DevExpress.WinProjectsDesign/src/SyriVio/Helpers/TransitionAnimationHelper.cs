/*
 * Slides two elements sideways by animating TranslateTransform.X over 850 ms with a fifth-power
 * ease-in-out. Forward moves prev left while next enters from the right, and backward swaps the
 * signs. Only prev's animation carries the completion callback, which receives both elements. A
 * static field holds the storyboard started last. IsAnimationActive reads it, and every
 * animation's completion handler clears it.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace DevExpress.Win.Projects.Design.SyriVio.Helpers {
    internal static class TransitionAnimationHelper {
        /// <summary>
        /// Milliseconds, used as the Duration of each transition.
        /// </summary>
        public static readonly double TransitionDuration = 850;
        static Storyboard defaultStoryboard = null;
        public class InvalidAnimationTargetException : Exception {
            public InvalidAnimationTargetException(string msg) : base(msg) { }
        }
        /// <summary>
        /// With distance 300, prev goes from 0 to -300 and next from 300 to 0.
        /// </summary>
        public static void ForwardTransitionAnimation(UIElement prev, UIElement next, double distance, TransitionAnimationCompleted complete) {
            PerformTransitionAnimation(prev, complete, 0.0, -distance, prev, next);
            PerformTransitionAnimation(next, null, distance, 0.0, null, null);
        }
        public static void BackwardTransitionAnimation(UIElement prev, UIElement next, double distance, TransitionAnimationCompleted complete) {
            PerformTransitionAnimation(prev, complete, 0.0, distance, prev, next);
            PerformTransitionAnimation(next, null, -distance, 0.0, null, null);
        }
        public static void PerformTransitionAnimation(UIElement target, TransitionAnimationCompleted complete, double from, double to, UIElement prev, UIElement next) {
            // A FrameworkElement is required because the storyboard targets the element by Name.
            var targetCore = target as FrameworkElement;
            if(targetCore == null)
                throw new InvalidAnimationTargetException("Target must be FrameworkElement");

            // The element must already carry a TranslateTransform as its RenderTransform, since
            // only that transform's X is animated.
            var transform = targetCore.RenderTransform as TranslateTransform;
            if(transform == null)
                throw new InvalidAnimationTargetException("TranslateTransform object not found");

            var animation = new DoubleAnimation(from, to, new Duration(TimeSpan.FromMilliseconds(TransitionDuration)));
            animation.EasingFunction = new PowerEase() {
                EasingMode = EasingMode.EaseInOut,
                Power = 5
            };
            animation.FillBehavior = FillBehavior.Stop;

            var story = new Storyboard();
            // A forward or backward call starts two storyboards, so the second one overwrites this
            // field.
            defaultStoryboard = story;
            story.Children.Add(animation);
            Storyboard.SetTargetName(animation, targetCore.Name);
            // This path reaches X through the element's RenderTransform, which the check above
            // confirmed is a TranslateTransform.
            Storyboard.SetTargetProperty(animation, new PropertyPath("RenderTransform.(TranslateTransform.X)"));
            // After the animation ends, X and Y are set to 0, so the element rests untranslated
            // whichever direction it moved.
            animation.Completed += (sender, e) => {
                story.Remove(targetCore);
                targetCore.BeginAnimation(TranslateTransform.XProperty, null);
                transform.X = transform.Y = 0;
                if(complete != null)
                    complete(prev, next);
                defaultStoryboard = null;
            };
            story.Begin(targetCore);
        }
        static public bool IsAnimationActive {
            get { return defaultStoryboard != null; }
        }
    }
}
