/*
 * Bindable state for a firmware update view. It holds a message with an error flag, three show
 * flags for the percentage, wait and timer displays, the progress percentage, a port name and
 * timer text. Each setter goes through the base Model's SetProperty with its own backing field.
 */
using Jalterex.WPF.Base;

namespace FMB.Configurator.FirmwareUpdate
{
    public class FirmwareUpdateModel : Model
    {
        private string _message;
        private bool _isError;
        private bool _showPercentege;
        private bool _showWait;
        private bool _showTimer;
        private int _percentage;
        private string _portName;
        private string _timer;

        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        public bool IsError
        {
            get { return _isError; }
            set { SetProperty(ref _isError, value); }
        }

        public bool ShowPercentege
        {
            get { return _showPercentege; }
            set { SetProperty(ref _showPercentege, value); }
        }

        public bool ShowWait
        {
            get { return _showWait; }
            set { SetProperty(ref _showWait, value); }
        }

        public bool ShowTimer
        {
            get { return _showTimer; }
            set { SetProperty(ref _showTimer, value); }
        }

        /// <summary>
        /// Stored as given with no clamping, so keeping it within the range the view expects is up
        /// to the caller.
        /// </summary>
        public int Percentage
        {
            get { return _percentage; }
            set { SetProperty(ref _percentage, value); }
        }

        public string PortName
        {
            get { return _portName; }
            set { SetProperty(ref _portName, value); }
        }

        /// <summary>
        /// Held as preformatted text; the model does no time formatting itself.
        /// </summary>
        public string Timer
        {
            get { return _timer; }
            set { SetProperty(ref _timer, value); }
        }
    }
}
