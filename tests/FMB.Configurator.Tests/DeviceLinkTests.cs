/*
 * Runs CommandExecutor's handlers against simulated FMB devices attached to a port name through
 * SerialPortLink.Attach, using the _executor, _device and _port that the base class sets up. Each
 * test connects first through ConnectAsync, except those that probe a port or use an executor that
 * was never connected. They cover device info, reading, writing and resetting parameters, and the
 * failures for an oversized write, an unreadable or missing save reply, no device, and a silent
 * device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DeviceStandIn;
using Jalterex.Functional;
using SerialPortWrapper;
using SerialPortWrapper.Links.SerialPortLink;
using SerialPortWrapper.Response;
using UI.Core;
using UI.Core.Communication;
using UI.Core.Factory.DynamicProperties;
using Xunit;

namespace FMB.Configurator.Tests
{
    public class DeviceLinkTests : DeviceTestBase
    {
        /// <summary>
        /// Cancels after 300 ms, so the failure cases end quickly instead of waiting out the link's
        /// own timeouts.
        /// </summary>
        private static CancellationToken Short() => new CancellationTokenSource(300).Token;

        private async Task<Dictionary<int, string>> ReadAsync()
        {
            var read = await _executor.OnReadConfigurationAsyncCommand(CancellationToken.None);
            Assert.True(read.IsSuccess, read.Error);
            // Keys are parsed as ints and values kept as text, so whole reads compare directly
            // with the device's DefaultParameters.
            return read.Value.ToDictionary(v => int.Parse(v.Key.ToString()), v => v.Value.ToString());
        }

        [Fact]
        public async Task DeviceInfoShowsTheDevicesImeiVersionsAndSimStates()
        {
            // The device counts SIMs from 0, so index 1 is reported as ActiveSim 2 and its "NEED
            // PIN" state as Sim2Status.
            _device.ActiveSim = 1;
            _device.Sims[1].State = "NEED PIN";
            await ConnectAsync();

            var info = await _executor.OnGetDeviceInfo(CancellationToken.None);

            Assert.True(info.IsSuccess, info.Error);
            Assert.Equal(
                new object[] { "352093081234567", "03.27.07", "02.01", "FMB920", 2, "WORKING", "NEED PIN", 3, true },
                new object[]
                {
                    info.Value.Imei, info.Value.FirmwareVersion, info.Value.ConfigurationVersion, info.Value.HwVersion,
                    info.Value.ActiveSim, info.Value.Sim1Status, info.Value.Sim2Status, info.Value.ActiveSimRetryLeft, info.Value.Authorized
                });
            Assert.True(_executor.ConnectedDevice.Connected);
            Assert.True((await _executor.OnDisconnectAsyncCommand(CancellationToken.None)).IsSuccess);
            Assert.False(_executor.ConnectedDevice.Connected);

            // statuses and keyword come with firmware 01.00.20; a version not made of numbers only reports them unsupported
            Assert.True(info.Value.SupportStatuses);
            // A DeviceInfo is built here from a single response value under key 0 holding a
            // firmware version with a text part.
            Assert.False(new DeviceInfo(new[] { new ResponseValue(0, "03.27.07.Rev.00") }).SupportStatuses);
        }

        [Fact]
        public async Task DeviceInfoIsGatheredFromAPortThatDeliversItInPieces()
        {
            // Here the device is reached through AttachRealPort rather than the one ConnectAsync
            // uses, so the reply arrives in pieces.
            AttachRealPort(_port, _device);

            // Probing a port needs no connection made beforehand.
            var probe = await _executor.OnGetDeviceInfoFromPort(_port, ConnectionType.Serial, CancellationToken.None);

            Assert.True(probe.IsSuccess, probe.Error);
            Assert.Equal(_device.Imei, probe.Value.Imei);
        }

        [Fact]
        public async Task ReadsWritesAndResetsTheConfiguration()
        {
            await ConnectAsync();
            Assert.Equal(_device.DefaultParameters, await ReadAsync());

            var store = await _executor.OnStoreConfigurationAsyncCommand(
                new List<ITrackItem> { new Changed(2001, "apn.changed"), new Changed(1000, 30) }, CancellationToken.None);

            Assert.True(store.IsSuccess, store.Error);
            var written = await ReadAsync();
            Assert.Equal("apn.changed", written[2001]);
            Assert.Equal("30", written[1000]);
            // A write replaces values and adds no parameters, so the count stays that of the
            // defaults.
            Assert.Equal(_device.DefaultParameters.Count, written.Count);

            var reset = await _executor.OnResetToDefaultAsyncCommand(CancellationToken.None);

            Assert.True(reset.IsSuccess, reset.Error);
            Assert.Equal(_device.DefaultParameters, await ReadAsync());
        }

        [Fact]
        public async Task WriteFailsWithoutSendingACommandOverTheLimitOrWhenTheSaveReplyIsUnreadable()
        {
            var device = new SaveAnswering("ERROR\r");
            SerialPortLink.Attach(_port, device.Open);
            await ConnectAsync();

            // Two 600-character values make the set command longer than 1024 characters. The write
            // must fail before sending, so the device never receives a ":cfg_setparam" line.
            var tooLong = await _executor.OnStoreConfigurationAsyncCommand(
                new List<ITrackItem> { new Changed(2001, new string('a', 600)), new Changed(2002, new string('b', 600)) }, CancellationToken.None);
            Assert.StartsWith("SetParametersCommand length must be less than 1024 characters", tooLong.Error);
            Assert.DoesNotContain(device.ReceivedLines, line => line.StartsWith(":cfg_setparam"));

            // This write is short enough to be sent, but "ERROR" as the save reply is reported as
            // "No response".
            var unread = await _executor.OnStoreConfigurationAsyncCommand(new List<ITrackItem> { new Changed(1000, 30) }, CancellationToken.None);
            Assert.Equal("No response", unread.Error);
        }

        [Fact]
        public async Task ResetFailsWhenTheDeviceDoesNotAnswerTheSaveAndFreesTheLink()
        {
            SerialPortLink.Attach(_port, new SaveAnswering(null).Open);
            await ConnectAsync();

            var reset = _executor.OnResetToDefaultAsyncCommand(CancellationToken.None);

            Assert.Same(reset, await Task.WhenAny(reset, Task.Delay(15000))); // the serial link's timeout is 10 s
            Assert.Equal("Failed get responce", reset.Result.Error);
            // ReadAsync asserts success, so a normal read right after the failed reset shows the
            // link is free again.
            await ReadAsync();
        }

        [Fact]
        public async Task HandlersFailWithoutADeviceOrWhenNothingAnswers()
        {
            var items = new List<ITrackItem> { new Changed(101, 0) };
            var unconnected = new CommandExecutor();
            var withoutDevice = new Result[]
            {
                await unconnected.OnConnectAsyncCommand(Short()), await unconnected.OnGetDeviceInfo(Short()),
                await unconnected.OnReadConfigurationAsyncCommand(Short()), await unconnected.OnStoreConfigurationAsyncCommand(items, Short()),
                await unconnected.OnResetToDefaultAsyncCommand(Short()), await unconnected.OnDisconnectAsyncCommand(Short()),
                await unconnected.OnGetDeviceInfoFromPort("COM-none-" + Guid.NewGuid().ToString("N"), ConnectionType.Serial, Short())
            };
            Assert.All(withoutDevice, result => Assert.True(result.IsFailure));

            await ConnectAsync();
            // After the connection succeeds, the device stops answering, so every handler below,
            // connect included, must give a failure when its 300 ms token cancels.
            _device.Silent = true;
            var silent = new Result[]
            {
                await _executor.OnGetDeviceInfo(Short()), await _executor.OnReadConfigurationAsyncCommand(Short()),
                await _executor.OnStoreConfigurationAsyncCommand(items, Short()), await _executor.OnResetToDefaultAsyncCommand(Short()),
                await _executor.OnConnectAsyncCommand(Short())
            };
            Assert.All(silent, result => Assert.True(result.IsFailure));
            // A new executor probing the silent device's port fails too.
            Assert.True((await new CommandExecutor().OnGetDeviceInfoFromPort(_port, ConnectionType.Serial, Short())).IsFailure);
        }

        /// <summary>A device that answers the save command with the given reply (null: not at all).</summary>
        private sealed class SaveAnswering : FmbDevice
        {
            /// <summary>
            /// Registers the reply to ":cfg_save" on top of the device's other answers.
            /// </summary>
            public SaveAnswering(string reply) => OnText(":cfg_save", _ => reply);
        }

        /// <summary>A parameter the user changed to a value.</summary>
        private sealed class Changed : ITrackItem
        {
            private readonly object _value;

            public Changed(int id, object value)
            {
                Id = id;
                _value = value;
            }

            public int Id { get; }

            /// <summary>
            /// Every item reports itself changed, so each one is included in the write.
            /// </summary>
            public bool IsChanged => true;

            public object GetModelValue() => _value;

            /// <summary>
            /// Both update methods throw, so a test fails loudly if the executor tries to write
            /// values back into an item.
            /// </summary>
            public void Update(object value) => throw new NotSupportedException();

            public void UpdateModel(object value) => throw new NotSupportedException();
        }
    }
}
