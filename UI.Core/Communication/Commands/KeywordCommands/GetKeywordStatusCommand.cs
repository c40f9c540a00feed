/*
 * Status request that sends its base command text followed only by a carriage return, with no
 * arguments.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands.KeywordCommands
{
    internal class GetKeywordStatusCommand : CommandBase
    {
        public GetKeywordStatusCommand() : base(":sec_status")
        {
        }

        public override string Command
        {
            get { return string.Format("{0}{1}", CommandText, "\r"); }
        }
    }
}
