using System.Collections.ObjectModel;
using UI.Core.Factory.Controls;
using UI.Core.Interfaces;

namespace FMB.Configurator.IButton
{
    /// <summary>
    /// Model of the iButton page: the list of iButton ids, kept as the page's control so that
    /// its values are read and written with the configuration.
    /// </summary>
    public class IButtonModel : ModelAbstract
    {
        private ListControl _iButtons;

        public ListControl IButtons
        {
            get { return _iButtons; }
            set
            {
                SetProperty(ref _iButtons, value);
                // Setting IButtons replaces Controls with a collection holding only this list, so
                // the page has exactly one control.
                Controls = new ObservableCollection<ControlBase> { value };
            }
        }
    }
}
