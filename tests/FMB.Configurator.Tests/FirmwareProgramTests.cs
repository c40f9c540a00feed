/*
 * Runs a firmware update through the program's CommandExecutor against a device reached through a
 * port that behaves like a real one. It then checks the image the device received, the update
 * events published on the shared Messenger and the state the link is left in. The constructor
 * attaches the device under a unique port name, writes a temporary file made of a text header and
 * a 2500-byte image, and subscribes to update events; Dispose unsubscribes and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DeviceStandIn;
using UI.Core;
using UI.Core.Communication.Events;
using UI.Core.EventMessenger;
using Xunit;

namespace FMB.Configurator.Tests
{
    /// <summary>
    /// Messenger.Instance is shared, so this class runs in the Messenger collection, whose tests
    /// run one at a time.
    /// </summary>
    [Collection("Messenger")]
    public class FirmwareProgramTests : IDisposable
    {
        private readonly FmbDevice _device = new FmbDevice();
        private readonly string _port = "COM-" + Guid.NewGuid().ToString("N");
        private readonly CommandExecutor _executor = new CommandExecutor();
        private readonly FileInfo _file = new FileInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".e.XIM"));
        private readonly byte[] _image = Enumerable.Range(0, 2500).Select(i => (byte)(i * 3)).ToArray();
        private readonly List<string> _messages = new List<string>();

        public FirmwareProgramTests()
        {
            DeviceTestBase.AttachRealPort(_port, _device);
            File.WriteAllBytes(_file.FullName, Encoding.ASCII.GetBytes("XIM 03.28.01\n").Concat(_image).ToArray());
            Messenger.Instance.Subscribe<FirmwareUpdatedEventArgs>(GetType(), OnFirmwareUpdated);
        }

        public void Dispose()
        {
            Messenger.Instance.UnSubscribe<FirmwareUpdatedEventArgs>(GetType());
            _file.Delete();
        }

        private void OnFirmwareUpdated(FirmwareUpdatedEventArgs args)
        {
            // Events for other ports are ignored. Each event of this port is kept as its state,
            // plus the transmitted count when it is above zero, for example "Transmiting 25".
            if (args.PortName == _port)
            {
                _messages.Add(args.FirmwareUpdateState + (args.Transmited > 0 ? " " + args.Transmited : ""));
            }
        }

        [Fact]
        public async Task UpdateSendsTheFirmwareToTheDeviceWithProgressUpToTheEnd()
        {
            // replies without a terminator before the update: the link may still have a read pending on the port
            await DeviceLinkTests.ConnectAsync(_executor, _port);
            Assert.True((await _executor.OnGetDeviceInfo(CancellationToken.None)).IsSuccess);

            // ends before the updater's reply timeout (10 s) runs out: no reply of the device is lost
            var result = await _executor.OnUpdateFirmwareAsyncCommand(_file, new CancellationTokenSource(8000).Token);

            Assert.True(result.IsSuccess, result.Error);
            Assert.Equal(_image, _device.FirmwareImage);
            Assert.Equal(new[]
            {
                "Initializing", "UartMode", "TransmittionStart", "Transmiting 25", "Transmiting 50", "Transmiting 75",
                "TransmittionEnd", "Rebooting", "End"
            }, _messages);
            // The update ends with the device rebooting, so the executor no longer counts it as
            // connected.
            Assert.False(_executor.ConnectedDevice.Connected);
        }

        [Fact]
        public async Task UpdateThatCannotStartLeavesTheLinkToTheNextCommand()
        {
            await DeviceLinkTests.ConnectAsync(_executor, _port);
            _executor.ConnectedDevice.FirmwareVersion = null; // the device did not report it

            // Without a firmware version the update throws before it starts. The configuration
            // read that follows must still finish, which shows the link was not left busy.
            await Assert.ThrowsAnyAsync<ArgumentException>(() => _executor.OnUpdateFirmwareAsyncCommand(_file, CancellationToken.None));

            var read = _executor.OnReadConfigurationAsyncCommand(CancellationToken.None);
            // Task.WhenAny returns the read only if it ends before the 5 s delay does.
            Assert.Same(read, await Task.WhenAny(read, Task.Delay(5000)));
            Assert.True(read.Result.IsSuccess, read.Result.Error);
        }

        [Fact]
        public async Task RefusedUpdateFailsWithTheDevicesAnswer()
        {
            await DeviceLinkTests.ConnectAsync(_executor, _port);
            // The device answers the update query with code 3, so the update stops after
            // Initializing, reports that code in its error and sends no image.
            _device.UpdateQueryCode = 3;

            var result = await _executor.OnUpdateFirmwareAsyncCommand(_file, CancellationToken.None);

            Assert.Equal("Error: 3", result.Error);
            Assert.Equal(new[] { "Initializing" }, _messages);
            Assert.Null(_device.FirmwareImage);
        }
    }
}
