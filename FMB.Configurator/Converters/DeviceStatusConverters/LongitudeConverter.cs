/*
 * Reuses the latitude formatting, with E for zero or positive values and W for negative ones.
 */
using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>Longitude in degrees with its hemisphere.</summary>
    public class LongitudeConverter : LatitudeConverter
    {
        protected override object ConvertValue(object value) => Degrees(value, "E", "W");
    }
}
