/*
 * Loads configuration descriptions and localization while the application object is constructed.
 */
using System.Windows;

namespace FMB.Configurator
{
    public partial class App : Application
    {
        public App()
        {
            ConfigurationLoader.Load();
        }
    }
}
