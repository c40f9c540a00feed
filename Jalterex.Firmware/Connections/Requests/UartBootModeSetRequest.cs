/*
 * Produces the command ".run_uart_boot_mode" plus the newline end token; it differs from the
 * status query only by the question mark.
 */
using Jalterex.Firmware.Conventions;
using Jalterex.Firmware.Connections.Interfaces;

namespace Jalterex.Firmware.Connections.Requests
{
    internal class UartBootModeSetRequest : IRequestPacket
    {
        public string Request
        {
            get { return string.Format(Globalization.FormatProvider, ".run_uart_boot_mode{0}", Constants.RequestPacketEndToken); }
        }
    }
}
