using System;
using UI.Core.Annotations;
using UI.Core.Communication.Interfaces;

namespace UI.Core.Communication.Events
{
    #region Delegate definitions

    /// <summary>
    /// Event handler for firmware update events.
    /// </summary>
    /// <param name="sender">Source of event.</param>
    /// <param name="args"><seealso cref="FirmwareUpdatedEventArgs"/>.</param>
    public delegate void FirmwareUpdatedEventHandler(object sender, FirmwareUpdatedEventArgs args);

    /// <summary>
    /// Event handler for detected devices.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e"><seealso cref="DeviceDetectedEventArgs"/>.</param>
    public delegate void DeviceDetectedEventHandler(object sender, DeviceDetectedEventArgs e);

    /// <summary>
    /// Event handler for configuration disconnect events.
    /// </summary>
    public delegate void ConfigurationDisconnectedEventHandler(object sender, ConfigurationDisconnectedEventArgs args);

    /// <summary>
    /// Events handler for <see cref="ReadRecordsEventArgs"/>. 
    /// </summary>
    /// <param name="sender">The source of event.</param>
    /// <param name="args"><seealso cref="ReadRecordsEventArgs"/></param>
    public delegate void ReadRecordsEventHandler(object sender, ReadRecordsEventArgs args);
    /// <summary>
    /// Events handler for <see cref="ConnectedDeviceEventArgs"/>. 
    /// </summary>
    /// <param name="sender">The source of event.</param>
    /// <param name="e"><seealso cref="ConnectedDeviceEventArgs"/></param>
    public delegate void ConnectedDeviceEventHandler(object sender, ConnectedDeviceEventArgs e);
    /// <summary>
    /// Events handler for <see cref="NotificationEventArgs"/>. 
    /// </summary>
    /// <param name="sender">The source of event.</param>
    /// <param name="e"><seealso cref="NotificationEventArgs"/></param>
    public delegate void NotificationEventHandler(object sender, NotificationEventArgs e);
    #endregion

    /// <summary>
    /// Enum - firmware update possible states.
    /// </summary>
    public enum FirmwareUpdateState
    {
        /// <summary>
        /// Error.
        /// </summary>
        Error,
        /// <summary>
        /// Initializing.
        /// </summary>
        Initializing,
        /// <summary>
        /// Uart mode.
        /// </summary>
        UartMode,
        /// <summary>
        /// Transmitting start.
        /// </summary>
        TransmittionStart,
        /// <summary>
        /// Transmitting.
        /// </summary>
        Transmiting,
        /// <summary>
        /// Transmission end.
        /// </summary>
        TransmittionEnd,
        /// <summary>
        /// Rebooting.
        /// </summary>
        Rebooting,
        /// <summary>
        /// End.
        /// </summary>
        End,
        /// <summary>
        /// Reconnected.
        /// </summary>
        Reconnected
    }

    /// <summary>
    /// Members have no explicit values, so each is numbered by position from 0: Disconnect is 6 and
    /// Coordinates is 7. Inserting or reordering a member changes the number of every member after
    /// it. The enum is not marked [Flags] and its values run in sequence, so OR-ing two members
    /// gives another member. For example, Failure | Info is 1 | 2 = 3, which is YesNo.
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// Success is the zero value, so an unassigned NotificationType field or a
        /// default(NotificationType) reads as Success.
        /// </summary>
        Success,
        Failure,
        Info,
        YesNo,
        KeywordInput,
        Unlock,
        Disconnect,
        /// <summary>
        /// Used to initialize coordinates emulator
        /// </summary>
        Coordinates
    }

    /// <summary>
    /// Enum - read records possible states.
    /// </summary>
    public enum ReadRecordsState
    {
        /// <summary>
        /// Initializing error.
        /// </summary>
        Error,
        /// <summary>
        /// Initializing.
        /// </summary>
        Initializing,
        /// <summary>
        /// Transmiting.
        /// </summary>
        Transmiting,
        /// <summary>
        /// Transmission end.
        /// </summary>
        TransmittionEnd,
    }
}
