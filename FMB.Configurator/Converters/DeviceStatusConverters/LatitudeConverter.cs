/*
 * Formats a signed coordinate as its magnitude with seven decimals plus a hemisphere letter;
 * Degrees is shared with the longitude subclass. For example -12.5 gives 12.5000000° S.
 */
using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>Latitude in degrees with its hemisphere.</summary>
    public class LatitudeConverter : InternalStatusConverter
    {
        protected override object ConvertValue(object value) => Degrees(value, "N", "S");

        protected static string Degrees(object value, string positive, string negative)
        {
            var degrees = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return $"{Math.Abs(degrees).ToString("0.0000000", CultureInfo.InvariantCulture)}° {(degrees < 0 ? negative : positive)}";
        }
    }
}
