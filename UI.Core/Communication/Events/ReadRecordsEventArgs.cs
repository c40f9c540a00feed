/*
 * Progress data for reading records: a state, a percentage and an optional error text. The shorter
 * constructors fill in defaults for the values they leave out.
 */
using System;

namespace UI.Core.Communication.Events
{
    public class ReadRecordsEventArgs : EventArgs
    {
        public int Percentage { get; private set; }
        public string Error { get; private set; }

        public ReadRecordsState ReadRecordsState { get; private set; }

        public ReadRecordsEventArgs(ReadRecordsState readRecordsState, int percentage, string error)
        {
            ReadRecordsState = readRecordsState;
            Percentage = percentage;
            Error = error;
        }

        /// <summary>
        /// Gives percentage 0 and no error, for state changes that carry no progress value.
        /// </summary>
        public ReadRecordsEventArgs(ReadRecordsState readRecordsState) : this(readRecordsState, 0, null)
        {
        }

        /// <summary>
        /// Progress-only form; it always reports the Transmiting state and no error.
        /// </summary>
        public ReadRecordsEventArgs(int percentage) : this(ReadRecordsState.Transmiting, percentage, null)
        {
        }
    }
}
