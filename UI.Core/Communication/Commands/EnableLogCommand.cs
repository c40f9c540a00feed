/*
 * Command that passes the fixed text ".log:1" to the base, with no arguments.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands
{
    public class EnableLogCommand : CommandBase
    {
        public EnableLogCommand() : base(".log:1")
        {
        }
    }
}
