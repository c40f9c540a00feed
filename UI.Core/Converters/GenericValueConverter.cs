/*
 * Converts binding values the same way in both directions: a null becomes the target type's
 * default (for example 0 for int, null for a string), and any other value goes to
 * Helpers.TypeConverter.Convert with the target type.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using UI.Core.Helpers;
namespace UI.Core.Converters
{
    public class GenericValueConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// The parameter and culture arguments are ignored here and in ConvertBack.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return targetType.IsValueType ? Activator.CreateInstance(targetType) : null;
            }

            return TypeConverter.Convert(targetType, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return targetType.IsValueType ? Activator.CreateInstance(targetType) : null;
            }

            return TypeConverter.Convert(targetType, value);
        }

        #endregion
    }
}
