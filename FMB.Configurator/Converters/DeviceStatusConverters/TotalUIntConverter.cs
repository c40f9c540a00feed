using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>The sum of counters (received and sent SMS).</summary>
    public class TotalUIntConverter : InternalStatusMultiConverter
    {
        protected override string Name => "Total";

        /// <summary>
        /// Returns the ulong sum itself rather than text.
        /// </summary>
        protected override object ConvertValues(object[] values) => Sum(values);
    }
}
