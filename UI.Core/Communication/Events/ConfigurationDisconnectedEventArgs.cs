/*
 * Event data that reports which ConfigurationType was disconnected. The value is fixed at
 * construction.
 */
using System;
using UI.Core.Conventions;

namespace UI.Core.Communication.Events
{
    public class ConfigurationDisconnectedEventArgs : EventArgs
    {
        public ConfigurationType ConfigurationType { get; private set; }

        public ConfigurationDisconnectedEventArgs(ConfigurationType configurationType)
        {
            ConfigurationType = configurationType;
        }
    }
}
