/*
 * Root of one localization XML file. It holds the flat list of Parameter elements read from
 * repeated <Parameter> children.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Jalterex.WPF.Base;

namespace UI.Core.Localization
{
    [XmlRoot]
    public class LocalizationRoot : Model
    {
        public LocalizationRoot()
        {
            Parameters = new ObservableCollection<Parameter>();
        }

        [XmlElement(ElementName = "Parameter")]
        public ObservableCollection<Parameter> Parameters { get; set; }
    }
}
