/*
 * Joins the charge level and charging flag into one status; any nonzero flag reads Charging, so 80
 * and 1 give "80 % (Charging)".
 */
using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>Battery: charge level in % (775) and charging state (776).</summary>
    public class BatteryChargeStatusConverter : InternalStatusMultiConverter
    {
        protected override string Name => "Battery";

        protected override object ConvertValues(object[] values) =>
            $"{values[0]} % ({(System.Convert.ToInt64(values[1], CultureInfo.InvariantCulture) == 0 ? "Not charging" : "Charging")})";
    }
}
