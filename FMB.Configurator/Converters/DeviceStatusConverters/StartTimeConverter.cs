/*
 * Subtracts the uptime from the clock reading in seconds and formats the difference like the
 * clock, so 1000 and 400 give 1970-01-01 00:10:00.
 */
using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>When the device started: its clock (771) less its uptime (772).</summary>
    public class StartTimeConverter : InternalStatusMultiConverter
    {
        protected override string Name => "Device start time";

        protected override object ConvertValues(object[] values) =>
            RtcTimeConverter.Format(System.Convert.ToDouble(values[0], CultureInfo.InvariantCulture) - System.Convert.ToDouble(values[1], CultureInfo.InvariantCulture));
    }
}
