using System;

namespace UI.Core.DiscoveringServices
{
    /// <summary>
    /// Discovering service state.
    /// </summary>
    public enum DiscoveringServiceState
    {
        /// <summary>
        /// Service is stopped and will not discover.
        /// </summary>
        Stop,
        /// <summary>
        /// Service is running and discovering device.
        /// </summary>
        Run
    }

    /// <summary>
    /// Discovering state.
    /// </summary>
    public enum DiscoveringState
    {
        /// <summary>
        /// Discovering state is started. Service is discovering the device.
        /// </summary>
        Running,
        /// <summary>
        /// Discovering state is stopped. Discovering device is not active.
        /// </summary>
        Stopped
    }

    /// <summary>
    /// Event handler for port changes. 
    /// </summary>
    /// <param name="sender">The source of event.</param>
    /// <param name="args"><seealso cref="PortChangedEventArgs"/></param>
    public delegate void PortChangedEventHandler(object sender, PortChangedEventArgs args);


    /// <summary>
    ///  Enum representing the state of a port.
    /// </summary>
    public enum PortState
    {
        /// <summary>
        /// Port is arrieved.
        /// </summary>
        Arrived,
        /// <summary>
        /// Port is removed.
        /// </summary>
        Removed
    }
}
