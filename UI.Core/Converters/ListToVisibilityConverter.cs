/*
 * Maps a bound value to Visible when it is not null and its ToString text is not empty; everything
 * else becomes Collapsed. ConvertBack returns the value unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
#pragma warning disable 1591

namespace UI.Core.Converters
{
    public class ListToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
