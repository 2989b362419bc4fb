/*
 * Scales a numeric value, such as an element's height, by a factor given as the converter
 * parameter, for use in WPF bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

// ReSharper disable once CheckNamespace
namespace SoundBox2014
{
    class FontHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Double val = (double)value;

            if (val == 0.0)
            {
                val = 1.0; // Get round bug where Height can come back as 0.0
            }

            // The parameter is parsed culture-independently, so "0.5" with a height of 40 gives
            // 20.
            var factor = System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);

            return (val * factor);
        }

        /// <summary>
        /// One-way in practice: the value is returned unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value);
        }
    }
}
