/*
 * Runs the FirmwareUpdater directly on a device's stream, with no executor in between. It checks
 * the states the updater reports, the lines and image the device receives, and the error text of
 * each failure. Each test gets its own temporary folder, which the constructor creates and Dispose
 * deletes with its contents. FirmwareFile writes a file of a fixed name into that folder, and
 * Update builds an updater for the file and awaits its result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DeviceStandIn;
using Jalterex.Firmware;
using Jalterex.Firmware.Conventions;
using Jalterex.Functional;
using Xunit;

namespace FMB.Configurator.Tests
{
    public class FirmwareUpdateTests : IDisposable
    {
        private const string Imei = "356307042441013";
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly FmbDevice _device = new FmbDevice();
        private readonly byte[] _image = Enumerable.Range(0, 2500).Select(i => (byte)(i * 7)).ToArray();

        public FirmwareUpdateTests() => Directory.CreateDirectory(_folder);

        public void Dispose() => Directory.Delete(_folder, true);

        private FileInfo FirmwareFile(byte[] content)
        {
            var file = new FileInfo(Path.Combine(_folder, "FMB.Ver.03.28.01.e.XIM"));
            File.WriteAllBytes(file.FullName, content);
            return file;
        }

        /// <summary>
        /// Both header values reach the device: the query it receives is
        /// ":cfg_updquery:12,03.28.01", with the number first and the version second.
        /// </summary>
        private FileInfo FirmwareFile() => FirmwareFile(Encoding.ASCII.GetBytes("XIM 03.28.01 12\n").Concat(_image).ToArray());

        private Task<Result> Update(FileInfo file, List<string> states = null, Stream port = null)
        {
            // The port defaults to the device's own stream; a test passes another stream to change
            // how reads behave.
            var updater = new FirmwareUpdater(Imei, "03.27.07.Rev.00", file, port ?? _device.Stream, DeviceType.FMB);
            // Each state is recorded with its progress when the progress is above zero; if no list
            // is given, the events are dropped.
            updater.OnTransmissionStateChanged += (s, e) => states?.Add(e.TransmissionState + (e.Progress > 0 ? " " + e.Progress : ""));
            return updater.Update(CancellationToken.None);
        }

        [Fact]
        public async Task UpdateSendsTheImageToTheDeviceWithStatesAndProgress()
        {
            var states = new List<string>();

            var result = await Update(FirmwareFile(), states);

            Assert.True(result.IsSuccess, result.Error);
            Assert.Equal(new[]
            {
                "Initializing", "TransmissionValidated", "TransmissionAccepted", "TransmissionUartCkecked", "UARTBootModeEntered",
                "PacketsBuilded", "TransmissionStarted", "TransmissionProgressChanged 25", "TransmissionProgressChanged 50",
                "TransmissionProgressChanged 75", "TransmissionDataTransmited", "TransmissionEnded", "FileTransmitted"
            }, states);
            Assert.Equal(":cfg_updquery:12,03.28.01", _device.ReceivedLines[0]);
            Assert.Equal(_image, _device.FirmwareImage);
            Assert.Equal("FMB.Ver.03.28.01.e.XIM", _device.FirmwareFileName);
        }

        [Fact]
        public async Task DeviceRefusingTheFirmwareFailsTheUpdate()
        {
            _device.UpdateQueryCode = 1;

            var result = await Update(FirmwareFile());

            Assert.Equal("Error: 1", result.Error);
            // A refused query ends the update before the device is put into UART boot mode.
            Assert.False(_device.InUartBootMode);
        }

        [Fact]
        public async Task DeviceAbortingWithCanFailsWithTheReason()
        {
            // The device aborts the transfer with this code. The error carries the reason text the
            // updater gives for it, and no image is stored.
            _device.AbortCode = 0xEF;

            var result = await Update(FirmwareFile());

            Assert.Equal("Operation was canceled. Reason: Current and targer platform ID mismatch.", result.Error);
            Assert.Null(_device.FirmwareImage);
        }

        [Fact]
        public async Task UpdateGoesOnAfterTheQueryTheDeviceDoesNotAnswer()
        {
            var device = new SlowToAnswer();

            // the query's wait (10 s) runs out; the late reply to the next request goes to that request
            var result = await Update(FirmwareFile(), port: device.Stream);

            Assert.True(result.IsSuccess, result.Error);
            Assert.Equal(_image, device.FirmwareImage);
        }

        [Fact]
        public async Task PortWhoseReadsFailFailsTheUpdateAtOnce()
        {
            // Reads on this port fail at once, because a second opening of the device has closed
            // the first, while writes still reach the device.
            var update = Update(FirmwareFile(), port: DeviceTestBase.PortWhoseReadsFail(_device));

            // The failed read must end the update within 5 s, well before the 10 s reply wait
            // would run out.
            Assert.Same(update, await Task.WhenAny(update, Task.Delay(5000)));
            Assert.Equal("Device does not answer the UART boot mode check", update.Result.Error);
        }

        [Fact]
        public async Task CorruptOrMissingFirmwareFileFailsWithoutTouchingTheDevice()
        {
            // Bytes without the XIM text header count as invalid, just like a file that does not
            // exist.
            var corrupt = await Update(FirmwareFile(new byte[] { 0x7F, 0x45, 0x4C, 0x46, 0x0A, 1, 2, 3 }));
            var missing = await Update(new FileInfo(Path.Combine(_folder, "none.e.XIM")));

            Assert.Equal("Invalid firmware file", corrupt.Error);
            Assert.Equal("Invalid firmware file", missing.Error);
            // Both failures happen before anything is written: the device received no lines.
            Assert.Empty(_device.ReceivedLines);
        }

        /// <summary>A device that does not answer the update query and answers the UART boot mode check after a moment.</summary>
        private sealed class SlowToAnswer : FmbDevice
        {
            public SlowToAnswer()
            {
                // The handler returns null instead of a reply, so the update query is left
                // unanswered.
                OnText(":cfg_updquery:", _ => null);
                OnText(".run_uart_boot_mode?", _ =>
                {
                    // The answer is sent 100 ms after the handler returns, so it arrives as a
                    // separate, late write.
                    Task.Delay(100).ContinueWith(delay => Send("UART boot mode: 0\r\n"));
                    return null;
                });
            }
        }
    }
}
