/*
 * Code-behind for the menu view; the constructor loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace FMB.Configurator.Menu
{
    /// <summary>
    /// Represents MenuView.
    /// </summary>
    public partial class MenuView
    {
        public MenuView()
        {
            InitializeComponent();
        }
    }
}
