namespace Jalterex.Firmware.Events
{
    /// <summary>
    /// Raised for each state change of a transmission. Progress events also carry a value from the
    /// packet sender.
    /// </summary>
    public delegate void TransmissionEventHandler(object sender, TransmissionEventArgs e);
}
