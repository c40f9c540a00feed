/*
 * Holds the content of one opened help panel: a title, a description header and body, and a list
 * of related tooltip entries shown with it. InfoLocator builds a new instance each time help is
 * shown and fills it in place. Setters go through the inherited SetProperty.
 */
using System.Collections.ObjectModel;
using Jalterex.WPF.Base;

namespace UI.Core.Localization
{
    public class HelpObject : Model
    {
        private string _title;
        private string _descriptionHeader;
        private string _descriptionBody;
        private ObservableCollection<ToolTipObject> _satelliteHelpObjects;

        /// <summary>
        /// The list is created here so callers can add related entries right away. InfoLocator's
        /// OnShowHelp relies on this without checking for null.
        /// </summary>
        public HelpObject()
        {
            SatelliteHelpObjects = new ObservableCollection<ToolTipObject>();
        }

        public string Title
        {
            get { return _title; } 
            set { SetProperty(ref _title, value); }
        }

        public string DescriptionHeader
        {
            get { return _descriptionHeader; }
            set { SetProperty(ref _descriptionHeader, value); }
        }

        public string DescriptionBody
        {
            get { return _descriptionBody; }
            set { SetProperty(ref _descriptionBody, value); }
        }

        public ObservableCollection<ToolTipObject> SatelliteHelpObjects
        {
            get { return _satelliteHelpObjects; }
            set { SetProperty(ref _satelliteHelpObjects, value); }
        }
    }
}
