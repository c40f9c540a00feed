/*
 * Code-behind for the security view; the constructor only builds the XAML-declared layout through
 * InitializeComponent.
 */
#region usings

using System.Windows;
using System.Windows.Controls;

#endregion

namespace FMB.Configurator.Security
{
    /// <summary>
    ///     Interaction logic for Security.xaml
    /// </summary>
    public partial class SecurityView : UserControl
    {
     
        public SecurityView()
        {
            InitializeComponent();
        }
    }
}
