/*
 * Command that passes the fixed text ":cfg_getcfg" to the base, with no arguments.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands
{
    public class ReadConfigurationCommand : CommandBase
    {
        public ReadConfigurationCommand() : base(":cfg_getcfg")
        {
        }
    }
}
