/*
 * Combines three statuses into one SD card line: a zero state reads Not inserted, and any other
 * state shows free and total space, each in its highest unit.
 */
using System;
using System.Globalization;
using FMB.Configurator.Converters.Helpers;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>SD card: state (777), free (778) and total (779) bytes.</summary>
    public class SdStorageConverter : InternalStatusMultiConverter
    {
        protected override string Name => "SD card";

        /// <summary>
        /// The two byte counts are only converted when a card is present.
        /// </summary>
        protected override object ConvertValues(object[] values) =>
            System.Convert.ToInt64(values[0], CultureInfo.InvariantCulture) == 0
                ? "Not inserted"
                : $"{Size(values[1])} free of {Size(values[2])}";

        private static string Size(object bytes) => StorageSize.FromBytes(System.Convert.ToUInt64(bytes, CultureInfo.InvariantCulture)).GetHighestUnitValue();
    }
}
