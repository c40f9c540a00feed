/*
 * Maps SIM codes 0 to 3 to the four state names, in that order; other codes are shown unchanged.
 */
using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>SIM card state.</summary>
    public class SimStateConverter : InternalStatusConverter
    {
        protected override object ConvertValue(object value) => StateText(value, "Absent", "Ready", "PIN required", "PUK required");
    }
}
