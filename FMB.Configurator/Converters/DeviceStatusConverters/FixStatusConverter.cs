/*
 * Shows a fix code as text: 0 is No fix, 1 is Fix, and any other code is shown unchanged.
 */
using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>GNSS fix state.</summary>
    public class FixStatusConverter : InternalStatusConverter
    {
        protected override object ConvertValue(object value) => StateText(value, "No fix", "Fix");
    }
}
