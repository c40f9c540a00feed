/*
 * Carries the connection type and the Running or Stopped state that the discovery services send
 * before and after each scan pass.
 */
using System;
using SerialPortWrapper;

namespace UI.Core.DiscoveringServices
{
    public class DiscoveringEventArgs : EventArgs
    {
        public ConnectionType ConnectionType { get; private set; }
        public DiscoveringState DiscoveringState { get; private set; }

        public DiscoveringEventArgs(ConnectionType connectionType, DiscoveringState discoveringState)
        {
            ConnectionType = connectionType;
            DiscoveringState = discoveringState;
        }
    }
}
