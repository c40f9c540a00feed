/*
 * Event data carrying one ConnectedDevice, assigned once in the constructor and exposed through a
 * read-only property.
 */
using System;
using UI.Core.Communication;

namespace FMB.Configurator.Events
{
    public class OnlineConfigurationSelectorEventArgs : EventArgs
    {
        public ConnectedDevice ConnectedDevice { get; private set; }

        public OnlineConfigurationSelectorEventArgs(ConnectedDevice connectedDevice)
        {
            ConnectedDevice = connectedDevice;
        }
    }
}
