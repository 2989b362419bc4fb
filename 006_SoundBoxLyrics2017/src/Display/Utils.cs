/*
 * Measures the size a lyric string would take in the given font and culture, laid out left to
 * right with WPF FormattedText.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace SoundBox.Lyrics2017.Display
{
    public static class Utils
    {
        public static Size MeasureLyricsString(string s, FontFamily family, FontStyle style, FontWeight weight, double fontSize, CultureInfo culture)
        {
            var formattedText = new FormattedText(s,
                                                  culture,
                                                  FlowDirection.LeftToRight,
                                                  new Typeface(family, style, weight, FontStretches.Normal),
                                                  fontSize,
                                                  Brushes.Black);

            // For text with line breaks, Height covers all lines and Width the widest line; the
            // brush does not affect the size.
            return new Size(formattedText.Width, formattedText.Height);
        }
    }
}
