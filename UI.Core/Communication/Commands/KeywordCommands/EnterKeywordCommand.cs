/*
 * Login request that carries one keyword and sends it after the base command text.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands.KeywordCommands
{
    internal class EnterKeywordCommand : CommandBase
    {
        public string Keyword { get; private set; }

        public EnterKeywordCommand(string keyword) : base(":sec_login")
        {
            Keyword = keyword;
        }

        public override string Command
        {
            // Gives CommandText, a colon, the keyword, then a carriage return. A null keyword
            // leaves nothing between the colon and the carriage return.
            get { return string.Format("{0}:{1}{2}", CommandText, Keyword, "\r"); }
        }
    }
}
