/*
 * Command that passes the fixed text ".log:0" to the base, with no arguments.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands
{
    public class DisableLogCommand : CommandBase
    {
        public DisableLogCommand() : base(".log:0")
        {
        }
    }
}
