/*
 * Multi-binding converter that hands the raw values array on as one object. On the way back it
 * wraps the single value in a one-element array, whatever the number of target types.
 */
using System;
using System.Globalization;
using System.Windows.Data;
#pragma warning disable 1591

namespace UI.Core.Converters
{
    class EmptyMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { value };
        }
    }
}
