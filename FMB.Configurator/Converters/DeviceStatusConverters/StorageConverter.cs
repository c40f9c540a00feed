/*
 * Reads the raw value as an unsigned byte count and shows it through StorageSize in its highest
 * unit.
 */
using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>A byte count in its largest unit.</summary>
    public class StorageConverter : InternalStatusConverter
    {
        protected override object ConvertValue(object value) => StorageSize.FromBytes(System.Convert.ToUInt64(value, CultureInfo.InvariantCulture)).GetHighestUnitValue();
    }
}
