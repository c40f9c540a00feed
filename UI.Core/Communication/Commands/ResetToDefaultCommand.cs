/*
 * Command that passes the fixed text ":cfg_default" to the base, with no arguments.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands
{
    public class ResetToDefaultCommand : CommandBase
    {
        public ResetToDefaultCommand() : base(":cfg_default")
        {
        }
    }
}
