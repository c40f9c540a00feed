using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using SerialPortWrapper;
using SerialPortWrapper.Response;
using Jalterex.Firmware;
using Jalterex.Firmware.Events;
using Jalterex.Functional;
using UI.Core.Communication.Commands;
using UI.Core.Communication.Commands.AdvancedCommands;
using UI.Core.Communication.Commands.StoreConfiguration;
using UI.Core.Communication.Interfaces;
using UI.Core.Communication.Responses;
using UI.Core.Communication.Responses.AdvancedResponses;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Utilities;
using UI.Core.Utilities.Firmware;

using static Jalterex.Functional.Functional;

namespace UI.Core.Communication.ConnectionManagers
{
    using static LinkOperations;

    public abstract class ConnectionManagerBase : IConnectionManager
    {
        #region - TransmissionEvents -

        private TransmissionEventHandler _onTransmissionStateChanged;
        public event TransmissionEventHandler OnTransmissionStateChanged
        {
            add => _onTransmissionStateChanged += value;
            remove => _onTransmissionStateChanged -= value;
        }

        #endregion

        public abstract ILink Link { get; }

        public abstract int Timeout { get; }

        public bool Connected => Link != null && Link.Connected;

        #region - Connection -

        private async Task<Result> InternalConnect(CancellationToken cancellationToken)
        {
            // 1. Connect to port
            var linkConnectResult = await Link.Connect(cancellationToken);

            if (!linkConnectResult)
            {
                LogManager.GetLogger(typeof(ConnectionManagerBase)).Info("Failed to connect to link");

                return Result.Failure();
            }

            // 2. Lock device
            var commandResult = await LockDeviceAsync(Link, Timeout, cancellationToken);

            return commandResult.Map(x => Result.Success()).AsyncReturn(Result.Failure());
        }

        // 1. Disconnects from port.
        // 2. Unlock device
        private async Task<Result> InternalDisconnect(CancellationToken cancellationToken)
        {
            Link.CloseResponseMonitoring();

            var commandResult = await UnlockDeviceAsync(Link, Timeout, cancellationToken);

            var disconnectResult = await Link.Disconnect(cancellationToken);

            return commandResult.Map(x => Result.Success()).AsyncReturn(Result.Failure());
        }

        #endregion

        #region - DeviceInfo -

        public virtual async Task<Result<DeviceInfo>> GetDeviceInfo(CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (!connectResult)
            {
                return Result.Failure<DeviceInfo>();
            }

            var deviceInfoResult = await GetDeviceInfoInternal(cancellationToken).ConfigureAwait(false);

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return deviceInfoResult;
        }

        private async Task<Result<DeviceInfo>> GetDeviceInfoInternal(CancellationToken cancellationToken)
        {
            var insertConfigurationCommand = new InfoCommand();

            var commandResult = await LockUnlockExecutionModeAsync(Link, insertConfigurationCommand, OperationType.Configuration, Timeout, cancellationToken);

            return commandResult.SelectMany(x => x.Select(MapToDeviceInfo));
        }

        public virtual async Task<Result<DeviceInfo>> GetDeviceInfoFromPort(string target, CancellationToken cancellationToken)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            var connectResult = await Connect(target, cancellationToken);

            if(!connectResult)
            {
                return connectResult;
            }

            var deviceInfoResult = await GetDeviceInfoFromPortInternal(target, cancellationToken).ConfigureAwait(false);

            var disconnectResult = await Disconnect(target, cancellationToken).ConfigureAwait(false);

            return deviceInfoResult;
        }

        private async Task<Result<DeviceInfo>> GetDeviceInfoFromPortInternal(string target, CancellationToken cancellationToken)
        {
            var insertConfigurationCommand = new InfoCommand();

            var commandResult = await LockUnlockExecutionModeAsync(Link, insertConfigurationCommand, OperationType.Configuration, Timeout, cancellationToken);

            return commandResult.SelectMany(x => x.Select(MapToDeviceInfo));
        }

        #endregion

        #region - ConnectDisconnect -

        #region - Classic -

        public async Task<Result<DeviceInfo>> Connect(string target, CancellationToken cancellationToken)
        {
            var connectResult = await Link.Connect(cancellationToken);
            var deviceInfoResult = await GetDeviceInfo(cancellationToken);

            return connectResult && deviceInfoResult;
        }

        public virtual async Task<Result> Disconnect(string target, CancellationToken cancellationToken)
        {
            return await Link.Disconnect(cancellationToken);
        }

        #endregion

        #endregion

        #region - Configuration -

        #region - Read -

        /// <summary>
        ///     Reads and provides stored device configuration / settings.
        /// </summary>
        public async Task<Result<List<ResponseValue>>> ReadConfiguration(CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (!connectResult)
            {
                return Result.Failure<List<ResponseValue>>();
            }

            var readConfigurationCommand = new ReadConfigurationCommand();

            var commandResult = await LockUnlockExecutionModeAsync(Link, readConfigurationCommand, OperationType.Configuration, Timeout, cancellationToken);

            var readCfgResult = commandResult.SelectMany(
                response => response
                    .Select(x => x as ResponseDefault)
                    .Select(x => x.As<ResponseDefault, ReadConfigurationResponse>())
                    .SelectMany(x => from list in x.ResponseValues select list));

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return readCfgResult;
        }

        #endregion

        #region - Write -

        /// <summary>
        ///     TrackItems that are present in report.
        /// </summary>
        public virtual async Task<Result> StoreConfiguration(List<ITrackItem> propertyEntries, CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (!connectResult)
            {
                return Result.Failure();
            }

            var setParameters = propertyEntries
                .Select(property => new SetParameter { Index = property.ParameterId, Value = property.Value })
                .ToList();

            var storeConfigCmd = new StoreConfigurationCommand
            {
                SetParameters = setParameters
            };

            var result = await LockUnlockExecutionModeAsync(Link, storeConfigCmd, OperationType.Configuration, Timeout, cancellationToken);

            var storeConfigResult = result
                .SelectMany(responseBase => responseBase.Select(x => x.As<ResponseBase, StoreConfigurationResponse>()))
                .SelectMany(storeConfigurationResponse => storeConfigurationResponse.Select(
                    response =>
                    {
                        var setParametersResponse = response.SetParametersResponse;

                        while (!Equals(setParametersResponse.IsWrittenTo, "1"))
                        {
                            cancellationToken.ThrowIfCancellationRequested();

                            var sendGetStatusCommandResult = SendCommandAndWaitForResponseAsync(
                                Link, new GetStatusCommand(), OperationType.Configuration, Timeout, cancellationToken);

                            var getStatusResponse = sendGetStatusCommandResult.SelectMany(x => x.As<ResponseBase, GetStatusResponse>());

                            if (!getStatusResponse.IsSuccess)
                            {
                                break;
                            }

                            setParametersResponse = getStatusResponse.Value.SetParametersResponse;
                        }
#if !DEBUG
                        var sendApplyParamCommandResult = SendCommandAndWaitForResponseAsync(
                          Link, new ApplyParametersCommand(), OperationType.Configuration, 30000, cancellationToken);
#endif
                        return setParameters;
                    }));

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return storeConfigResult.IsSuccess ? Result.Success() : Result.Failure();
        }

        #endregion

        #endregion

        #region - SIMOperations -

        public virtual async Task<Result<SimOperationInfo>> SimPinOperation(string port, string operationCode, string currentPin, string newPin, CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (!connectResult)
            {
                return Result.Failure<SimOperationInfo>();
            }

            var simOperationCommand = new SimOperationCommand
            {
                OpMode = operationCode,
                OpCode = currentPin,
                NewOpCode = newPin
            };

            var commandResult = await LockUnlockExecutionModeAsync(Link, simOperationCommand, OperationType.Configuration, Timeout, cancellationToken);

            var simPinOperationResult = commandResult
                .SelectMany(responseBase => responseBase.Select(x => x.As<ResponseBase, SimOperationResponse>()))
                .Select(
                    x => x.SelectMany(
                        response => x.Success(
                            response.SelectMany(y => y.SimOperationInfo.To<SimOperationInfo>())
                        ).Unpack(z => z)));

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return simPinOperationResult;
        }

        #endregion

        #region - KeywordOperations -

        #region - Classic -

        /// <param name="keyword">The Keyword.</param>
        /// <param name="keywordRepeat">The Keyword repeat.</param>
        public async Task<Result<KeywordInfo>> SetKeyword(string keyword, string keywordRepeat, CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (!connectResult)
            {
                return Result.Failure<KeywordInfo>();
            }

            var keywordCommand = new KeywordCommand
            {
                Password = keyword,
                PasswordRepeat = keywordRepeat
            };

            var commandResult = await LockUnlockExecutionModeAsync(Link, keywordCommand, OperationType.Configuration, Timeout, cancellationToken);

            var keywordResult = commandResult
                .SelectMany(responseBase => responseBase.Select(x => x.As<ResponseBase, KeywordResponse>()))
                .Select(
                     x => x.SelectMany(
                        response => x.Success(
                            response.SelectMany(y => y.KeywordInfo.To<KeywordInfo>())
                        ).Unpack(z => z)));

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);
            
            return keywordResult;
        }

        public async Task<Result<KeywordInfo>> EnterKeyword(string keyword, CancellationToken cancellationToken)
        {
            var connectResult = await Link.Connect(cancellationToken);

            if (!connectResult)
            {
                LogManager.GetLogger(typeof(ConnectionManagerBase)).Info("Failed to connect to link");

                return Result.Failure<KeywordInfo>();
            }

            var commandResult = await EnterPasswordAsync(Link, keyword, Timeout, cancellationToken);

            var keywordResult = commandResult
                 .SelectMany(x => x.Select(y => y.As<ResponseBase, KeywordResponse>()))
                 .Select(
                     responseMaybe => responseMaybe.SelectMany(
                        response => response.Success(
                            response.SelectMany(y => y.KeywordInfo.To<KeywordInfo>())
                        ).Unpack(x => x)));

            var disconnectResut = await Link.Disconnect(cancellationToken);
            return keywordResult;
        }

        public async Task<Result<KeywordInfo>> GetKeywordStatus(CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (!connectResult)
            {
                return Result.Failure<KeywordInfo>();
            }

            var keywordCommand = new KeywordCommand();

            var commandResult = await LockUnlockExecutionModeAsync(Link, keywordCommand, OperationType.Configuration, Timeout, cancellationToken);

            var keywordResult = commandResult
                .SelectMany(x => x.Select(y => y.As<ResponseBase, KeywordResponse>()))
                .Select(
                    responseMaybe => responseMaybe.SelectMany(
                        response => response.Success(
                            response.SelectMany(y => y.KeywordInfo.To<KeywordInfo>())
                        ).Unpack(x => x)));

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return keywordResult;
        }

        public async Task<Result<KeywordInfo>> GetKeywordStatus(string target, bool disableLog, CancellationToken cancellationToken)
        {
            var connectResult = await Link.Connect(cancellationToken);

            if (!connectResult)
            {
                LogManager.GetLogger(typeof(ConnectionManagerBase)).Info("Failed to connect to link");

                return Result.Failure<KeywordInfo>();
            }

            var keywordResult = await GetKeywordStatusInternal(cancellationToken);

            var disconnectResult = await Disconnect(target, cancellationToken);

            return keywordResult;
        }

        private async Task<Result<KeywordInfo>> GetKeywordStatusInternal(CancellationToken cancellationToken)
        {
            var keywordCommand = new KeywordCommand();

            var commandResult = await LockUnlockExecutionModeAsync(Link, keywordCommand, OperationType.Configuration, Timeout, cancellationToken);

            var keywordResult = commandResult
                .SelectMany(x => x.Select(y => y.As<ResponseBase, KeywordResponse>()))
                .Select(
                    responseMaybe => responseMaybe.SelectMany(
                        response => response.Success(
                            response.SelectMany(y => y.KeywordInfo.To<KeywordInfo>())
                        ).Unpack(x => x)));

            return keywordResult;
        }

        #endregion

        #region - Additional -

        public async Task<Result<KeywordInfo>> RemoveKeyword(CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (!connectResult)
            {
                return Result.Failure<KeywordInfo>();
            }

            var keywordCommand = new KeywordCommand();

            var commandResult = await LockUnlockExecutionModeAsync(Link, keywordCommand, OperationType.Configuration, Timeout, cancellationToken);

            var keywordResult = commandResult
                .SelectMany(x => x.Select(y => y.As<ResponseBase, KeywordResponse>()))
                .Select(
                    response => response.SelectMany(
                        y => y.Success(
                            response.SelectMany(z => z.KeywordInfo.To<KeywordInfo>())
                        ).Unpack(x => x)));

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return keywordResult;
        }

        public async Task<Result<KeywordInfo>> ChangeKeyword(string oldKeyword, string newKeyword, CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (!connectResult)
            {
                return Result.Failure<KeywordInfo>();
            }

            var keywordCommand = new KeywordCommand
            {
                Password = oldKeyword,
                PasswordRepeat = oldKeyword,
                NewPassword = newKeyword,
                NewPasswordRepeat = newKeyword
            };

            var commandResult = await LockUnlockExecutionModeAsync(Link, keywordCommand, OperationType.Configuration, Timeout, cancellationToken);

            var keywordResult = commandResult
                .SelectMany(x => x.Select(y => y.As<ResponseBase, KeywordResponse>()))
                .Select(
                    x => x.SelectMany(
                        response => x.Success(
                            response.SelectMany(y => y.KeywordInfo.To<KeywordInfo>())
                        ).Unpack(z => z)));

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return keywordResult;
        }

        #endregion

        #region - UnlockDevice -

        public async Task<Result<string>> GetUnlockCode(string target, CancellationToken cancellationToken)
        {
            var connectResult = await Connect(target, cancellationToken);

            if (!connectResult)
            {
                return connectResult;
            }

            var unlockCodeResult = await LockDeviceOperationFactory
                .UnlockCodeProcessor()
                .UnlockCodeProcess(this, cancellationToken);

            var disconnectResult = await Disconnect(target, cancellationToken).ConfigureAwait(false);

            return unlockCodeResult;
        }

        public async Task<Result<KeywordInfo>> UnlockDevice(string code, CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (!connectResult)
            {
                return Result.Failure<KeywordInfo>();
            }

            var keywordCommand = new KeywordCommand
            {
                Password = "unlock",
                PasswordRepeat = "unlock",
                ResetCode = code
            };

            var commandResult = await LockUnlockExecutionModeAsync(Link, keywordCommand, OperationType.Configuration, Timeout, cancellationToken);

            var unlockResult = commandResult
               .SelectMany(x => x.Select(y => y.As<ResponseBase, KeywordResponse>()))
               .Select(
                   x => x.SelectMany(
                        response => x.Success(
                            response.SelectMany(y => y.KeywordInfo.To<KeywordInfo>())
                        ).Unpack(z => z)));

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);

            return unlockResult;
        }

        #endregion

        #endregion

        #region - Functions -

        #region - ResetToDefault -

        public virtual async Task<Result> ResetToDefault(CancellationToken cancellationToken)
        {
            LogManager.GetLogger(typeof(ConnectionManagerBase)).Debug("DefaultValuesParameter: " + ReadOperations.DefaultValuesParameter);

            var result = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (!result)
            {
                return Result.Failure();
            }

            var setDefaultParam = new SetParameter
            {
                Index = ReadOperations.DefaultValuesParameter,
                Value = "1"
            };

            var writeCommand = new StoreConfigurationCommand
            {
                SetParameters = new List<SetParameter> { setDefaultParam }
            };

            var defResult = await SendCommandAsync(Link, writeCommand, OperationType.Configuration, Timeout, cancellationToken);

            if (!defResult)
            {
                return result;
            }

            var getStatsCommandResult = SendCommandAndWaitForResponseAsync(
                Link, new GetStatusCommand(), OperationType.Configuration, Timeout, cancellationToken);

            var getStatsResponse = getStatsCommandResult.Select(x => x.As<ResponseBase, GetStatusResponse>());

            var getStatusResult = getStatsResponse.Select(
                getStatus => getStatus
                    .SelectMany(
                        x => from setParameter in x.SetParametersResponse.SetParameters
                             where setParameter.Index == ReadOperations.DefaultValuesParameter
                             where setParameter.Status.Equals("1")
                             select setParameter)
                    .ToList());

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);
            
            return result;
        }

        #endregion

        #region - ReadRecords -

        /// <summary>
        /// ReadRecords
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="fileInfo"></param>
        /// <param name="token"></param>
        public async Task<Result> ReadRecords(string port, FileInfo fileInfo, CancellationToken token)
        {
            await InternalConnect(token).ConfigureAwait(false);

            var cmd = new GetInfoDataCommand();

            var result = await LockUnlockExecutionModeAsync(Link, cmd, OperationType.Operation, 0, token);

            using (var reader = new Reader())
            {
                reader.SerialPortManager = Link;
                reader.Timeout = Timeout;
                reader.FileInfo = fileInfo;
                await reader.StartRead();
            }

            var disconnectResult = await InternalDisconnect(token).ConfigureAwait(false);

            return disconnectResult;
        }

        #endregion

        #region - UpdateFirmware -

        /// <summary>
        /// UpdateFirmware
        /// </summary>	
        /// <param name="imei">The device IMEI.</param>
        /// <param name="version">The firmware version.</param>
        /// <param name="fileInfo">The hex file path.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        public async Task<Result> UpdateFirmware(string imei, string version, FileInfo fileInfo, CancellationToken cancellationToken)
        {
            var getInfoDataResult = await GetDeviceInfo(cancellationToken);

            var getInfoData = getInfoDataResult
                .Select(x => new { IsBootLoader = x.bootLoaderVersion.Equals("BL"), x.imei });

            var basePacketData = new BasePacketData();

            getInfoData.If(
                x => x.IsBootLoader == false,
                x => basePacketData.SetCurrentIMEI(x.imei));

            using (var worker = new FirmwareUpdater(fileInfo.FullName, basePacketData))
            {
                var updateFirmwareResult = await worker.UpdateFirmware(
                   Link, null, basePacketData, cancellationToken,
                   evt =>
                   {
                       var transmission = _onTransmissionStateChanged;
                       transmission?.Invoke(evt);
                   });

                cancellationToken.ThrowIfCancellationRequested();

                return updateFirmwareResult.ReThrowFatal();
            }
        }

        #endregion

        #region - Internal device status -

        public async Task<Result<List<ResponseValue>>> GetInternalDeviceStatus(CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (!connectResult)
            {
                return Result.Failure<List<ResponseValue>>();
            }

            var readInternalDeviceStatusResult = await LockUnlockExecutionModeAsync(
                Link,
                new ReadInternalDeviceStatusCommand(),
                OperationType.Configuration,
                Timeout,
                cancellationToken);

            var propertiesResult = readInternalDeviceStatusResult
                .SelectMany(x => x)
                .Select(x => x.As<ResponseBase, ReadConfigurationResponse>())
                .Select(x => x.Success<List<ResponseValue>, ReadConfigurationResponse>(y => y.ResponseValues));

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);
            
            return propertiesResult;
        }

        #endregion

        #region - Microsd -

        public virtual async Task<Result> FormatMicroSd(CancellationToken cancellationToken)
        {
            var connectResult = await InternalConnect(cancellationToken).ConfigureAwait(false);

            if (!connectResult)
            {
                return Result.Failure();
            }

            var sendCommandResult = SendCommandAndWaitForResponseAsync(
                Link, new MicroSdFormatCommand(), OperationType.Configuration, 40000, cancellationToken: cancellationToken);

            var formatMicroSd = sendCommandResult
                .SelectMany(x => x.As<ResponseBase, MicroSdFormatResponse>());

            var disconnectResult = await InternalDisconnect(cancellationToken).ConfigureAwait(false);
            
            return formatMicroSd.IsSuccess ? Result.Success() : Result.Failure();
        }

        #endregion

        #endregion
    }
}
