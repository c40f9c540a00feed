/*
 * WPF converter that shows its target whenever the bound value is non-null with non-empty text,
 * whitespace included, and collapses it otherwise; ConvertBack hands the value back unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FMB.Configurator.Converters
{
    public class SmsEventsToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
