/*
 * Checks the executor's status read, counter resets, SD card format, LLS id read and record
 * download against the device from DeviceTestBase, and how these fail when frames are corrupted.
 * Each test connects, calls the executor and compares the result with the device object's own
 * state. ReadStatusAsync turns the status keys into ints so they match the device's keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Jalterex.Functional;
using UI.Core.Communication.Events;
using Xunit;

namespace FMB.Configurator.Tests
{
    public class StatusAndRecordsTests : DeviceTestBase
    {
        /// <summary>
        /// The status read is asserted successful, with its error as the failure message.
        /// Convert.ToInt32 turns each key into an int so the dictionary can be looked up by the int
        /// ids the device uses.
        /// </summary>
        private async Task<Dictionary<int, object>> ReadStatusAsync()
        {
            var status = await _executor.OnGetInternalStatus(CancellationToken.None);
            Assert.True(status.IsSuccess, status.Error);
            return status.Value.ToDictionary(v => Convert.ToInt32(v.Key), v => v.Value);
        }

        [Fact]
        public async Task StatusValuesAndLlsIdsDecodeToTheDevicesValues()
        {
            await ConnectAsync();
            var status = await ReadStatusAsync();

            // The ids DeviceInternalStatusesModel lists and MapSocketModel reads (517..549), whose types need WPF's assemblies.
            var pageIds = Enumerable.Range(256, 18).Concat(Enumerable.Range(512, 42)).Concat(Enumerable.Range(768, 12));
            // Every listed id has to be present; ids beyond the list are allowed.
            Assert.Empty(pageIds.Except(status.Keys));
            // An address as MapSocketModel.ParseIp makes it from the value read.
            Assert.All(_device.Status, s => Assert.Equal(s.Value, s.Value is IPAddress ? new IPAddress((uint)status[s.Key]) : status[s.Key]));

            // The device already reports ids 1 and 2, so the 7 added here shows the list is read
            // live from the device.
            _device.LlsIds.Add(7);
            var lls = await _executor.GetActualLlsIds(CancellationToken.None);
            Assert.True(lls.IsSuccess, lls.Error);
            Assert.Equal(new byte[] { 1, 2, 7 }, lls.Value);
        }

        [Fact]
        public async Task CounterResetsAndSdFormatShowOnTheNextRead()
        {
            await ConnectAsync();
            // 100 is placed in id 778 so that the 3900000 asserted after the format comes from the
            // format and not from the starting value.
            _device.Status[778] = 100u;

            var results = new[]
            {
                await _executor.OnResetSentData(CancellationToken.None), await _executor.OnResetReceivedData(CancellationToken.None),
                await _executor.OnResetSentSms(CancellationToken.None), await _executor.OnResetReceivedSms(CancellationToken.None),
                await _executor.OnFormatMicroSd(CancellationToken.None)
            };

            Assert.All(results, result => Assert.True(result.IsSuccess, result.Error));
            var status = await ReadStatusAsync();
            // The boxed types must match as well as the numbers: 544 and 545 are uint, while 546
            // and 547 are ushort.
            Assert.Equal(new object[] { 0u, 0u, (ushort)0, (ushort)0, 3900000u }, new[] { 544, 545, 546, 547, 778 }.Select(id => status[id]));
            Assert.Equal((byte)12, status[264]);

            // With id 777 set to 0, the device refuses the format and the executor returns a
            // failure.
            _device.Status[777] = (byte)0;
            Assert.True((await _executor.OnFormatMicroSd(CancellationToken.None)).IsFailure);
        }

        [Fact]
        public async Task RecordsAreWrittenInOrderWithProgressAndRemovedFromTheDevice()
        {
            // Five records are built, each carrying two byte pairs; for i = 0 these are (1, 0) and
            // (21, 5).
            var records = Enumerable.Range(0, 5)
                .Select(i => _device.AddRecord(new DateTime(2026, 1, 1).AddMinutes(i), ((byte)1, (byte)i), ((byte)21, (byte)(5 - i))))
                .ToList();
            var events = new List<ReadRecordsEventArgs>();
            _executor.OnReadRecords += (sender, args) => events.Add(args);
            var file = new FileInfo(Path.GetTempFileName());
            // The file starts with 1000 zero bytes, so the equality assert below also shows the
            // read replaces the file's content instead of appending to it.
            File.WriteAllBytes(file.FullName, new byte[1000]);
            await ConnectAsync();

            var read = await _executor.OnReadRecordsAsyncCommand(file, CancellationToken.None);

            Assert.True(read.IsSuccess, read.Error);
            Assert.Equal(records.SelectMany(r => r), File.ReadAllBytes(file.FullName));
            // The device keeps no record once the read succeeds, so a successful read removes
            // them.
            Assert.Empty(_device.Records);
            // Progress runs from Initializing through three Transmiting steps of 40, 80 and 100 to
            // TransmittionEnd, with state and percentage joined by one space.
            Assert.Equal(
                new[] { "Initializing 0", "Transmiting 40", "Transmiting 80", "Transmiting 100", "TransmittionEnd 0" },
                events.Select(e => e.ReadRecordsState + " " + e.Percentage));
            file.Delete();
        }

        [Fact]
        public async Task FramesWithABadCrcAreFailedResults()
        {
            _device.AddRecord(new DateTime(2026, 1, 1));
            await ConnectAsync();
            // Corruption starts only after the connect, so the connect still succeeds and every
            // command after it gets bad frames.
            _device.CorruptCrc = true;
            var file = new FileInfo(Path.GetTempFileName());

            var none = CancellationToken.None;

            var results = new Result[]
            {
                await _executor.OnGetInternalStatus(none), await _executor.OnResetSentData(none), await _executor.OnResetReceivedData(none),
                await _executor.OnResetSentSms(none), await _executor.OnResetReceivedSms(none), await _executor.OnFormatMicroSd(none),
                await _executor.GetActualLlsIds(none), await _executor.OnReadRecordsAsyncCommand(file, none)
            };

            Assert.All(results, result => Assert.True(result.IsFailure));
            // The failed read leaves the single record on the device.
            Assert.Single(_device.Records);
            file.Delete();

            // one status frame of several broken: the read fails, with no part of the statuses
            _device.CorruptCrc = false;
            _device.CorruptStatusFrame = 1;
            // The whole status read fails with this exact message, even though only one frame is
            // broken.
            Assert.Equal("Invalid response. expected Status data", (await _executor.OnGetInternalStatus(none)).Error);
        }
    }
}
