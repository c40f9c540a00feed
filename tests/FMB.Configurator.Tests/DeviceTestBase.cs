using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DeviceStandIn;
using SerialPortWrapper;
using SerialPortWrapper.Links.SerialPortLink;
using UI.Core;
using UI.Core.Communication;
using Xunit;

namespace FMB.Configurator.Tests
{
    /// <summary>A device stand-in attached under a port of its own, and the program's CommandExecutor to drive it.</summary>
    public abstract class DeviceTestBase
    {
        /// <summary>
        /// Every test gets a device of its own under a port name with a fresh Guid. The attached
        /// streams are kept in one static table, so tests running side by side never share a
        /// device.
        /// </summary>
        protected readonly FmbDevice _device = new FmbDevice();
        protected readonly string _port = "COM-" + Guid.NewGuid().ToString("N");
        protected readonly CommandExecutor _executor = new CommandExecutor();

        protected DeviceTestBase() => SerialPortLink.Attach(_port, _device.Open);

        protected Task ConnectAsync() => ConnectAsync(_executor, _port);

        /// <summary>Connects the executor to the device on the port as the wizard does: probe, then connect.</summary>
        internal static async Task ConnectAsync(CommandExecutor executor, string port)
        {
            var probe = await executor.OnGetDeviceInfoFromPort(port, ConnectionType.Serial, CancellationToken.None);
            Assert.True(probe.IsSuccess, probe.Error);
            executor.ConnectedDevice = ConnectedDevice.Create(port, ConnectionType.Serial, probe.Value, null);
            var connect = await executor.OnConnectAsyncCommand(CancellationToken.None);
            Assert.True(connect.IsSuccess, connect.Error);
        }

        /// <summary>Attaches the device under the port through a <see cref="RealPort"/> each time the port is opened.</summary>
        internal static void AttachRealPort(string port, FmbDevice device)
        {
            RealPort opened = null;
            // opened is assigned only after the constructor runs, so each new RealPort receives
            // the one opened before it and ends that one's pending reads.
            SerialPortLink.Attach(port, () => opened = new RealPort(device.Open(), opened));
        }

        /// <summary>The device's port as one that was opened anew leaves it: writes reach the device, reads fail.</summary>
        internal static Stream PortWhoseReadsFail(FmbDevice device)
        {
            // Opening a second RealPort over this one cancels the first one's token. Every read of
            // the returned port then ends cancelled, while its writes still reach the device.
            var port = new RealPort(device.Open(), null);
            new RealPort(device.Open(), port);
            return port;
        }

        /// <summary>A port as a real one behaves: it delivers what the device sent in pieces of at most 32 bytes, serves reads in
        /// the order they were started and looks at a read's token only before the read starts. The reads an opening still has
        /// pending end when the port is opened anew.</summary>
        private sealed class RealPort : Stream
        {
            private readonly Stream _device;
            private readonly CancellationTokenSource _closed = new CancellationTokenSource();
            private Task _reads = Task.CompletedTask;

            public RealPort(Stream device, RealPort earlier)
            {
                _device = device;
                earlier?._closed.Cancel();
            }

            public override bool CanRead => true;

            public override bool CanSeek => false;

            public override bool CanWrite => true;

            public override long Length => throw new NotSupportedException();

            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

            public override int Read(byte[] buffer, int offset, int count) => ReadAsync(buffer, offset, count).GetAwaiter().GetResult();

            public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
            {
                // The caller's token is looked at only here. Once queued, a read ignores it and
                // ends only with data or when the port is opened anew.
                if (cancellationToken.IsCancellationRequested)
                {
                    return Task.FromCanceled<int>(cancellationToken);
                }

                // The lock chains concurrent reads in the order they were started.
                lock (_closed)
                {
                    var read = _reads.ContinueWith(_ =>
                    {
                        // A read queued before the port was opened anew fails without reading.
                        _closed.Token.ThrowIfCancellationRequested();
                        // At most 32 bytes per read, so replies arrive in pieces.
                        return _device.ReadAsync(buffer, offset, Math.Min(count, 32), _closed.Token);
                    }, TaskScheduler.Default).Unwrap();
                    _reads = read;
                    return read;
                }
            }

            public override void Write(byte[] buffer, int offset, int count) => _device.Write(buffer, offset, count);

            public override void Flush() => _device.Flush();

            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }
}
