/*
 * One-way WPF converter that maps a bound value to Visible or Collapsed: null collapses and a
 * positive int shows, while ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FMB.Configurator.Converters
{
    public class Int32ToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Collapsed;
            }

            if (int.TryParse(value.ToString(), out var intValue) && intValue > 0)
            {
                return Visibility.Visible;
            }

            // Reached for zero, negative or non-integer text. "True" or "False" in any case then
            // decides, so bound booleans work too, while "0" or other text fails both parses and
            // collapses.
            if (bool.TryParse(value.ToString(), out var boolValue))
            {
                return boolValue ? Visibility.Visible : Visibility.Collapsed;
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
