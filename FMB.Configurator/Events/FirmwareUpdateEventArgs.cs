/*
 * Event data carrying a firmware file path, set once in the constructor and read-only afterwards.
 */
using System;

namespace FMB.Configurator.Events
{
    public class FirmwareUpdateEventArgs : EventArgs
    {
        public string FirmwareFilePath { get; private set; }

        public FirmwareUpdateEventArgs(string firmwareFilePath)
        {
            FirmwareFilePath = firmwareFilePath;
        }
    }
}
