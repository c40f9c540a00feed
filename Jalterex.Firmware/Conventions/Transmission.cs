namespace Jalterex.Firmware.Conventions
{
    /// <summary>
    /// Device.DetectType changes NoDevice to FMB for file names ending in ".xim".
    /// </summary>
    public enum DeviceType
    {
        NoDevice,
        FMB
    }

    /// <summary>The device's answer to an update query.</summary>
    public enum Transmission
    {
        Ok
    }

    public enum TransmissionType
    {
        Firmware,
        Receive,
        Upload,
        RecordsReading
    }

    /// <summary>
    /// FirmwareUpdater raises Initializing itself and passes TransmissionValidated through
    /// FileTransmitted to its steps in order. TransmissionProgressChanged is repeated while packets
    /// are sent.
    /// </summary>
    public enum TransmissionState
    {
        Initializing,
        TransmissionValidated,
        TransmissionAccepted,
        TransmissionUartCkecked,
        UARTBootModeEntered,
        PacketsBuilded,
        TransmissionStarted,
        TransmissionProgressChanged,
        TransmissionDataTransmited,
        TransmissionEnded,
        FileTransmitted,
        TransmissionStart,
        Processing,
        TransmissionEnd,
        Started,
        Running,
        Finished,
        Failed
    }
}
