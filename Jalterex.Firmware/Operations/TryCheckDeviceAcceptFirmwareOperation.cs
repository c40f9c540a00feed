/*
 * Asks FMB devices of version 1.2 or later whether they accept the firmware container and fails
 * only when the device answers with a parsed code other than Ok. Other device types, older
 * versions, a failed write, a missing marker or an unparsable code all return Ok, so the check
 * never blocks on its own failure.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Jalterex.Firmware.Conventions;
using Jalterex.Firmware.Connections;
using Jalterex.Firmware.Connections.Requests;
using Jalterex.Functional;

namespace Jalterex.Firmware.Operations
{
    internal class TryCheckDeviceAcceptFirmwareOperation : IOperation
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(TryCheckDeviceAcceptFirmwareOperation));
        private static readonly Version V12 = new Version(1, 2);

        private readonly FrameContainer _container;
        private readonly Device _device;
        private readonly Connection _connection;

        public TryCheckDeviceAcceptFirmwareOperation(FrameContainer container, Device device, Connection connection)
        {
            _container = container;
            _device = device;
            _connection = connection;
        }

        public async Task<Result> Execute(CancellationToken cancellationToken)
        {
            // Uses System.Version comparison, so 1.10 counts as newer than 1.2.
            if (_device.Type != DeviceType.FMB || _device.Version < V12)
                return Result.Ok();

            Log.Debug("Quering device");
            _connection.ClearBuffer();

            var result =
                await _connection.WritePacket(new FirmwareCheckRequest(_container), cancellationToken);
            if (result)
            {
                var response = _connection.Buffer;
                var index = response.IndexOf("<UPDQUERY>:", StringComparison.Ordinal);
                // Reads the single character after the 11-character marker, so "<UPDQUERY>:0"
                // yields "0"; Enum.TryParse accepts it as a number or a name.
                if (index == -1 || !Enum.TryParse(response.Substring(index + "<UPDQUERY>:".Length, 1),
                        out Transmission state))
                    return Result.Ok();

                switch (state)
                {
                    case Transmission.Ok:
                        return Result.Ok();
                    // Any parsed value other than Transmission.Ok fails with that value in the
                    // message.
                    default:
                        return Result.Fail($"Error: {state}", Log);
                }
            }
            return Result.Ok();
        }
    }
}
