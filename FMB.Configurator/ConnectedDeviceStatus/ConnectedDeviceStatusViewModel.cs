/*
 * Holds the status model for the current connection and keeps it in step with what is loaded.
 * OnLineConfiguration copies a ConnectedDevice into the model and marks it Online.
 * OffLineConfiguration copies a Configuration and marks it Offline, and a null argument to either
 * method clears the model. The disconnect command announces the end of the session on the
 * messenger, tagged with its type, and then clears the model.
 */
using System;
using System.Threading.Tasks;
using log4net;
using Jalterex.WPF.Base;
using UI.Core.Communication;
using UI.Core.Communication.Events;
using UI.Core.Conventions;
using FMB.Portation;
using UI.Core.Config;
using UI.Core.EventMessenger;
using Microsoft.Win32;

namespace FMB.Configurator.ConnectedDeviceStatus
{
    public class ConnectedDeviceStatusViewModel : ViewModel
    {
        private ConnectedDeviceStatusModel _connectedDeviceStatusModel;

        public ConnectedDeviceStatusModel ConnectedDeviceStatusModel
        {
            get { return _connectedDeviceStatusModel; }
            set { SetProperty(ref _connectedDeviceStatusModel, value, "ConnectedDeviceStatusModel"); }
        }

        /// <summary>
        /// Bound disconnect action; its handler receives a cancellation token.
        /// </summary>
        public IAsyncCommand DisconnectAsyncCommand { get; private set; }

        public ConnectedDeviceStatusViewModel()
        {
            ConnectedDeviceStatusModel = new ConnectedDeviceStatusModel();
            DisconnectAsyncCommand = new AsyncCommand(OnDisconnectAsyncCommand);
        }

        private async Task OnDisconnectAsyncCommand(System.Threading.CancellationToken token)
        {
            // The short delay makes the handler continue asynchronously. If the token is cancelled
            // first, the await ends in cancellation, and neither the message nor the reset
            // happens.
            await TaskEx.Delay(1, token);
            // The message is sent before Reset because it reads the type that Reset clears. When
            // the type is NotSet no message is sent, but the model is still reset.
            switch (ConnectedDeviceStatusModel.ConfigurationType)
            {
                case ConfigurationType.Online:
                    Messenger.Instance.Send(new ConfigurationDisconnectedEventArgs(ConfigurationType.Online));
                    break;
                case ConfigurationType.Offline:
                    Messenger.Instance.Send(new ConfigurationDisconnectedEventArgs(ConfigurationType.Offline));
                    break;
            }
            Reset();
        }

        private void Reset()
        {
            ConnectedDeviceStatusModel.ConfigurationType = ConfigurationType.NotSet;
            ConnectedDeviceStatusModel.HwVersion = string.Empty;
            ConnectedDeviceStatusModel.FmType = string.Empty;
            ConnectedDeviceStatusModel.FirmwareVersion = string.Empty;
            ConnectedDeviceStatusModel.SupportedVersion = string.Empty;
            ConnectedDeviceStatusModel.Imei = string.Empty;
            ConnectedDeviceStatusModel.KeywordSupported = false;
            ConnectedDeviceStatusModel.SupportStatuses = false;
        }

        public void OnLineConfiguration(ConnectedDevice connectedDevice)
        {
            if (connectedDevice == null)
            {
                Reset();
                return;
            }
            ConnectedDeviceStatusModel.KeywordSupported = connectedDevice.KeywordSupported;
            ConnectedDeviceStatusModel.SupportStatuses = connectedDevice.SupportStatuses;
            ConnectedDeviceStatusModel.ConfigurationType = ConfigurationType.Online;
            ConnectedDeviceStatusModel.HwVersion = connectedDevice.HwVersion;
            // Example: with FmType empty and HwVersion "H", FmType becomes "H"; a non-empty FmType
            // is copied as is.
            ConnectedDeviceStatusModel.FmType = !string.IsNullOrEmpty(connectedDevice.FmType) ? connectedDevice.FmType : connectedDevice.HwVersion;
            ConnectedDeviceStatusModel.FirmwareVersion = connectedDevice.FirmwareVersion;
            ConnectedDeviceStatusModel.SupportedVersion = connectedDevice.SupportedVersion;
            ConnectedDeviceStatusModel.Imei = connectedDevice.Imei;
        }

        public void OffLineConfiguration(Configuration configuration)
        {

            if (configuration == null)
            {
                Reset();
                return;
            }
            // Only the hardware version, FM type, type and supported version are written. Imei,
            // FirmwareVersion and both flags keep whatever the last online load or reset left.
            ConnectedDeviceStatusModel.HwVersion = configuration.HwVersion;
            ConnectedDeviceStatusModel.FmType = !string.IsNullOrEmpty(configuration.FmType) ? configuration.FmType : configuration.HwVersion;
            ConnectedDeviceStatusModel.ConfigurationType = ConfigurationType.Offline;
            // The configuration's Version is shown in the SupportedVersion slot.
            ConnectedDeviceStatusModel.SupportedVersion = configuration.Version;
        }
    }
}
