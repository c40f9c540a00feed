/*
 * Defines one column of a series as a Type string read from an XML attribute. SeriesConfiguration
 * copies it into each generated control's ParameterType.
 */
#region Using Directives
using System; 
using System.Xml.Serialization;
using Microsoft.Win32;
using Jalterex.WPF.Base;
#pragma warning disable 1591

#endregion // Using Directives

namespace UI.Core.Config
{
    [XmlRoot]
    public class SeriesValue : Model
    {
        private string _type;
        #region Properties

        [XmlAttribute]
        public string Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, "Type"); }
        }
        #endregion 
    }
}
