/*
 * Event data carrying one Configuration, fixed at construction, which handlers can read but not
 * replace.
 */
using System;
using UI.Core.Config;

namespace FMB.Configurator.Events
{
    public class OfflineConfigurationSelectorEventArgs : EventArgs
    {
        public Configuration Configuration { get; private set; }

        public OfflineConfigurationSelectorEventArgs(Configuration configuration)
        {
            Configuration = configuration;
        }
    }
}
