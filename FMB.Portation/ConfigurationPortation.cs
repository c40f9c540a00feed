/*
 * Holds one exported configuration for XML serialization: five header strings and a list of items,
 * each an integer id paired with a string value. The constructor creates an empty observable list,
 * so items can be added right after construction, which the semicolon reader relies on.
 */
using System;
using Jalterex.Functional;


namespace FMB.Portation
{
    [System.Xml.Serialization.XmlRoot]
    public class ConfigurationPortation
    {
        public ConfigurationPortation()
        {
            ConfigurationPortationItems = new System.Collections.ObjectModel.ObservableCollection<ConfigurationPortationItem>();
        }

        [System.Xml.Serialization.XmlElement]
        public string Version { get; set; }

        [System.Xml.Serialization.XmlElement]
        public string HwVersion { get; set; }

        [System.Xml.Serialization.XmlElement]
        public string Title { get; set; }

        [System.Xml.Serialization.XmlElement]
        public string MinConfiguratorVersion { get; set; }

        [System.Xml.Serialization.XmlElement]
        public string FmType { get; set; }

        [System.Xml.Serialization.XmlElement]
        public System.Collections.ObjectModel.ObservableCollection<ConfigurationPortationItem> ConfigurationPortationItems { get; set; }

    }

    [System.Xml.Serialization.XmlRoot]
    public class ConfigurationPortationItem
    {
        [System.Xml.Serialization.XmlAttribute]
        public int Id { get; set; }

        /// <summary>
        /// May be null; the semicolon writer then writes nothing after the item's colon.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string Value { get; set; }
    }
}
