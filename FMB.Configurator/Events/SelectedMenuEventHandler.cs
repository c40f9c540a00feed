/*
 * Declares the handler signature for events carrying selected-menu arguments.
 */
namespace FMB.Configurator.Events
{
    public delegate void SelectedMenuEventHandler(object sender, SelectedMenuEventArgs args);
}
