using System.Windows;

namespace FMB.Configurator
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The window's layout is loaded from its XAML by InitializeComponent.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
