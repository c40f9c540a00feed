/*
 * Command that passes the fixed text ":cfg_connect" to the base, with no arguments.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands
{
    public class ConnectCommand : CommandBase
    {
        public ConnectCommand() : base(":cfg_connect")
        {
        }
    }
}
