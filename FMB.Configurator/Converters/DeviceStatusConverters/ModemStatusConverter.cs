/*
 * Maps modem code 0 to Off and 1 to On; any other code is shown unchanged.
 */
using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>GSM modem state.</summary>
    public class ModemStatusConverter : InternalStatusConverter
    {
        protected override object ConvertValue(object value) => StateText(value, "Off", "On");
    }
}
