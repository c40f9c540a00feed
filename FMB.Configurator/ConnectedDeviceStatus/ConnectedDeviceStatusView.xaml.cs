using System.Windows.Controls;

namespace FMB.Configurator.ConnectedDeviceStatus
{
    /// <summary>
    /// The connected-device status bar: type, hardware, IMEI and firmware of the device or the offline configuration.
    /// </summary>
    public partial class ConnectedDeviceStatusView : UserControl
    {
        public ConnectedDeviceStatusView()
        {
            // Named elements from the XAML exist only after this call.
            InitializeComponent();
        }
    }
}
