/*
 * Code-behind for the command view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace FMB.Configurator.Command
{
    public partial class CommandView : UserControl
    {
        public CommandView()
        {
            InitializeComponent();
        }
    }
}
