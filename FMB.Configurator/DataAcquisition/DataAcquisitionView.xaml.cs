/*
 * Code-behind for the data acquisition view; the constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace FMB.Configurator.DataAcquisition
{
    public partial class DataAcquisitionView : UserControl
    {
        public DataAcquisitionView()
        {
            InitializeComponent();
        }
    }
}
