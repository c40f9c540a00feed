/*
 * Observable model of one connected device. Create fills it once from a DeviceInfo reply and the
 * supported Configuration found for it, and the properties can be read and changed afterwards.
 * Every setter goes through SetProperty from the Model base instead of writing its field directly.
 * The parameterless constructor leaves every field at its default, and two values, Connected and
 * Keyword, are never filled by Create.
 */
using SerialPortWrapper;
using Jalterex.WPF.Base;
using UI.Core.Config;
using UI.Core.Helpers;

namespace UI.Core.Communication
{
    public class ConnectedDevice : Model
    {
        #region -- Private fields --

        /// <summary>
        /// Create sets this to the port name as well, so a new device is named after its port until
        /// something assigns a different name.
        /// </summary>
        private string _deviceName;
        private string _port;
        private string _hwVersion;
        private string _fmType;
        private string _imei;
        private string _configurationVersion;
        private string _firmwareVersion;
        /// <summary>
        /// Copied unchanged from DeviceInfo.ActiveSim; no range is checked here.
        /// </summary>
        private int _activeSim;
        /// <summary>
        /// Create casts the DeviceInfo value to SimStatus; a number with no named member is kept as
        /// that number.
        /// </summary>
        private SimStatus _sim1Status;
        private SimStatus _sim2Status;
        private int _activeSimRetryLeft;
        /// <summary>
        /// True exactly when Create received a non-null supported Configuration.
        /// </summary>
        private bool _supported;
        private bool _infoAvaliable;
        /// <summary>
        /// Empty string, not null, when no supported Configuration was given; _fmType follows the
        /// same rule.
        /// </summary>
        private string _supportedVersion;
        private ConnectionType _connectionType;
        /// <summary>
        /// Create does not set this, so a new device reads false until something assigns it.
        /// </summary>
        private bool _connected;
        private bool _supportStatuses;
        /// <summary>
        /// Create fills this and _authorized from the same DeviceInfo.Authorized value. Both start
        /// equal but can be changed separately afterwards.
        /// </summary>
        private bool _configurationSecured;
        private bool _keywordSupported;
        /// <summary>
        /// Create never sets this, so it stays null until something assigns it through Keyword.
        /// </summary>
        private string _keyword;
        private bool _activeSimLockEnabled;
        private bool _readRecordsEnabled;
        private bool _authorized;

        #endregion

        #region -- Public properties --

        public string DeviceName
        {
            get { return _deviceName; }
            set { SetProperty(ref _deviceName, value); }
        }

        public string Port
        {
            get { return _port; }
            set { SetProperty(ref _port, value); }
        }

        public string HwVersion
        {
            get { return _hwVersion; }
            set { SetProperty(ref _hwVersion, value); }
        }

        public string FmType
        {
            get { return _fmType; }
            set { SetProperty(ref _fmType, value); }
        }

        public string Imei
        {
            get { return _imei; }
            set { SetProperty(ref _imei, value); }
        }

        public string ConfigurationVersion
        {
            get { return _configurationVersion; }
            set { SetProperty(ref _configurationVersion, value); }
        }

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set { SetProperty(ref _firmwareVersion, value); }
        }

        public int ActiveSim
        {
            get { return _activeSim; }
            set { SetProperty(ref _activeSim, value); }
        }

        public SimStatus Sim1Status
        {
            get { return _sim1Status; }
            set { SetProperty(ref _sim1Status, value); }
        }

        public SimStatus Sim2Status
        {
            get { return _sim2Status; }
            set { SetProperty(ref _sim2Status, value); }
        }

        public int ActiveSimRetryLeft
        {
            get { return _activeSimRetryLeft; }
            set { SetProperty(ref _activeSimRetryLeft, value); }
        }

        /// <summary>
        /// Read this rather than re-checking the Configuration. When it is false, SupportedVersion
        /// and FmType are empty strings.
        /// </summary>
        public bool Supported
        {
            get { return _supported; }
            set { SetProperty(ref _supported, value); }
        }

        public bool InfoAvaliable
        {
            get { return _infoAvaliable; }
            set { SetProperty(ref _infoAvaliable, value); }
        }

        public string SupportedVersion
        {
            get { return _supportedVersion; }
            set { SetProperty(ref _supportedVersion, value); }
        }

        public ConnectionType ConnectionType
        {
            get { return _connectionType; }
            set { SetProperty(ref _connectionType, value); }
        }

        public bool Connected
        {
            get { return _connected; }
            set { SetProperty(ref _connected, value); }
        }

        public bool SupportStatuses
        {
            get { return _supportStatuses; }
            set { SetProperty(ref _supportStatuses, value); }
        }

        /// <summary>
        /// Holds the same starting value as Authorized, because Create copies both from one
        /// DeviceInfo field.
        /// </summary>
        public bool ConfigurationSecured
        {
            get { return _configurationSecured; }
            set { SetProperty(ref _configurationSecured, value); }
        }

        public bool KeywordSupported
        {
            get { return _keywordSupported; }
            set { SetProperty(ref _keywordSupported, value); }
        }

        public string Keyword
        {
            get { return _keyword; }
            set { SetProperty(ref _keyword, value); }
        }

        public bool ActiveSimLockEnabled
        {
            get { return _activeSimLockEnabled; }
            set { SetProperty(ref _activeSimLockEnabled, value); }
        }

        public bool ReadRecordsEnabled
        {
            get { return _readRecordsEnabled; }
            set { SetProperty(ref _readRecordsEnabled, value); }
        }

        public bool Authorized
        {
            get { return _authorized; }
            set { SetProperty(ref _authorized, value); }
        }

        #endregion

        #region -- Public methods --

        /// <summary>
        /// deviceInfo must be non-null, since Create reads many of its members.
        /// supportedConfiguration may be null, which marks the device unsupported and blanks
        /// SupportedVersion and FmType.
        /// </summary>
        public static ConnectedDevice Create(string portName, ConnectionType connectionType, DeviceInfo deviceInfo,
            Configuration supportedConfiguration)
        {
            // The object initializer assigns through the setters in the listed order, so each
            // value passes through SetProperty just as a later change would.
            var device = new ConnectedDevice
            {
                Port = portName,
                DeviceName = portName,
                HwVersion = deviceInfo.HwVersion,
                FirmwareVersion = deviceInfo.FirmwareVersion,
                ConfigurationVersion = deviceInfo.ConfigurationVersion,
                Imei = deviceInfo.Imei,
                ActiveSim = deviceInfo.ActiveSim,
                Sim1Status = (SimStatus) deviceInfo.Sim1Status,
                Sim2Status = (SimStatus) deviceInfo.Sim2Status,
                ActiveSimRetryLeft = deviceInfo.ActiveSimRetryLeft,
                InfoAvaliable = deviceInfo.InfoAvaliable,
                SupportStatuses = deviceInfo.SupportStatuses,
                Supported = supportedConfiguration != null,
                SupportedVersion = supportedConfiguration != null ? supportedConfiguration.Version : string.Empty,
                FmType = supportedConfiguration != null ? supportedConfiguration.FmType : string.Empty,
                ConfigurationSecured = deviceInfo.Authorized,
                ConnectionType = connectionType,
                KeywordSupported = deviceInfo.KeywordSupported,
                ActiveSimLockEnabled = deviceInfo.ActiveSimLockEnabled,
                ReadRecordsEnabled = deviceInfo.ReadRecordsEnabled,
                Authorized = deviceInfo.Authorized
            };
            return device;
        }

        #endregion

        #region -- Constructors --

        /// <summary>
        /// Leaves every value at its default: null strings, zero numbers, false flags, and the zero
        /// value of each enum.
        /// </summary>
        public ConnectedDevice()
        {
        }

        #endregion
    }
}
