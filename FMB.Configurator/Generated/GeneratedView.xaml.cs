using System.Windows.Controls;

namespace FMB.Configurator.Generated
{
    /// <summary>
    /// Interaction logic for GeneratedView.xaml
    /// </summary>
    public partial class GeneratedView : UserControl
    {
        public GeneratedView()
        {
            // Loads the XAML markup; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
