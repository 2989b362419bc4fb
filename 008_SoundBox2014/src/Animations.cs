/*
 * Every fade overload wraps a single element in a one-element array and ends in the private Fade,
 * which gives each element its own opacity animation inside one storyboard and hands that
 * storyboard to Begin. The slide and drop effects animate a render transform directly with
 * BeginAnimation, outside the storyboard, and start a fade of the same duration beside it. Their
 * onCompleted therefore follows that fade. Both effects replace whatever RenderTransform the
 * element had.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SoundBox2014
{
    /// <summary>
    /// The fades, flashes and slides of the main window, the timer window and the presentation
    /// window. Each runs as a storyboard begun on the owner; onCompleted runs once, when the
    /// storyboard ends (for several elements, one storyboard animates them all).
    /// </summary>
    public static class Animations
    {
        /// <summary>
        /// One second for the plain fades; QUICK_MS is 300 ms for the quick fades, and FlashIn uses
        /// half of it, 150 ms per blink.
        /// </summary>
        private const int NORMAL_MS = 1000;
        private const int QUICK_MS = 300;

        public static void FadeIn(FrameworkElement owner, FrameworkElement element, EventHandler onCompleted = null)
        {
            FadeIn(owner, new[] { element }, onCompleted);
        }

        public static void FadeIn(FrameworkElement owner, FrameworkElement[] elements, EventHandler onCompleted = null)
        {
            Fade(owner, elements, NORMAL_MS, true, onCompleted);
        }

        public static void FadeOut(FrameworkElement owner, FrameworkElement element, EventHandler onCompleted = null)
        {
            FadeOut(owner, new[] { element }, onCompleted);
        }

        public static void FadeOut(FrameworkElement owner, FrameworkElement[] elements, EventHandler onCompleted = null)
        {
            Fade(owner, elements, NORMAL_MS, false, onCompleted);
        }

        public static void QuickFadeIn(FrameworkElement owner, FrameworkElement element, EventHandler onCompleted = null)
        {
            QuickFadeIn(owner, new[] { element }, onCompleted);
        }

        public static void QuickFadeIn(FrameworkElement owner, FrameworkElement[] elements, EventHandler onCompleted = null)
        {
            Fade(owner, elements, QUICK_MS, true, onCompleted);
        }

        public static void QuickFadeOut(FrameworkElement owner, FrameworkElement element, EventHandler onCompleted = null)
        {
            QuickFadeOut(owner, new[] { element }, onCompleted);
        }

        public static void QuickFadeOut(FrameworkElement owner, FrameworkElement[] elements, EventHandler onCompleted = null)
        {
            Fade(owner, elements, QUICK_MS, false, onCompleted);
        }

        public static void Fade(FrameworkElement owner, FrameworkElement element, int durationMs, bool fadeIn, EventHandler onCompleted = null)
        {
            Fade(owner, new[] { element }, durationMs, fadeIn, onCompleted);
        }

        private static void Fade(FrameworkElement owner, FrameworkElement[] elements, int durationMs, bool fadeIn, EventHandler onCompleted)
        {
            var sb = new Storyboard();
            foreach (var element in elements)
            {
                // From is always set, so a fade-in starts at 0 and a fade-out at 1 whatever the
                // element's opacity is now; with the default HoldEnd fill, the final value stays
                // after the storyboard ends.
                var anim = new DoubleAnimation(fadeIn ? 0.0 : 1.0, fadeIn ? 1.0 : 0.0, TimeSpan.FromMilliseconds(durationMs));
                Storyboard.SetTarget(anim, element);
                Storyboard.SetTargetProperty(anim, new PropertyPath(UIElement.OpacityProperty));
                sb.Children.Add(anim);
            }
            Begin(owner, sb, onCompleted);
        }

        /// <summary>
        /// Shows the element at full opacity after three quick blinks.
        /// </summary>
        public static void FlashIn(FrameworkElement owner, FrameworkElement element)
        {
            // RepeatBehavior(3) runs the 0-to-1 ramp three times, each restart jumping back to 0,
            // so the element blinks for 450 ms in all and is then held at full opacity.
            var anim = new DoubleAnimation(0.0, 1.0, TimeSpan.FromMilliseconds(QUICK_MS / 2)) { RepeatBehavior = new RepeatBehavior(3) };
            Storyboard.SetTarget(anim, element);
            Storyboard.SetTargetProperty(anim, new PropertyPath(UIElement.OpacityProperty));
            var sb = new Storyboard();
            sb.Children.Add(anim);
            Begin(owner, sb, null);
        }

        /// <summary>
        /// Grows the element's height from nothing while it fades in.
        /// </summary>
        public static void SlideIn(FrameworkElement owner, FrameworkElement element, int durationMs, EventHandler onCompleted = null)
        {
            Scale(owner, element, durationMs, 0.0, 1.0, ScaleTransform.ScaleYProperty, onCompleted);
        }

        /// <summary>
        /// Shrinks the element's height to nothing while it fades out.
        /// </summary>
        public static void SlideOut(FrameworkElement owner, FrameworkElement element, int durationMs, EventHandler onCompleted = null)
        {
            Scale(owner, element, durationMs, 1.0, 0.0, ScaleTransform.ScaleYProperty, onCompleted);
        }

        /// <summary>
        /// The element drops from above its place while it fades in.
        /// </summary>
        public static void DropDown(FrameworkElement owner, FrameworkElement element, int durationMs)
        {
            // The element starts its own ActualHeight above its place; before layout ActualHeight
            // is 0, so it only fades in.
            var move = new TranslateTransform(0, -element.ActualHeight);
            element.RenderTransform = move;
            var drop = new DoubleAnimation(-element.ActualHeight, 0.0, TimeSpan.FromMilliseconds(durationMs));
            move.BeginAnimation(TranslateTransform.YProperty, drop);
            Fade(owner, element, durationMs, true);
        }

        private static void Scale(FrameworkElement owner, FrameworkElement element, int durationMs, double from, double to, DependencyProperty property, EventHandler onCompleted)
        {
            // A ScaleX of 1 keeps the width, and ScaleY starts at from, so the first frame already
            // has the start height.
            var scale = new ScaleTransform(1.0, from);
            // An origin at the top centre makes the height grow downward from, and shrink up to,
            // the element's top edge.
            element.RenderTransformOrigin = new Point(0.5, 0.0);
            element.RenderTransform = scale;
            scale.BeginAnimation(property, new DoubleAnimation(from, to, TimeSpan.FromMilliseconds(durationMs)));
            // to > from picks the fade direction: SlideIn, 0 to 1, fades in and SlideOut fades
            // out, over the same duration as the scale.
            Fade(owner, element, durationMs, to > from, onCompleted);
        }

        private static void Begin(FrameworkElement owner, Storyboard sb, EventHandler onCompleted)
        {
            if (onCompleted != null)
            {
                // The handler is attached before Begin; a null onCompleted, as FlashIn passes,
                // leaves the storyboard without a handler.
                sb.Completed += onCompleted;
            }
            // owner is passed as the containing object of the storyboard; the animations already
            // name their targets through SetTarget.
            sb.Begin(owner);
        }
    }
}
