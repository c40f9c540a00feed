/*
 * Sends the three reset commands to the device, each as one write-then-read exchange. Each public
 * method takes the shared _semaphore so only one exchange runs at a time. It builds an FMBX
 * command with an empty payload, writes it through Link, then reads the reply with
 * AdvancedReadInternal using the ids of the command just sent. The reply must be valid and carry
 * the matching Ack command id, otherwise the Result fails with "Invalid response. Expected Ack".
 */
namespace UI.Core.Communication.ConnectionManagers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using SerialPortWrapper.Commands;
    using SerialPortWrapper.Interfaces;
    using SerialPortWrapper.Response;

    using Jalterex.Functional;

    using UI.Core.Communication.Commands.AdvancedCommands;
    using UI.Core.Communication.Interfaces;
    using UI.Core.Communication.Responses.AdvancedResponses;

    public abstract partial class ConnectionManagerBase : IConnectionManager
    {
        #region Advanced commands
        /// <summary>
        /// reset received data
        /// </summary>
        public async Task<Result> ResetReceivedData(CancellationToken cancellationToken)
        {
            // Held until the reply has been read, so another caller cannot write in between and
            // pick up this reply.
            await _semaphore.WaitAsync();
            try
            {
                var command = CommandFactory.CreateCommand(ProtocolId.FMBX, CommandId.ResetReceivedData, new byte[0]).ToResult("Invalid command");
                // The read runs only if the write succeeded; Ensure then turns an invalid reply or
                // a wrong command id into a failed Result.
                return await Link.WriteAsync(command.Value, cancellationToken)
                   .OnSuccess(() => this.AdvancedReadInternal(command.Value.ProtocolId, command.Value.RequestId, cancellationToken))
                   .Ensure(response => response.IsValid && response.CommandId == CommandId.ResetReceivedDataAck, "Invalid response. Expected Ack");
            }
            finally
            {
                // Released in finally, so an exception or a cancellation does not leave the
                // semaphore taken and block every later command.
                _semaphore.Release();
            }
        }

        /// <summary>
        /// reset sent sms
        /// </summary>
        public async Task<Result> ResetSentSms(CancellationToken token)
        {
            await _semaphore.WaitAsync();
            try
            {
                var command = CommandFactory.CreateCommand(ProtocolId.FMBX, CommandId.ResetSentSms, new byte[0]).ToResult("Invalid command");
                return await Link.WriteAsync(command.Value, token)
                   .OnSuccess(() => this.AdvancedReadInternal(command.Value.ProtocolId, command.Value.RequestId, token))
                   .Ensure(response => response.IsValid && response.CommandId == CommandId.ResetSentSmsAck, "Invalid response. Expected Ack");
            }
            finally
            {
                _semaphore.Release();
            }
        }
        /// <summary>
        /// reset received sms
        /// </summary>
        public async Task<Result> ResetReceivedSms(CancellationToken token)
        {
            await _semaphore.WaitAsync();
            try
            {
                var command = CommandFactory.CreateCommand(ProtocolId.FMBX, CommandId.ResetReceivedSms, new byte[0]).ToResult("Invalid command");
                // Same exchange as ResetReceivedData, but checked against ResetReceivedSmsAck.
                return await Link.WriteAsync(command.Value, token)
                   .OnSuccess(() => this.AdvancedReadInternal(command.Value.ProtocolId, command.Value.RequestId, token))
                   .Ensure(response => response.IsValid && response.CommandId == CommandId.ResetReceivedSmsAck, "Invalid response. Expected Ack");
            }
            finally
            {
                _semaphore.Release();
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// advanced read
        /// </summary>
        private async Task<Result<AdvancedResponse>> AdvancedReadInternal(byte[] protocolId, byte[] requestId, CancellationToken cancellationToken)
        {
            // Bounds the read by the subclass Timeout, for example 10000 for SerialPortManager or
            // 15000 for BlueToothManager. It then converts the raw ResponseBase to an
            // AdvancedResponse with GetAdvancedResponse, and each stage that fails gives its own
            // message.
            return await ResultTimeoutExtension.ExecuteWithTimeout(token => Link.ReadAsync(protocolId, requestId, token), Timeout, "Read timeout", cancellationToken)
                .ToResult("Failed to get statuses")
                .OnSuccess<ResponseBase, AdvancedResponse>(GetAdvancedResponse)
                .ToResult("Invalid response");
        }
        #endregion
    }
}
