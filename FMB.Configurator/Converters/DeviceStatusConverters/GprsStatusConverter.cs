/*
 * Shows a GPRS code as text by index: 0, 1 and 2 map to the three names; other codes pass through
 * unchanged.
 */
using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>GPRS session state.</summary>
    public class GprsStatusConverter : InternalStatusConverter
    {
        protected override object ConvertValue(object value) => StateText(value, "Not registered", "Registered", "Connected");
    }
}
