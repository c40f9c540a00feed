/*
 * One cached tooltip entry built by InfoLocator. It has a header and body for the tooltip, the Id
 * of its parameter, and optional description texts for the help panel. InfoAvaliable marks entries
 * built from localized text, and HaveDescription marks those that also found a ".Description"
 * string; OnShowHelp needs both. A default instance has both flags false and serves as
 * InfoLocator's empty selection.
 */
namespace UI.Core.Localization
{
    using Jalterex.WPF.Base;

    public class ToolTipObject : Model
    {
        private bool _infoAvaliable;
        private bool _parameterless;
        private string id;
        private string _tooltipHeader;
        private string _tooltipBody;
        private bool _haveDescription;
        private string _descriptionHeader;
        private string _descriptionBody;

        public bool InfoAvaliable
        {
            get { return _infoAvaliable; }
            set { SetProperty(ref _infoAvaliable, value); }
        }

        public bool Parameterless
        {
            get { return _parameterless; }
            set { SetProperty(ref _parameterless, value); }
        }

        /// <summary>
        /// Always the bare parameter id, so a composite entry cached under "12.3" still carries
        /// "12".
        /// </summary>
        public string Id
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }

        public string ToolTipHeader 
        { 
            get { return _tooltipHeader; }
            set { SetProperty(ref _tooltipHeader, value); }
        }

        public string ToolTipBody
        { 
            get { return _tooltipBody; }
            set { SetProperty(ref _tooltipBody, value); }
        }

        public bool HaveDescription
        {
            get { return _haveDescription; }
            set { SetProperty(ref _haveDescription, value); }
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
    }
}
