/*
 * Multi-binding converter acting as an all-enabled flag. Convert is true only when every bound
 * value is non-null and parses as a non-zero int, with negatives counting, and an empty value
 * array yields true because All holds vacuously. ConvertBack pushes a boxed short 1 into every
 * source when the flag becomes true. Null, false or unparseable input returns Binding.DoNothing
 * for each source and leaves them unchanged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace FMB.Configurator.Converters
{
    public class IoEnableAllMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.All(value =>
            {
                if (value == null)
                {
                    return false;
                }
                if (int.TryParse(value.ToString(), out var intValue) && intValue != 0)
                {
                    return true;
                }
                return false;
            });
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return targetTypes.Select(targetType => Binding.DoNothing).ToArray();
            }

            if (bool.TryParse(value.ToString(), out bool boolValue))
            {
                if (boolValue)
                {
                    return targetTypes.Select(targetType => (short)1).Cast<object>().ToArray();
                }
            }

            return targetTypes.Select(targetType => Binding.DoNothing).ToArray();
        }
    }
}
