using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SoundBox.Lyrics2017.Display
{
    /// <summary>
    /// Opacity fades of the lyric text block; onCompleted (may be null) runs when the fade ends.
    /// </summary>
    public static class LyricAnimations
    {
        private const int FADE_IN_MS = 600;
        private const int FADE_OUT_MS = 600;

        public static void FadeIn(Canvas canvas, TextBlock block, EventHandler onCompleted)
        {
            Fade(canvas, block, 0.0, 1.0, FADE_IN_MS, onCompleted);
        }

        public static void FadeOut(Canvas canvas, TextBlock block, EventHandler onCompleted)
        {
            Fade(canvas, block, null, 0.0, FADE_OUT_MS, onCompleted);
        }

        private static void Fade(Canvas canvas, TextBlock block, double? fromOpacity, double toOpacity, int ms, EventHandler onCompleted)
        {
            // A fade-out starts from the current opacity; a fade-in always starts from invisible.
            var animation = new DoubleAnimation { From = fromOpacity, To = toOpacity, Duration = TimeSpan.FromMilliseconds(ms) };
            Storyboard.SetTarget(animation, block);
            Storyboard.SetTargetProperty(animation, new PropertyPath(UIElement.OpacityProperty));

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);
            if (onCompleted != null)
            {
                storyboard.Completed += onCompleted;
            }

            storyboard.Begin(canvas);
        }
    }
}
