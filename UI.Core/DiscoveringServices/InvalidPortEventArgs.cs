/*
 * Names a port or address that both discovery services drop from their active sets.
 */
using System;

namespace UI.Core.DiscoveringServices
{
    public class InvalidPortEventArgs : EventArgs
    {
        public string PortName { get; private set; }

        public InvalidPortEventArgs(string portName)
        {
            PortName = portName;
        }
    }
}
