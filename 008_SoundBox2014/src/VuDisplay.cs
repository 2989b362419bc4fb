using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SoundBox2014
{
    /// <summary>
    /// The recording level meter: a bar filling the image's width in proportion to the level
    /// (0-100 %).
    /// </summary>
    internal class VuDisplay
    {
        private readonly Image _image;
        private int _value = -1;

        public VuDisplay(Image image)
        {
            _image = image;
            Value = 0;
        }

        public int Value
        {
            get { return _value; }
            set
            {
                int level = value < 0 ? 0 : value > 100 ? 100 : value;
                if (level == _value)
                    return;

                _value = level;
                var drawing = new DrawingGroup();
                // The full-width background keeps the image's size fixed whatever the level.
                drawing.Children.Add(new GeometryDrawing(Brushes.Black, null, new RectangleGeometry(new Rect(0, 0, 100, 10))));
                if (level > 0)
                    drawing.Children.Add(new GeometryDrawing(Brushes.LimeGreen, null, new RectangleGeometry(new Rect(0, 0, level, 10))));
                _image.Source = new DrawingImage(drawing);
            }
        }
    }
}
