/*
 * Code-behind for the geofencing view, which only loads its XAML-defined content.
 */
namespace FMB.Configurator.Geofencing
{
    using System.Windows.Controls;

    public partial class GeofencingView : UserControl
    {
        public GeofencingView()
        {
            InitializeComponent();
        }
    }
}
