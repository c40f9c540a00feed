/*
 * Event data holding a Configuration fixed at construction. It has the same shape as
 * OfflineConfigurationSelectorEventArgs, but as a separate type the two are not interchangeable in
 * handler signatures.
 */
using System;
using UI.Core.Config;
using UI.Core.Communication;

namespace FMB.Configurator.Events
{
    public class OnlineToOfflineConfigurationSelectorEventArgs : EventArgs
    {
        public Configuration Configuration { get; private set; }
        public OnlineToOfflineConfigurationSelectorEventArgs(Configuration configuration)
        {
            Configuration = configuration;
        }
    }
}
