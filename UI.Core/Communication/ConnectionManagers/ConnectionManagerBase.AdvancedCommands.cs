/*
 * Sends four device commands over the shared link. Each method builds an FMBX command with an
 * empty payload and writes it. It then reads the reply matched by protocol and request id, and
 * checks that the reply is valid and, in most methods, that it carries the expected command id.
 * Status data takes several packets: the first reply is an ack that gives the count of follow-up
 * packets, and each packet is parsed and appended in turn. Every method holds the shared semaphore
 * for its whole exchange and passes back the first failure in its Result chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using SerialPortWrapper;
using SerialPortWrapper.Interfaces;
using SerialPortWrapper.Response;
using Jalterex.Functional;
using UI.Core.Communication.Commands;
using UI.Core.Communication.Commands.AdvancedCommands;
using UI.Core.Communication.Interfaces;
using UI.Core.Communication.Responses;
using UI.Core.Communication.Responses.AdvancedResponses;

namespace UI.Core.Communication.ConnectionManagers
{
    public abstract partial class ConnectionManagerBase : IConnectionManager
    {
        /// <summary>
        /// Returns the status values from every follow-up packet in arrival order, or the first
        /// error from the write, the ack, the packet count or any packet.
        /// </summary>
        public async Task<Result<List<ResponseValue>>> GetStatusDataAsync(CancellationToken cancellationToken)
        {
            // Held across the ack and all follow-up reads so another command cannot write or read
            // on the link in the middle of this multi-packet exchange.
            await _semaphore.WaitAsync();
            try
            {
                var command = CommandFactory.CreateCommand(ProtocolId.FMBX, CommandId.GetStatusData, new byte[0])
                                            .ToResult("Invalid command");

                // The read runs only after a successful write, and a reply that is not IsValid
                // turns the chain into a failure with the given message.
                var ackResult = await Link.WriteAsync(command.Value, cancellationToken)
                                        .OnSuccess(async () =>
                                               await AdvancedReadInternal(command.Value.ProtocolId, command.Value.RequestId,
                                                                          cancellationToken))
                                        .Ensure(response => response.IsValid, "Invalid response. expected Ack");

                if(ackResult.IsFailure)
                {
                    return Result.Fail<List<ResponseValue>>(ackResult.Error);
                }

                // The ack itself carries no status values; it only tells how many further packets
                // to read.
                var expectedPackets = GetAdditionalResponsesCount(ackResult.Value);

                if(expectedPackets.IsFailure)
                {
                    return Result.Fail<List<ResponseValue>>(expectedPackets.Error);
                }

                Log.DebugFormat("Expected packets: {0}", expectedPackets.Value);

                var responseValues = new List<ResponseValue>();

                // For example, a count of 3 makes three reads with the same protocol and request
                // id; a count of 0 skips the loop and returns an empty list.
                for(var i = 0; i < expectedPackets.Value; ++i)
                {
                    var packet = await AdvancedReadInternal(command.Value.ProtocolId, command.Value.RequestId, cancellationToken)
                        .Ensure(response => response.IsValid, "Invalid response. expected Status data")
                        .OnSuccess(GetStatusData)
                        .OnSuccess(values => responseValues = responseValues.Concat(values).ToList());

                    // A failed packet returns at once, and the values gathered from earlier
                    // packets are discarded.
                    if(packet.IsFailure)
                    {
                        return Result.Fail<List<ResponseValue>>(packet.Error);
                    }
                }


                return Result.Ok(responseValues);
            }
            finally
            {
                // Released in finally so that an early return or exception cannot leave the
                // semaphore held and block every later command.
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Succeeds only when the reply is valid and its command id is FormatSdAck; nothing else
        /// from the reply is returned.
        /// </summary>
        public async Task<Result> FormatSdCardAsync(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();
            try
            {
                var formatCommand
                    = CommandFactory.CreateCommand(ProtocolId.FMBX, CommandId.FormatSdCard, new byte[0]).ToResult("Invalid command");

                return await Link.WriteAsync(formatCommand.Value, cancellationToken)
                                 .OnSuccess(async () =>
                                            await
                                            AdvancedReadInternal(formatCommand.Value.ProtocolId,
                                                                 formatCommand.Value.RequestId, cancellationToken))
                                 .Ensure(response => response.IsValid && response.CommandId == CommandId.FormatSdAck, "Invalid response. Expected Ack");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Returns the raw payload of a valid RequestLlsResponse reply without parsing it.
        /// </summary>
        public async Task<Result<byte[]>> GetActualLlsIds(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();
            try
            {
                var request = CommandFactory.CreateCommand(ProtocolId.FMBX, CommandId.RequestLlsIds, new byte[0])
                                            .ToResult("Invalid command");

                var response = await Link.WriteAsync(request.Value, cancellationToken)
                                         .OnSuccess(async () =>
                                                    await
                                                    AdvancedReadInternal(request.Value.ProtocolId,
                                                                         request.Value.RequestId, cancellationToken))
                                         .Ensure(
                                                 advancedResponse => advancedResponse.IsValid &&
                                                              advancedResponse.CommandId == CommandId.RequestLlsResponse,
                                                 "Invalid response. Expected lls data");

                // Unwraps the reply's payload into a byte-array result, and passes the chain's
                // error through unchanged on failure.
                if(response.IsSuccess)
                {
                    return Result.Ok(response.Value.Payload);
                }

                return Result.Fail<byte[]>(response.Error);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Uses the same write-then-ack pattern as the SD card format, but expects ResetSentDataAck
        /// as the reply's command id.
        /// </summary>
        public async Task<Result> ResetSentData(CancellationToken cancellationToken)
        {
            await _semaphore.WaitAsync();
            try
            {
                var request = CommandFactory.CreateCommand(ProtocolId.FMBX, CommandId.ResetSentData, new byte[0])
                                            .ToResult("Invalid command");

                return await Link.WriteAsync(request.Value, cancellationToken)
                                 .OnSuccess(async () =>
                                            await
                                            AdvancedReadInternal(request.Value.ProtocolId, request.Value.RequestId,
                                                                 cancellationToken))
                                 .Ensure(response => response.IsValid && response.CommandId == CommandId.ResetSentDataAck
                                         , "Invalid response. Expected Ack");

            }
            finally
            {
                _semaphore.Release();
            }
        }
    }
}
