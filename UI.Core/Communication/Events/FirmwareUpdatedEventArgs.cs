/*
 * Event data for firmware update progress on a port: a state, a transmitted count and an error
 * text. The shorter constructors fix the state, so a caller cannot pair an error with a progress
 * count.
 */
namespace UI.Core.Communication.Events
{
    using System;

    public class FirmwareUpdatedEventArgs : EventArgs
    {
        #region Public properties
        public int Transmited { get; private set; }

        public string Error { get; private set; }

        /// <summary>
        /// Unlike the other properties, PortName has a public setter, so handlers can change it.
        /// </summary>
        public string PortName { get; set; }

        public FirmwareUpdateState FirmwareUpdateState { get; private set; }
        #endregion

        public FirmwareUpdatedEventArgs(string portName, FirmwareUpdateState firmwareUpdateState, int transmited, string error)
        {
            PortName = portName;
            this.FirmwareUpdateState = firmwareUpdateState;
            this.Transmited = transmited;
            this.Error = error;
        }

        /// <summary>
        /// For plain state changes: Transmited is 0 and Error is null.
        /// </summary>
        public FirmwareUpdatedEventArgs(string portName, FirmwareUpdateState firmwareUpdateState)
            : this(portName, firmwareUpdateState, 0, null)
        {
        }

        public FirmwareUpdatedEventArgs(string portName, int transmited)
            : this(portName, FirmwareUpdateState.Transmiting, transmited, null)
        {
        }

        public FirmwareUpdatedEventArgs(string portName, string error)
            : this(portName, FirmwareUpdateState.Error, 0, error)
        {
        }
    }
}
