using Jalterex.WPF.Base;

namespace FMB.Configurator.ReadRecords
{
    /// <summary>
    /// Data container for ReadRecordsView page
    /// </summary>
    public class ReadRecordsModel : Model
    {
        private string _message;
        private bool _isError;
        private bool _showPercentege;
        private int _percentage;

        /// <summary>
        /// Message to display in overlay popup
        /// </summary>
        public string Message
        {
            // Any string is stored as given, including null; nothing here checks or trims it.
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        /// <summary>
        /// TRUE if error occured
        /// </summary>
        public bool IsError
        {
            get { return _isError; }
            set { SetProperty(ref _isError, value); }
        }

        /// <summary>
        /// TRUE if percents box should be shown
        /// </summary>
        public bool ShowPercentege
        {
            get { return _showPercentege; }
            // Shows or hides the percentage box on its own; setting Percentage never changes this
            // flag.
            set { SetProperty(ref _showPercentege, value); }
        }

        /// <summary>
        /// Percents state
        /// </summary>
        public int Percentage
        {
            get { return _percentage; }
            // No range is enforced, so values outside 0 to 100 are stored unchanged.
            set { SetProperty(ref _percentage, value); }
        }
    }
}
