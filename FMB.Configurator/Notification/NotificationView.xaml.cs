/*
 * Code-behind for the notification view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace FMB.Configurator.Notification
{
    public partial class NotificationView : UserControl
    {
        public NotificationView()
        {
            InitializeComponent();
        }
    }
}
