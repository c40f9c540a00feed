/*
 * Bindable snapshot of the current connection, taken from either a live device or an offline
 * configuration, with each setter going through the base SetProperty.
 * ConnectedDeviceStatusViewModel fills it from one of those two sources and clears it back to
 * NotSet, empty strings and false on reset.
 */
using Jalterex.WPF.Base;
using UI.Core.Conventions;

namespace FMB.Configurator.ConnectedDeviceStatus
{
    public class ConnectedDeviceStatusModel : Model
    {
        /// <summary>
        /// Online or Offline while something is loaded; NotSet after a reset, including when the
        /// view model is given a null source.
        /// </summary>
        private ConfigurationType _configurationType;
        private string _hwVersion;
        /// <summary>
        /// Falls back to the hardware version when the source gives a null or empty FM type.
        /// </summary>
        private string _fmType;
        /// <summary>
        /// Set only from a live device. Loading an offline configuration leaves this, the firmware
        /// version and both flags with their earlier values.
        /// </summary>
        private string _imei;
        private string _firmwareVersion;
        private string _supportedVersion;
        private bool _supportStatuses;
        private bool _keywordSupported;


        public ConfigurationType ConfigurationType
        {
            get { return _configurationType; }
            set { SetProperty(ref _configurationType, value, "ConfigurationType"); }
        }

        public string HwVersion
        {
            get { return _hwVersion; }
            set { SetProperty(ref _hwVersion, value, "HwVersion"); }
        }

        public string FmType
        {
            get { return _fmType; }
            set { SetProperty(ref _fmType, value, "FmType"); }
        }

        public string Imei
        {
            get { return _imei; }
            set { SetProperty(ref _imei, value, "Imei"); }
        }

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set { SetProperty(ref _firmwareVersion, value, "FirmwareVersion"); }
        }

        public string SupportedVersion
        {
            get { return _supportedVersion; }
            set { SetProperty(ref _supportedVersion, value, "SupportedVersion"); }
        }

        public bool SupportStatuses
        {
            get { return _supportStatuses; }
            set { SetProperty(ref _supportStatuses, value, "SupportStatuses"); }
        }

        public bool KeywordSupported
        {
            get { return _keywordSupported; }
            set { SetProperty(ref _keywordSupported, value, "KeywordSupported"); }
        }
    }
}
