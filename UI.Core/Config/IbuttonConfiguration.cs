/*
 * Adds StartId and Count attributes to ViewConfigurationBase for XML. Available reports true once
 * StartId is nonzero or the inherited UiControls collection has at least one entry; Count takes no
 * part in that test.
 */
#region Using Directives
using System.Xml.Serialization;
using Microsoft.Win32;
using Jalterex.WPF.Base;
#pragma warning disable 1591

#endregion // Using Directives

namespace UI.Core.Config
{
    [XmlRoot]
    public class IbuttonConfiguration : ViewConfigurationBase
    {
        private int _startId; 
        private int _count;

        public override bool Available
        { get { return StartId != 0 || UiControls.Count > 0; } }

        #region Properties
        [XmlAttribute]
        public int StartId
        {
            get
            {
                return _startId;
            }
            set { SetProperty(ref _startId, value, "StartId"); }
        }
        [XmlAttribute]
        public int Count
        {
            get { return _count; }
            set { SetProperty(ref _count, value, "Count"); }
        }
        #endregion
    }

}
