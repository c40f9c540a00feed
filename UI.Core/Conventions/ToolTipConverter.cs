/*
 * Formats the bound value through the converter parameter used as a composite format string. For
 * example, parameter "Speed: {0}" with value 12 gives "Speed: 12". Converting back always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace UI.Core.Conventions
{
    public class ToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Format(parameter.ToString(), value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
