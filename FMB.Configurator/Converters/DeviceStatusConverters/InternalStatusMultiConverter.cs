/*
 * Base for statuses built from several bound statuses: subclasses supply the name and how the raw
 * values combine, and the result takes the first input's group.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FMB.Configurator.DeviceInternalStatuses;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>
    /// Makes one device internal status out of several (all of them must hold a value).
    /// </summary>
    public abstract class InternalStatusMultiConverter : IMultiValueConverter
    {
        protected abstract string Name { get; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var statuses = values.Select(x => x as InternalStatus).ToArray();
            // Any input that is not a status or has no value leaves the binding unset, so a
            // partial combination is never shown.
            if (statuses.Any(x => x?.Value == null)) return DependencyProperty.UnsetValue;

            return new InternalStatus(Name, ConvertValues(statuses.Select(x => x.Value).ToArray()), statuses[0].Group);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        protected abstract object ConvertValues(object[] values);

        /// <summary>
        /// Adds the values as unsigned 64-bit numbers starting from zero; for example 3 and 4 give
        /// 7.
        /// </summary>
        protected static ulong Sum(object[] values) => values.Aggregate(0UL, (sum, x) => sum + System.Convert.ToUInt64(x, CultureInfo.InvariantCulture));
    }
}
