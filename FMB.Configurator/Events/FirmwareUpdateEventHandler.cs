/*
 * Declares the handler signature for events carrying firmware update arguments.
 */
namespace FMB.Configurator.Events
{
    public delegate void FirmwareUpdateEventHandler(object sender, FirmwareUpdateEventArgs args);
}
