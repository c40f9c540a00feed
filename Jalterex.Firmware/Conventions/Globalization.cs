/*
 * Exposes the invariant culture so request formatting ignores the machine's culture.
 */
namespace Jalterex.Firmware.Conventions
{
    internal class Globalization
    {
        public static readonly System.IFormatProvider FormatProvider = System.Globalization.CultureInfo.InvariantCulture;
    }
}
