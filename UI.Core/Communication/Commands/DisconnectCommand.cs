/*
 * Command that passes the fixed text ":cfg_disconnect" to the base, with no arguments.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands
{
    public sealed class DisconnectCommand : CommandBase
    {
        public DisconnectCommand() : base(":cfg_disconnect")
        {
        }
    }
}
