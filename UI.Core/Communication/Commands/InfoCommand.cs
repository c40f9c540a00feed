/*
 * Command that passes the fixed text ":cfg_info:?" to the base, with no arguments.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands
{
    public class InfoCommand : CommandBase
    {
        public InfoCommand() : base(":cfg_info:?")
        {
        }
    }
}
