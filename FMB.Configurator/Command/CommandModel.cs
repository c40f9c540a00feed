/*
 * Holds three boolean flags for the command area: whether device commands and whether file
 * commands are shown, and whether reading records is enabled. Every setter writes its backing
 * field through the base Model's SetProperty.
 */
using Jalterex.Functional;
using Jalterex.WPF.Base;

namespace FMB.Configurator.Command
{
    public class CommandModel : Model
    {
        private bool _showDeviceCommands;
        public bool ShowDeviceCommands
        {
            get { return _showDeviceCommands; }
            set { SetProperty(ref _showDeviceCommands, value); }
        }

        private bool _showFileCommands;
        public bool ShowFileCommands
        {
            get { return _showFileCommands; }
            set { SetProperty(ref _showFileCommands, value); }
        }

        private bool _readRecordsEnabled;
        public bool ReadRecordsEnabled
        {
            get { return _readRecordsEnabled; }
            set { SetProperty(ref _readRecordsEnabled, value); }
        }
    }
}
