/*
 * One-way converter that reads an InternalStatus value as an unsigned number and reinterprets its
 * bytes in reversed order. The converter parameter names the width, "uint16" or "uint32" in any
 * letter case. Any other parameter, or a null one, gives UnsetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;
using log4net;
using FMB.Configurator.DeviceInternalStatuses;
using System.Globalization;
using System.Linq;
using SerialPortWrapper;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    public class ObjectToDecimalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return DependencyProperty.UnsetValue;
            if (parameter == null) return DependencyProperty.UnsetValue;

            var internalStatus = value as InternalStatus;
            if (internalStatus == null) return DependencyProperty.UnsetValue;

            // A null value passes through as a status with only the name. A value whose text does
            // not fit the chosen width, such as 70000 for uint16, gives UnsetValue.
            if (internalStatus.Value == null)
                return new InternalStatus(internalStatus.Name, null);

            var bytes = new byte[]{0};

            if (string.Equals(parameter.ToString(), "uint16", StringComparison.InvariantCultureIgnoreCase))
            {
                ushort convertedValue = 0;
                if (!ushort.TryParse(internalStatus.Value.ToString(), out convertedValue))
                    return DependencyProperty.UnsetValue;
                bytes = BitConverter.GetBytes(convertedValue);

                // Example on a little-endian machine: 258 gives bytes 02-01, which are reversed to
                // 01-02 before EndianBitConverter reads them back as a 16-bit number.
                return new InternalStatus(internalStatus.Name, EndianBitConverter.ToUInt16(bytes.Reverse().ToArray()));
            }

            if (string.Equals(parameter.ToString(), "uint32", StringComparison.InvariantCultureIgnoreCase))
            {
                uint convertedValue = 0;
                if (!uint.TryParse(internalStatus.Value.ToString(), out convertedValue))
                    return DependencyProperty.UnsetValue;
                bytes = BitConverter.GetBytes(convertedValue);

                // Same steps with four bytes for uint32.
                return new InternalStatus(internalStatus.Name, EndianBitConverter.ToUInt32(bytes.Reverse().ToArray()));
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
