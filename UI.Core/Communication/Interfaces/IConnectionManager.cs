using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SerialPortWrapper.Response;
using Jalterex.Firmware.Events;
using Jalterex.Functional;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Communication.Interfaces
{
    /// <summary>
    /// Device connection manager interface.
    /// </summary>
    public interface IConnectionManager
    {
        /// <summary>
        /// Occurs when transmission state changes.
        /// </summary>
        event TransmissionEventHandler OnTransmissionStateChanged;

        /// <summary>
        /// Indicates whether a device is connected.
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// Connects to device.
        /// </summary>
        /// <param name="target">Connection target.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<DeviceInfo>> Connect(string target, CancellationToken cancellationToken);

        /// <summary>
        /// Gets connected device info.
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<DeviceInfo>> GetDeviceInfo(CancellationToken cancellationToken);

        /// <summary>
        /// Gets device info from target.
        /// </summary>
        /// <param name="target">Connection target.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<DeviceInfo>> GetDeviceInfoFromPort(string target, CancellationToken cancellationToken);

        /// <summary>
        /// Disconnects from device.
        /// </summary>
        /// <param name="target">Connection target.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> Disconnect(string target, CancellationToken cancellationToken);

        /// <summary>
        /// Reads device configuration.
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<List<ResponseValue>>> ReadConfiguration(CancellationToken cancellationToken);

        /// <summary>
        /// Stores device configuration.
        /// </summary>
        /// <param name="propertyEntries">Changed properties.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> StoreConfiguration(List<ITrackItem> propertyEntries, CancellationToken cancellationToken);

        /// <summary>
        /// Resets device configuration to default.
        /// </summary>
        /// <param name="token"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> ResetToDefault(CancellationToken token);

        /// <summary>
        /// Updates device firmware.
        /// </summary>
        /// <param name="imei">Device IMEI.</param>
        /// <param name="version">Firmware version.</param>
        /// <param name="filename">Firmware file.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> UpdateFirmware(string imei, string version, FileInfo filename, CancellationToken cancellationToken);

        /// <summary>
        /// Gets device internal status.
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<List<ResponseValue>>> GetInternalDeviceStatus(CancellationToken cancellationToken);

        /// <summary>
        /// Resets device sent data amount count.
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> ResetSentData(CancellationToken cancellationToken);

        /// <summary>
        /// Resets device received data amount count.
        /// </summary>
        /// <param name="token"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> ResetReceivedData(CancellationToken token);

        /// <summary>
        /// Resets device sent sms amount count.
        /// </summary>
        /// <param name="token"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> ResetSentSms(CancellationToken token);

        /// <summary>
        /// Resets device received sms amount count.
        /// </summary>
        /// <param name="token"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> ResetReceivedSms(CancellationToken token);

        /// <summary>
        /// Enables, disables or changes sim pin code.
        /// </summary>
        /// <param name="port">Port name.</param>
        /// <param name="operationCode">Operation code E, D or C</param>
        /// <param name="currentPin">Current pin</param>
        /// <param name="newPin">New pin</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{SimOperationInfo}"/></returns>
        Task<Result<SimOperationInfo>> SimPinOperation(string port, string operationCode, string currentPin, string newPin, CancellationToken cancellationToken);

        /// <summary>
        /// Sets device keyword.
        /// </summary>
        /// <param name="keyword">Keyword</param>
        /// <param name="keywordRepeat">Keyword repeat</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{KeywordInfo}"/></returns>
        Task<Result<KeywordInfo>> SetKeyword(string keyword, string keywordRepeat, CancellationToken cancellationToken);

        /// <summary>
        /// Enters keyword.
        /// </summary>
        /// <param name="keyword">Keyword</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{KeywordInfo}"/></returns>
        Task<Result<KeywordInfo>> EnterKeyword(string keyword, CancellationToken cancellationToken);

        /// <summary>
        /// Gets keyword status.
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{KeywordInfo}"/></returns>
        Task<Result<KeywordInfo>> GetKeywordStatus(CancellationToken cancellationToken);

        /// <summary>
        /// Gets keyword status from target.
        /// </summary>
        /// <param name="target">Connection target.</param>
        /// <param name="disableLog">Disables logging.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{KeywordInfo}"/></returns>
        Task<Result<KeywordInfo>> GetKeywordStatus(string target, bool disableLog, CancellationToken cancellationToken);

        /// <summary>
        /// Removes device keyword.
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{KeywordInfo}"/></returns>
        Task<Result<KeywordInfo>> RemoveKeyword(CancellationToken cancellationToken);

        /// <summary>
        /// Changes device keyword.
        /// </summary>
        /// <param name="oldKeyword">Old keyword</param>
        /// <param name="newKeyword">New keyword</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{KeywordInfo}"/></returns>
        Task<Result<KeywordInfo>> ChangeKeyword(string oldKeyword, string newKeyword, CancellationToken cancellationToken);

        /// <summary>
        /// Gets device unlock code.
        /// </summary>
        /// <param name="target">Connection target.</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<string>> GetUnlockCode(string target, CancellationToken cancellationToken);

        /// <summary>
        /// Unlocks device with the code returned by <see cref="GetUnlockCode"/>.
        /// </summary>
        /// <param name="code">Unlock code</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{KeywordInfo}"/></returns>
        Task<Result<KeywordInfo>> UnlockDevice(string code, CancellationToken cancellationToken);

        /// <summary>
        /// Reads records from memory card.
        /// </summary>
        /// <param name="port">Port name.</param>
        /// <param name="fileInfo">Output file.</param>
        /// <param name="token"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> ReadRecords(string port, FileInfo fileInfo, CancellationToken token);

        /// <summary>
        /// Formats SD card.
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result"/></returns>
        Task<Result> FormatMicroSd(CancellationToken cancellationToken);

        /// <summary>
        /// Gets LLS ids.
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
        /// <returns><see cref="Result{TValue}"/></returns>
        Task<Result<byte[]>> GetActualLlsIds(CancellationToken cancellationToken);
    }
}
