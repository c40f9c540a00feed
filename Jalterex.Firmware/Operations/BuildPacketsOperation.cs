/*
 * Splits the firmware image into transfer packets. It passes the device type, the file name and
 * the container image to PacketBuffer.FromFile, and reports failure with "No data" when no packets
 * come back. Only the generic Execute is supported; the non-generic interface method throws
 * NotSupportedException.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Jalterex.Firmware.YModem;
using Jalterex.Functional;

namespace Jalterex.Firmware.Operations
{
    internal class BuildPacketsOperation : IOperation<List<PacketBuffer>>
    {
        private readonly FrameContainer _container;

        private readonly Device _device;

        private readonly FileInfo _fileInfo;

        public BuildPacketsOperation(FrameContainer container, Device device, FileInfo fileInfo)
        {
            _container = container;
            _device = device;

            _fileInfo = fileInfo;
        }

        public async Task<Result<List<PacketBuffer>>> Execute(CancellationToken cancellationToken)
        {
            var packets = PacketBuffer.FromFile(
                _device.Type,
                _fileInfo.Name,
                _container.Image);

            if( packets.Count == 0) return Result.Fail<List<PacketBuffer>>("No data");

            return Result.Ok(packets);
        }

        Task<Result> IOperation.Execute(CancellationToken cancellationToken)
        {
            throw new System.NotSupportedException();
        }
    }
}
