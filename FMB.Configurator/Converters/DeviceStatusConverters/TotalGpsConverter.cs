namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    /// <summary>GPS satellites in view (260).</summary>
    public class TotalGpsConverter : TotalUIntConverter
    {
        /// <summary>
        /// Only the name differs from TotalUIntConverter; the values are summed the same way.
        /// </summary>
        protected override string Name => "Total GPS satellites";
    }
}
