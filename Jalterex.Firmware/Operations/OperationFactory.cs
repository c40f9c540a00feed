/*
 * Runs one operation behind a cancellation check and, only when it succeeds, raises
 * OnTransmissionStateChanged with the caller's state so listeners can follow the firmware transfer
 * step by step. Both overloads behave alike, and the generic one passes the operation's value
 * through unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Jalterex.Firmware.Conventions;
using Jalterex.Firmware.Events;
using Jalterex.Functional;

namespace Jalterex.Firmware.Operations
{
    internal class OperationFactory
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(OperationFactory));

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check even when nobody has
        /// subscribed.
        /// </summary>
        public event TransmissionEventHandler OnTransmissionStateChanged = delegate { };

        public async Task<Result> Execute(IOperation operation, TransmissionState onSuccess, CancellationToken cancellationToken)
        {
            Log.DebugFormat("Started {0}", operation.GetType());

            // Cancellation is checked only before the operation starts; a canceled token yields a
            // failure without running it or raising the event.
            if (cancellationToken.IsCancellationRequested)
                return Result.Fail("Canceled");

            var result = await operation.Execute(cancellationToken);

            if (result.IsSuccess)
            {
                Log.DebugFormat("State: {0}", onSuccess);
                OnTransmissionStateChanged(null, new TransmissionEventArgs(onSuccess, TransmissionType.Firmware, 0));
            }
            Log.DebugFormat("Completed {0}", operation.GetType());
            return result;
        }

        public async Task<Result<T>> Execute<T>(IOperation<T> operation, TransmissionState onSuccess, CancellationToken cancellationToken)
        {
            Log.DebugFormat("Started {0}", operation.GetType());

            if (cancellationToken.IsCancellationRequested)
                return Result.Fail<T>("Canceled");

            var result = await operation.Execute(cancellationToken);

            if (result.IsSuccess)
                OnTransmissionStateChanged(null, new TransmissionEventArgs(onSuccess, TransmissionType.Firmware, 0));

            Log.DebugFormat("Completed {0}", operation.GetType());
            return result;
        }
    }
}
