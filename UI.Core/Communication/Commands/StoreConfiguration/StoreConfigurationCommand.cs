/*
 * Command that passes the fixed text ":cfg_save" to the base, with no arguments.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands.StoreConfiguration
{
    public class StoreConfigurationCommand : CommandBase
    {
        public StoreConfigurationCommand() : base(":cfg_save")
        {
        }
    }
}
