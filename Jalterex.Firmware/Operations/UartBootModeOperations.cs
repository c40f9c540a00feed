using Jalterex.Firmware.Connections;
using Jalterex.Firmware.Connections.Requests;

namespace Jalterex.Firmware.Operations
{
    /// <summary>Asks whether the device can run UART boot mode; any reply will do.</summary>
    internal class UartBootModeCheckStatusOperation : RequestOperation
    {
        public UartBootModeCheckStatusOperation(Connection connection)
            : base(connection, new UartBootModeCheckStatusRequest(), null, "Device does not answer the UART boot mode check")
        {
        }
    }

    /// <summary>Puts the device in UART boot mode; its YModem receiver then asks for the file with 'C's.</summary>
    internal class UartBootModeSetOperation : RequestOperation
    {
        public UartBootModeSetOperation(Connection connection)
            : base(connection, new UartBootModeSetRequest(), connection.CSequence, "Device did not enter UART boot mode")
        {
        }
    }
}
