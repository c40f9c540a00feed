// Stand-in for the maker's Jalterex.WPF.Base library: the text box the generated controls use.
using System.Windows.Controls;

namespace Jalterex.WPF.Base.UserControls.TextBoxExtended
{
    public class TextBoxExtended : TextBox
    {
    }
}
