using System.Windows;
using System.Windows.Media;

namespace SoundBox.BibleTexts.Images
{
    /// <summary>
    /// The font of one kind of text on the image (body, title or verse numbers).
    /// </summary>
    public class FontOptions
    {
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; }
        public FontStyle FontStyle { get; set; } = FontStyles.Normal;
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
        public Color FontColor { get; set; } = Colors.White;
        public double Opacity { get; set; } = 1.0;

        public Brush CreateBrush()
        {
            var brush = new SolidColorBrush(FontColor) { Opacity = Opacity };
            brush.Freeze();
            return brush;
        }
    }
}
