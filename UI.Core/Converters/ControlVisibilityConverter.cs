/*
 * Passes values through unchanged in Convert and does its work in ConvertBack. There, a null value
 * gives Visible, and any other value gives Visible only when its text equals the parameter's text,
 * ignoring case under the current culture; otherwise it gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
#pragma warning disable 1591

namespace UI.Core.Converters
{
    public class ControlVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Visible;
            }

            return string.Equals(value.ToString(), parameter.ToString(), StringComparison.CurrentCultureIgnoreCase) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
