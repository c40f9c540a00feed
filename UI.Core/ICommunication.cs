using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SerialPortWrapper;
using SerialPortWrapper.Response;
using UI.Core.Communication;
using UI.Core.Factory.DynamicProperties;
using UI.Core.MvvmBuilder.Interfaces;
using Jalterex.Functional;

namespace UI.Core
{
    /// <summary>
    /// Main UI communication interface.
    /// </summary>
    public interface ICommunication : IDeviceInfo, ISecurity, IInternalStatus
    {
        /// <summary>
        /// Connected device instance.
        /// </summary>
        ConnectedDevice ConnectedDevice { get; set; }
        /// <summary>
        /// Asynchronously gets connected device info from port
        /// </summary>
        /// <param name="port">Port name in which device is connected. If port is null or empty will return warning</param>
        /// <param name="connectionType"><see cref="ConnectionType"/></param>
        /// <param name="cancellationToken"><seealso cref="CancellationToken"/></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<DeviceInfo>> OnGetDeviceInfoFromPort(string port, ConnectionType connectionType, CancellationToken cancellationToken);
        /// <summary>
        /// Asynchronously connect to device.
        /// </summary>
        /// <param name="cancellationToken"><seealso cref="CancellationToken"/></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<DeviceInfo>> OnConnectAsyncCommand(CancellationToken cancellationToken);
        /// <summary>
        /// Asynchronously disconnect from device.
        /// </summary>
        /// <param name="cancellationToken"><seealso cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> OnDisconnectAsyncCommand(CancellationToken cancellationToken);
        /// <summary>
        /// Asynchronously reads device configuration.
        /// </summary>
        /// <param name="cancellationToken"><seealso cref="CancellationToken"/></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<List<ResponseValue>>> OnReadConfigurationAsyncCommand(CancellationToken cancellationToken);

        /// <summary>
        /// Stores device configuration
        /// </summary>
        /// <param name="trackItems"></param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> OnStoreConfigurationAsyncCommand(List<ITrackItem> trackItems, CancellationToken cancellationToken);

        /// <summary>
        /// Asynchronously reset device configuration to default.
        /// </summary>
        /// <param name="token"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> OnResetToDefaultAsyncCommand(CancellationToken token);

        /// <summary>
        /// Asynchronously updates device firmware.
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <param name="cancellationToken"></param>
        /// <returns><see cref="Result" /></returns>
        Task<Result> OnUpdateFirmwareAsyncCommand(FileInfo fileInfo, CancellationToken cancellationToken);

        /// <summary>
        /// Reads records from memory card.
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <param name="cancellationToken"></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> OnReadRecordsAsyncCommand(FileInfo fileInfo, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Device information interface.
    /// </summary>
    public interface IDeviceInfo : ISecurity, IInternalStatus
    {
        /// <summary>
        /// Gets connected device info. If no device is connected will get device placed at COM1 port
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns><see cref="T:UI.Core.Communication.DeviceInfo" /></returns>
        Task<Result<DeviceInfo>> OnGetDeviceInfo(CancellationToken cancellationToken);
    }

    /// <summary>
    /// Jalterex device interface.
    /// </summary>
    public interface IInternalStatus
    {
        /// <summary>
        /// Resets device received sms amount count
        /// </summary>
        /// <param name="cancellationToken"><seealso cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> OnResetReceivedSms(CancellationToken cancellationToken);
        /// <summary>
        /// Resets device sent sms amount count
        /// </summary>
        /// <param name="cancellationToken"><seealso cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> OnResetSentSms(CancellationToken cancellationToken);
        /// <summary>
        /// Resets device received data amount count
        /// </summary>
        /// <param name="cancellationToken"><seealso cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> OnResetReceivedData(CancellationToken cancellationToken);
        /// <summary>
        /// Resets device sent data amount count
        /// </summary>
        /// <param name="cancellationToken"><seealso cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> OnResetSentData(CancellationToken cancellationToken);

        /// <summary>
        /// Gets device internal status.
        /// </summary>
        /// <param name="cancellationToken"><seealso cref="CancellationToken"/></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<List<ResponseValue>>> OnGetInternalStatus(CancellationToken cancellationToken);

        /// <summary>
        /// Formats SD card
        /// </summary>
        /// <param name="cancellationToken"><seealso cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> OnFormatMicroSd(CancellationToken cancellationToken);

        /// <summary>
        /// Gets LLS ids
        /// </summary>
        /// <param name="cancellationToken"><seealso cref="CancellationToken"/></param>
        /// <returns><see cref="Task{TResult}"/></returns>
        Task<Result<byte[]>> GetActualLlsIds(CancellationToken cancellationToken);
    }

    /// <summary>
    /// Device Security interface.
    /// </summary>
    public interface ISecurity
    {
        /// <summary>
        /// Gets keyword status.
        /// </summary>
        /// <param name="cancellationToken"><seealso cref="CancellationToken"/></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<KeywordInfo>> GetKeywordStatus(CancellationToken cancellationToken);
        /// <summary>
        /// Gets keyword status.
        /// </summary>
        /// <param name="port"></param>
        /// <param name="disableLog"></param>
        /// <param name="cancellationToken"><seealso cref="CancellationToken"/></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<KeywordInfo>> GetKeywordStatus(string port, bool disableLog, CancellationToken cancellationToken);
        /// <summary>
        /// Enters keyword.
        /// </summary>
        /// <param name="keyword">Keyword.</param>
        /// <param name="cancellationToken"><seealso cref="CancellationToken"/></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<KeywordInfo>> EnterKeyword(string keyword, CancellationToken cancellationToken);
        /// <summary>
        /// Asynchronously gets device unlock code.
        /// </summary>
        /// <param name="port"><see cref="T:UI.Core.Communication.ConnectedDevice" /></param>
        /// <param name="cancellationToken"></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<string>> OnGetUnlockCode(string port, CancellationToken cancellationToken);
        /// <summary>
        /// Unlocks device with the code returned by <see cref="OnGetUnlockCode(string ,System.Threading.CancellationToken)"/>
        /// </summary>
        /// <param name="code">The code returned by <see cref="OnGetUnlockCode"/></param>
        /// <param name="token"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{KeywordInfo}"/></returns>
        Task<Result<KeywordInfo>> UnlockDevice(string code, CancellationToken token);
        /// <summary>
        /// Changes device keyword to a new one
        /// </summary>
        /// <param name="changeOldKeyword">Old device keyword</param>
        /// <param name="changeNewKeyword">New device keyword</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{KeywordInfo}"/></returns>
        Task<Result<KeywordInfo>> ChangeKeyword(string changeOldKeyword, string changeNewKeyword, CancellationToken cancellationToken);
        /// <summary>
        /// Removes device keyword
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{KeywordInfo}"/></returns>
        Task<Result<KeywordInfo>> RemoveKeyword(CancellationToken cancellationToken);
        /// <summary>
        /// Sets device keyword
        /// </summary>
        /// <param name="setKeywordText">Keyword</param>
        /// <param name="setKeywordTextRepeat">Keyword repeat</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{KeywordInfo}"/></returns>
        Task<Result<KeywordInfo>> SetKeyword(string setKeywordText, string setKeywordTextRepeat, CancellationToken cancellationToken);
        /// <summary>
        /// Sim pin operation. Enables, disables or changes sim pin code.
        /// </summary>
        /// <param name="operationCode">Operaiton code E, D or C</param>
        /// <param name="currentPin">Current pin</param>
        /// <param name="newPin">New pin</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{SimOperationInfo}"/></returns>
        Task<Result<SimOperationInfo>> OnSimPinOperationAsyncCommand(string operationCode, string currentPin, string newPin, CancellationToken cancellationToken);
    }
}
