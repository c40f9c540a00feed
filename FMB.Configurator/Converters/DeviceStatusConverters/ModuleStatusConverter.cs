/*
 * Maps module codes 0, 1 and 2 to Off, On and Sleep; other codes pass through unchanged.
 */
using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>GNSS module state.</summary>
    public class ModuleStatusConverter : InternalStatusConverter
    {
        protected override object ConvertValue(object value) => StateText(value, "Off", "On", "Sleep");
    }
}
