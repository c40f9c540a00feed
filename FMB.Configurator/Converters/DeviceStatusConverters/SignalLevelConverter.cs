using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>GSM signal level on the device scale 0..5.</summary>
    public class SignalLevelConverter : InternalStatusConverter
    {
        /// <summary>
        /// The value is printed as it came, e.g. 3 gives "3/5".
        /// </summary>
        protected override object ConvertValue(object value) => $"{value}/5";
    }
}
