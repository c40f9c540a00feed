/*
 * Event data that carries one ConnectedDevice, set at construction so handlers can read it but not
 * replace it.
 */
namespace UI.Core.Communication.Events
{
    using System;

    public class ConnectedDeviceEventArgs : EventArgs
    {
        #region Public properties

        public ConnectedDevice ConnectedDevice { get; private set; }

        #endregion

        public ConnectedDeviceEventArgs(ConnectedDevice connectedDevice)
        {
            this.ConnectedDevice = connectedDevice;
        }
    }
}
