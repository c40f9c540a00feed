/*
 * Reads stored records from a device into a file and runs a firmware update over the same link.
 * Both methods wait on the shared _semaphore first and release it in finally. ReadRecords asks for
 * the total record count, then loops: it requests a batch, writes its payload through
 * RecordsFileWriter and tells the device to remove the records it has read. The loop stops when a
 * batch reply has no payload or when any step fails. UpdateFirmware hands the link's stream to a
 * FirmwareUpdater. Both methods pass the helper's transmission-state events to this manager's
 * subscribers and detach them again in finally.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using SerialPortWrapper.Response;
using Jalterex.Firmware;
using Jalterex.Firmware.Conventions;
using Jalterex.Firmware.Events;
using Jalterex.Functional;
using UI.Core.Communication.Commands;
using UI.Core.Communication.Commands.AdvancedCommands;
using UI.Core.Communication.Interfaces;
using UI.Core.Communication.Responses.AdvancedResponses;
using UI.Core.Helpers;

namespace UI.Core.Communication.ConnectionManagers
{
    public abstract partial class ConnectionManagerBase : IConnectionManager
    {
        public virtual async Task<Result> ReadRecords(string imei, string imeiCode, FileInfo fileInfo, CancellationToken token)
        {
            // The slot is taken before the try, so the finally only releases a slot that this call
            // actually holds.
            await _semaphore.WaitAsync();

            try
            {
                OnTransmissionStateChanged?.Invoke(this, new TransmissionEventArgs(TransmissionState.Processing, TransmissionType.Receive, 0));

                var totalRecordsCommand = CommandFactory
                    .CreateCommand(ProtocolId.FMBX, CommandId.GetTotalRecordsCount, new byte[0])
                    .ToResult("Invalid command", Log);

                // The reply is read with the command's own protocol and request id. This first
                // reply must be an Ack. The count itself arrives in a second reply, which is read
                // next.
                var readRecordsCountResult = await Link.WriteAsync(totalRecordsCommand.Value, token).OnSuccess(() => AdvancedReadInternal(totalRecordsCommand.Value.ProtocolId, totalRecordsCommand.Value.RequestId, token)).Ensure(r => r.IsValid && r.CommandId == CommandId.Ack, "Invalid response. Expected Ack.");

                if (readRecordsCountResult.IsFailure)
                {
                    Log.ErrorFormat("Failed to read records. Error: {0}", readRecordsCountResult.Error);
                    OnTransmissionStateChanged?.Invoke(this, new TransmissionEventArgs(TransmissionState.Failed, TransmissionType.Receive, 0));
                    return Result.Fail(readRecordsCountResult.Error);
                }

                // The count is decoded from the payload as an unsigned 32-bit value and is later
                // passed to RecordsFileWriter.
                var recordsCount = 0L;
                var totalRecordsCountResult = await AdvancedReadInternal(totalRecordsCommand.Value.ProtocolId, totalRecordsCommand.Value.RequestId, token)
                    .Ensure(r => r.IsValid && r.CommandId == CommandId.TotalRecordsCount, "Invalid response. Expected total records count.")
                    .OnSuccess(r => recordsCount = SerialPortWrapper.EndianBitConverter.ToUInt32(r.Payload));

                if (totalRecordsCountResult.IsFailure)
                {
                    Log.ErrorFormat("Failed to read records. Error: {0}", totalRecordsCountResult.Error);
                    OnTransmissionStateChanged?.Invoke(this, new TransmissionEventArgs(TransmissionState.Failed, TransmissionType.Receive, 0));
                    return Result.Fail(totalRecordsCountResult.Error);
                }

                Log.DebugFormat("--> Total records received {0}", totalRecordsCountResult.Value);

                var writer = new RecordsFileWriter(fileInfo, recordsCount);
                try
                {
                    // The writer's state changes reach the same subscribers. The handler is
                    // removed in finally, so the writer does not keep it after this call ends.
                    writer.OnTransmissionStateChanged += OnTransmissionStateChanged;
                    do
                    {
                        var advancedCommand = CommandFactory.CreateCommand(ProtocolId.FMBX, CommandId.GetRecords, new byte[0]).ToResult("Invalid command");

                        var readRecordsResult = await Link.WriteAsync(advancedCommand.Value, token)
                        .OnSuccess(() => AdvancedReadInternal(advancedCommand.Value.ProtocolId, advancedCommand.Value.RequestId, token))
                        .Ensure(resp => resp.IsValid && resp.CommandId == CommandId.Ack, "Invalid response. Expected Ack.");

                        if (readRecordsResult.IsFailure)
                        {
                            Log.ErrorFormat("Failed to read records. Error: {0}", readRecordsResult.Error);
                            // The file is saved even when a step fails, so batches that were
                            // already written are kept on disk.
                            writer.Save();
                            return Result.Fail(readRecordsResult.Error);
                        }

                        // An Ack with a payload length of zero ends the loop. It means there are
                        // no more records, so the file is saved and the result is Ok.
                        if (readRecordsResult.Value.PayloadLength == 0)
                        {
                            writer.Save();
                            return Result.Ok();
                        }

                        var removeCommand = CommandFactory
                            .CreateCommand(ProtocolId.FMBX, CommandId.RemoveReadRecords, new byte[0])
                            .ToResult("Invalid command");

                        // A second reply under the same request id must be RecordsData. Its
                        // payload is written to the file before RemoveReadRecords is sent, and the
                        // device must then answer with an Ack. Any failure along this chain skips
                        // the remaining steps.
                        var removeRecordsResult = await AdvancedReadInternal(advancedCommand.Value.ProtocolId, advancedCommand.Value.RequestId, token)
                            .Ensure(resp => resp.CommandId == CommandId.RecordsData, "Invalid response. Expected Records data.")
                            .OnSuccess(resp => writer.Write(resp.Payload))
                            .OnSuccess(_ => Link.WriteAsync(removeCommand.Value, token))
                            .OnSuccess(() => AdvancedReadInternal(removeCommand.Value.ProtocolId, removeCommand.Value.RequestId, token))
                            .Ensure(resp => resp.IsValid && resp.CommandId == CommandId.Ack, "Failed to remove read records");

                        if (removeRecordsResult.IsFailure)
                        {
                            Log.ErrorFormat("Failed to read records. Error: {0}", removeRecordsResult.Error);
                            writer.Save();
                            return Result.Fail(removeRecordsResult.Error);
                        }

                    } while (true);
                }
                finally
                {
                    writer.OnTransmissionStateChanged -= OnTransmissionStateChanged;
                }
            }
            finally
            {
                // The semaphore is released on every exit, including the early returns and any
                // exception.
                _semaphore.Release();
            }
        }

        public virtual async Task<Result> UpdateFirmware(string imei, string imeiCode, string version, FileInfo fileInfo, CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();

            // The updater is declared outside the try so that finally can detach its handler. It
            // stays null if the constructor throws.
            FirmwareUpdater updater = null;

            try
            {
                // The updater works directly on Link.Stream and does not go through
                // CommandFactory.
                updater = new FirmwareUpdater(imei, version, fileInfo, Link.Stream, DeviceType.FMB);
                updater.OnTransmissionStateChanged += OnTransmissionStateChanged;

                // The await sits inside the try, so the semaphore stays held until the whole
                // update has finished.
                return await updater.Update(cancellationToken);
            }
            finally
            {
                if (updater != null)
                {
                    updater.OnTransmissionStateChanged -= OnTransmissionStateChanged;
                }

                _semaphore.Release();
            }
        }
    }
}
