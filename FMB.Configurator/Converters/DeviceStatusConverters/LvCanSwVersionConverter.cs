/*
 * One-way binding converter that turns a numeric InternalStatus value into a hex text of its three
 * low bytes, keeping the name and group.
 */
using System;
using System.Windows;
using System.Windows.Data;
using log4net;
using System.Linq;
using System.Globalization;
using FMB.Configurator.DeviceInternalStatuses;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    public class LvCanSwVersionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return DependencyProperty.UnsetValue;

            var internalStatus = value as InternalStatus;
            if (internalStatus == null) return DependencyProperty.UnsetValue;

            // A missing value passes through as a status with the same name and a null value. Text
            // that does not parse as a uint gives UnsetValue.
            if (internalStatus.Value == null)
                return new InternalStatus(internalStatus.Name, null);

            var bytes = new byte[]{0};

            uint convertedValue = 0;
            if(!uint.TryParse(internalStatus.Value.ToString(), out convertedValue))
                return DependencyProperty.UnsetValue;

            bytes = BitConverter.GetBytes(convertedValue);
            // Example on a little-endian machine: 197121 is bytes 01-02-03-00. Taking three bytes
            // and reversing them gives "03-02-01", with the high byte first.
            var resultValue = BitConverter.ToString(bytes.Take(3).Reverse().ToArray());

            return new InternalStatus(internalStatus.Name, resultValue, internalStatus.Group);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
