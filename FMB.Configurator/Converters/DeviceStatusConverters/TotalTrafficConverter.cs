/*
 * Adds all bound byte counts as unsigned 64-bit values and shows the total through StorageSize in
 * its highest unit.
 */
using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>Sent and received data together.</summary>
    public class TotalTrafficConverter : InternalStatusMultiConverter
    {
        protected override string Name => "Total traffic";

        protected override object ConvertValues(object[] values) => StorageSize.FromBytes(Sum(values)).GetHighestUnitValue();
    }
}
