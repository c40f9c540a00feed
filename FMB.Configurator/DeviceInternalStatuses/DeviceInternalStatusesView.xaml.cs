/*
 * Code-behind for the internal statuses view; the constructor only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace FMB.Configurator.DeviceInternalStatuses
{
    public partial class DeviceInternalStatusesView : UserControl
    {
        public DeviceInternalStatusesView()
        {
            InitializeComponent();
        }
    }
}
