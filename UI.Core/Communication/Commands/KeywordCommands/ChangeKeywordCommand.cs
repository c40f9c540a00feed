/*
 * Keyword change request that carries both the new keyword and the old keyword, and sends them in
 * its own text format.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands.KeywordCommands
{
    internal class ChangeKeywordCommand : CommandBase
    {
        public string OldKeyword { get; private set; }
        public string Keyword { get; private set; }

        public ChangeKeywordCommand(string oldKeyword, string keyword) : base(":sec_changekey")
        {
            OldKeyword = oldKeyword;
            Keyword = keyword;
        }

        public override string Command
        {
            get
            {
                // The new keyword comes before the old one: CommandText, a colon, Keyword, a
                // comma, OldKeyword, then a carriage return. A null value leaves its field empty.
                return string.Format("{0}:{1},{2}{3}", CommandText, Keyword, OldKeyword, "\r");
            }
        }
    }
}
