using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FMB.Configurator.DeviceInternalStatuses;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>
    /// Turns a device internal status into one that holds the text shown for its raw value.
    /// </summary>
    public abstract class InternalStatusConverter : IValueConverter
    {
        /// <summary>
        /// Anything that is not an InternalStatus gives UnsetValue, so the binding uses its
        /// fallback. A null value keeps the name but drops the group.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var internalStatus = value as InternalStatus;
            if (internalStatus == null) return DependencyProperty.UnsetValue;

            if (internalStatus.Value == null)
                return new InternalStatus(internalStatus.Name, null);

            return new InternalStatus(internalStatus.Name, ConvertValue(internalStatus.Value), internalStatus.Group);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        protected abstract object ConvertValue(object value);

        /// <summary>The text of a state code, or the code itself when it has none.</summary>
        protected static object StateText(object value, params string[] texts)
        {
            var code = System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
            // A negative or too large code returns the original value untouched. For example, 5
            // with three texts shows 5.
            return code >= 0 && code < texts.Length ? texts[code] : value;
        }
    }
}
