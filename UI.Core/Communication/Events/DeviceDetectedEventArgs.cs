/*
 * Event data for a detected device: the port it answered on, the parsed DeviceInfo and the
 * ConnectionType used, all set once in the constructor and read-only afterwards.
 */
namespace UI.Core.Communication.Events
{
    using System;

    using SerialPortWrapper;

    public class DeviceDetectedEventArgs : EventArgs
    {
        #region Public properties
        public string Port { get; private set; }

        public DeviceInfo DeviceInfo { get; private set; }

        public ConnectionType ConnectionType { get; private set; }
        #endregion

        public DeviceDetectedEventArgs(string port, DeviceInfo deviceInfo, ConnectionType connectionType)
        {
            this.Port = port;
            this.DeviceInfo = deviceInfo;
            this.ConnectionType = connectionType;
        }
    }
}
