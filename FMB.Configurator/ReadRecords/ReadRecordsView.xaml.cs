/*
 * Code-behind for the record-reading view; the constructor only builds the XAML-declared layout
 * through InitializeComponent.
 */
#region usings

using System.Windows.Controls;

#endregion

namespace FMB.Configurator.ReadRecords
{
    /// <summary>
    ///     Interaction logic for ReadRecords.xaml
    /// </summary>
    public partial class ReadRecordsView : UserControl
    {
        public ReadRecordsView()
        {
            InitializeComponent();
        }
    }
}
