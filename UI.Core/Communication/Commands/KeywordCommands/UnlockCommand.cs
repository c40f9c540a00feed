/*
 * Unlock request that carries one unlock code and sends it after the base command text.
 */
using SerialPortWrapper.Commands;

namespace UI.Core.Communication.Commands.KeywordCommands
{
    internal class UnlockCommand : CommandBase
    {
        public string UnlockCode { get; private set; }

        public UnlockCommand(string unlockCode) : base(":sec_unlock")
        {
            UnlockCode = unlockCode;
        }

        public override string Command
        {
            // Gives CommandText, a colon, the unlock code, then a carriage return. A null code
            // leaves the field empty.
            get { return string.Format("{0}:{1}{2}", CommandText, UnlockCode, "\r"); }
        }
    }
}
