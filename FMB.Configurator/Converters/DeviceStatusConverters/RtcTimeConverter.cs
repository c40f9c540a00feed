/*
 * Adds the seconds to the UTC epoch start and formats the result invariantly; Format is shared
 * with the start-time converter. For example 86400 gives 1970-01-02 00:00:00.
 */
using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>Device clock (seconds since 1970, UTC) as a date and time.</summary>
    public class RtcTimeConverter : InternalStatusConverter
    {
        protected override object ConvertValue(object value) => Format(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));

        internal static string Format(double seconds) =>
            new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
