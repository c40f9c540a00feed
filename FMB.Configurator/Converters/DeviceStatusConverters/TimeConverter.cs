/*
 * Reads the value as seconds and shows TimeSpan's default text, so 3725 gives 01:02:05.
 */
using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>A duration in seconds (uptime, time to fix).</summary>
    public class TimeConverter : InternalStatusConverter
    {
        protected override object ConvertValue(object value) => TimeSpan.FromSeconds(System.Convert.ToDouble(value, CultureInfo.InvariantCulture)).ToString();
    }
}
