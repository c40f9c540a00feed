/*
 * Holds an ExternalData flag as an XML attribute and a collection of IoItem entries. Because the
 * collection carries XmlElement, each item is written as a repeated IOItem child element directly
 * under the root, with no wrapping element. Available is inherited unchanged.
 */
#region Using Directives
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using Jalterex.WPF.Base;
#pragma warning disable 1591

#endregion // Using Directives


namespace UI.Core.Config
{
    [XmlRoot]
    public class IoConfiguration : ViewConfigurationBase
    {
        private bool _externalData;
        private ObservableCollection<IoItem> _ioItems;

        #region Properties
        [XmlAttribute]
        public bool ExternalData
        {
            get
            {
                return _externalData;
            }
            set { SetProperty(ref _externalData, value, "ExternalData"); }
        }

        [XmlElement(ElementName = "IOItem")]
        public ObservableCollection<IoItem> IoItems
        {
            get
            {
                return _ioItems;
            }
            set { SetProperty(ref _ioItems, value, "IoItems"); }
        }
        #endregion
    }

}
