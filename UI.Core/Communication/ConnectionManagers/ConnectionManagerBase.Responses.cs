using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using log4net;
using SerialPortWrapper.Interfaces;
using SerialPortWrapper.Response;
using Jalterex.Firmware.Events;
using UI.Core.Communication.Commands;
using UI.Core.Communication.Commands.AdvancedCommands;
using UI.Core.Communication.Commands.StoreConfiguration;
using UI.Core.Communication.Interfaces;
using UI.Core.Communication.Responses;
using UI.Core.Communication.Responses.AdvancedResponses;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers;
using Jalterex.Functional;
using Jalterex.WPF.Base;
using System.Threading;

namespace UI.Core.Communication.ConnectionManagers
{
    public abstract partial class ConnectionManagerBase : IConnectionManager
    {
        // _semaphore is used to synchronize multiple requests
        private readonly AsyncSemaphore _semaphore = new AsyncSemaphore(1);

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private Jalterex.Firmware.Events.TransmissionEventHandler TransmitionHandler = delegate { };

        public abstract ILink Link { get; }

        /// <summary>
        /// Succeeds only if the reply text contains "&lt;CFG_CONNECT&gt;\r". Takes no _semaphore,
        /// so it can run inside Connect(target), which holds it.
        /// </summary>
        public async Task<Result> Connect(CancellationToken cancellationToken)
        {
            return await Link.WriteAsync(new ConnectCommand(), cancellationToken)
                .OnSuccess(() => ResultTimeoutExtension.ExecuteWithTimeout<ResponseBase>(
                        t => Link.ReadAsync(t, null), Timeout, "Connect command timeout", cancellationToken)
                    .ToResult("Failed to get connect response", Log))
                .Ensure(x => x.ResponseText.Contains("<CFG_CONNECT>\r"), "Bad connect response");
        }

        /// <summary>
        /// Only writes the command; no reply is read or checked.
        /// </summary>
        public async Task<Result> Disconnect(CancellationToken cancellationToken)
        {
            return await Link.WriteAsync(new DisconnectCommand(), cancellationToken);
        }

        private Result<List<ResponseValue>> GetStatusData(AdvancedResponse response)
        {
            var dataResponse = new StatusDataResponse(response.Bytes);

            return Result.Ok(dataResponse.GetValues());
        }

        private Result<int> GetAdditionalResponsesCount(AdvancedResponse response)
        {
            var ackResponse = new AckResponse(response.Bytes);

            return Result.Ok(ackResponse.AdditionalResponses);
        }

        /// <summary>
        /// Frames shorter than 14 bytes are returned as None before AdvancedResponse parses them,
        /// and callers turn None into a failure.
        /// </summary>
        private Maybe<AdvancedResponse> GetAdvancedResponse(ResponseBase response)
        {
            return response.Bytes.Length < 14
                ? (Maybe<AdvancedResponse>) null
                : new AdvancedResponse(response.Bytes);
        }

        /// <summary>
        /// Like EvaluateResponse and GetInfoValues, this wraps the raw bytes in a typed response. A
        /// null response fails as "Conversion failed".
        /// </summary>
        private Maybe<SimOperationInfo> GetSimOperationInfoValues(ResponseBase response)
        {
            return response
                .ToResult().OnSuccess(responseDefault => new SimOperationResponse(responseDefault.Bytes))
                .Ensure(infoResponse => infoResponse != null, "Conversion failed")
                .OnSuccess(infoResponse => infoResponse.GetResponseValues());
        }

        private Maybe<KeywordInfo> EvaluateResponse(ResponseBase response)
        {
            return response
                .ToResult().OnSuccess(responseDefault => new KeywordResponse(responseDefault.Bytes))
                .Ensure(infoResponse => infoResponse != null, "Conversion failed")
                .OnSuccess(infoResponse => infoResponse.GetResponseValues());
        }

        private Maybe<DeviceInfo> GetInfoValues(ResponseBase response)
        {
            return response
                .ToResult().OnSuccess(responseDefault => new InfoResponse(responseDefault.Bytes))
                .Ensure(infoResponse => infoResponse != null, "Conversion failed")
                .OnSuccess(infoResponse => infoResponse.GetResponseValues());
        }

        /// <summary>
        /// Only a ResponseDefault is accepted; any other ResponseBase subtype fails as "Corrupted
        /// response". ToPowerSources reuses this parser.
        /// </summary>
        private Maybe<List<ResponseValue>> GetParameters(ResponseBase response)
        {
            return response
                .ToResult().OnSuccess(response => response as ResponseDefault).Ensure(responseDefault => responseDefault != null, "Corrupted response")
                .OnSuccess(responseDefault => new ReadConfigurationResponse(responseDefault.Bytes))
                .Ensure(readConfigurationResponse => readConfigurationResponse != null, "Conversion failed")
                .OnSuccess(readConfigurationResponse => readConfigurationResponse.GetResponseValues());
        }

        /// <summary>
        /// Takes the first reply value and parses it as an int. For example, a value of 3 gives 3,
        /// which is then compared with the batch's ParameterCount.
        /// </summary>
        private Result<int> GetSetParametersValue(ResponseBase response)
        {
            return response
            .ToResult().OnSuccess(responseDefault => new SetParametersResponse(responseDefault.Bytes))
            .Ensure(setParametersResponse => setParametersResponse != null, "Conversion failed")
            .OnSuccess(setParametersResponse => setParametersResponse.GetResponseValues().ToResult("No response"))
            .OnSuccess(responseValues => responseValues.FirstOrDefault().Value)
            .OnSuccess(value => int.Parse(value.ToString()));
        }

        /// <summary>
        /// Same shape as GetSetParametersValue. Callers treat 0 as a successful store.
        /// </summary>
        private Result<int> GetStoreConfigurationValue(ResponseBase response)
        {
            return response
            .ToResult().OnSuccess(responseDefault => new StoreConfigurationResponse(responseDefault.Bytes))
            .Ensure(storeConfigurationResponse => storeConfigurationResponse != null, "Conversion failed")
            .OnSuccess(storeConfigurationResponse => storeConfigurationResponse.GetResponseValues().ToResult("No response"))
            .OnSuccess(responseValues => responseValues.FirstOrDefault().Value)
            .OnSuccess(value => int.Parse(value.ToString()));
        }

        /// <summary>
        /// This is the OnFailure step of Connect(target), so a failed connect sequence does not
        /// leave the port open.
        /// </summary>
        private void CloseConnectionOnFailure()
        {
            Link.CloseConnection();
        }

        /// <summary>
        /// Lets the result of a write be chained with OnSuccess where a Task&lt;Result&gt; step is
        /// expected, as after EnableLogCommand in GetUnlockCode.
        /// </summary>
        private Task<Result> GetDefaultSuccess()
        {
            return Task.FromResult(Result.Ok());
        }

        // The power sources reply is read as id:value lines, like the configuration reply.
        private Result<List<ResponseValue>> ToPowerSources(ResponseBase response)
        {
            return GetParameters(response).ToResult("Invalid power sources response", Log);
        }
    }
}
