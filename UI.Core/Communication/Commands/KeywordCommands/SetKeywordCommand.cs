/*
 * Keyword set request that carries the keyword together with its repeated entry and sends both in
 * one line.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands.KeywordCommands
{
    internal class SetKeywordCommand : CommandBase
    {
        public string Keyword { get; private set; }
        public string KeywordRepeat { get; private set; }

        public SetKeywordCommand(string keyword, string keywordRepeat) : base(":sec_setkey")
        {
            Keyword = keyword;
            KeywordRepeat = keywordRepeat;
        }

        public override string Command
        {
            // Gives CommandText, a colon, Keyword, a comma, KeywordRepeat, then a carriage return.
            // Both values are sent as given, without being compared here.
            get { return string.Format("{0}:{1},{2}{3}", CommandText, Keyword, KeywordRepeat, "\r"); }
        }
    }
}
