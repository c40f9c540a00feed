/*
 * One option of a parameter as read from XML. The Value attribute identifies it, and
 * LocalizationDictionary matches it case-insensitively against a key's second segment. Label and
 * Tooltip child elements hold its texts.
 */
using System.Xml.Serialization;
using Jalterex.WPF.Base;

namespace UI.Core.Localization
{
    [XmlRoot]
    public class Option : Model
    {
        private string _value;
        private string _label;
        private string _tooltip;

        [XmlAttribute]
        public string Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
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
    }
}
