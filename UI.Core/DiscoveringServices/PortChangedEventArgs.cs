/*
 * Announces that a single port name or address has arrived or been removed, together with its
 * connection type, as sent by the discovery services.
 */
using System;
using SerialPortWrapper;

namespace UI.Core.DiscoveringServices
{
    public class PortChangedEventArgs : EventArgs
    {
        public string PortName { get; private set; }
        public PortState State { get; private set; }
        public ConnectionType ConnectionType { get; private set; }

        public PortChangedEventArgs(string portName, PortState state, ConnectionType connectionType)
        {
            PortName = portName;
            State = state;
            ConnectionType = connectionType;
        }
    }
}
