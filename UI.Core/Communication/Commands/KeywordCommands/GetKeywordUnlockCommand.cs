/*
 * Unlock-code request that sends its base command text followed only by a carriage return, with no
 * arguments.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands.KeywordCommands
{
    internal class GetKeywordUnlockCommand : CommandBase
    {
        public GetKeywordUnlockCommand() : base(":sec_getunlock")
        {
        }

        public override string Command
        {
            get { return string.Format("{0}{1}", CommandText, "\r"); }
        }
    }
}
