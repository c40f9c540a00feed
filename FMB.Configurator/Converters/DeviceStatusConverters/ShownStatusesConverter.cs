using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FMB.Configurator.DeviceInternalStatuses;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>
    /// The statuses the device sent (the first value: the status dictionary) as the export shows them, through the export's
    /// converters: each once, those a combined status holds (SD card, battery, totals) only in it. The other values only
    /// make the binding convert again.
    /// </summary>
    public class ShownStatusesConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only values[0] is read. A first value that is not the status dictionary gives
            // UnsetValue.
            var statuses = values[0] as IEnumerable<KeyValuePair<ushort, InternalStatus>>;
            if (statuses == null) return DependencyProperty.UnsetValue;

            // Hidden statuses are left out before mapping, as the export does. No IO items or
            // sockets are passed. ToList builds one fixed list for each conversion.
            return new StatusesMapper(statuses.Where(x => x.Value.Visibility == Visibility.Visible), null, null).ConvertStatusValues().ToList();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
