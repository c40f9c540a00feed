using System.Windows.Controls;

namespace FMB.Configurator.FirmwareUpdate
{
    /// <summary>
    /// Interaction logic for FirmwareUpdateView.xaml
    /// </summary>
    public partial class FirmwareUpdateView : UserControl
    {
        /// <summary>
        /// Builds the controls declared in the matching XAML file.
        /// </summary>
        public FirmwareUpdateView()
        {
            InitializeComponent();
        }
    }
}
