/*
 * One localized parameter read from a <Parameter> element. Its Id attribute is matched against a
 * key's first segment, and it carries Label, Tooltip and Description texts plus any number of
 * <Option> children. A bare key returns Label; keys ending in Tooltip or Description return those
 * texts.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Jalterex.WPF.Base;

namespace UI.Core.Localization
{
    [XmlRoot]
    public class Parameter : Model
    {
        private string _id;
        private string _label;
        private string _tooltip;
        private string _description;

        /// <summary>
        /// Options starts empty, so option lookups on a parameter without options find nothing
        /// instead of failing on null.
        /// </summary>
        public Parameter()
        {
            Options = new ObservableCollection<Option>();
        }

        [XmlAttribute]
        public string Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        [XmlElement]
        public string Label
        {
            get { return _label; }
            set { SetProperty(ref _label, value); }
        }

        [XmlElement]
        public string Tooltip
        {
            get { return _tooltip; }
            set { SetProperty(ref _tooltip, value); }
        }

        [XmlElement]
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        [XmlElement(ElementName = "Option")]
        public ObservableCollection<Option> Options { get; set; }
    }
}
