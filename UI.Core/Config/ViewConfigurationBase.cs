/*
 * Base class for every view configuration. Each instance gets a sequential Id in its constructor,
 * and its Name produces a ViewModel class name. It holds a tree of UiControls that can be
 * flattened into its leaf controls.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Jalterex.WPF.Base;

namespace UI.Core.Config
{
    public abstract class ViewConfigurationBase : Model
    {
        /// <summary>
        /// This counter is shared by all subclasses and starts at 0. Every construction of any
        /// subclass, including one made by the deserializer, takes the next number, so the first
        /// instance gets Id 1.
        /// </summary>
        private static int _id;

        private string _name;
        private ObservableCollection<UiControl> _uiControls;


        protected ViewConfigurationBase()
        {
            UiControls = new ObservableCollection<UiControl>();
            _id++;
            Id = _id;
        }

        [XmlIgnore]
        public int Id { get; private set; }

        [XmlIgnore]
        public string ClassName
        {
            // Strips spaces and punctuation from Name and then appends "ViewModel". For example,
            // "I/O (Basic)" becomes "IOBasicViewModel". Name must be set, or the first Replace
            // throws.
            get { return string.Format("{0}ViewModel", Name.Replace(" ", "").Replace("/", "").Replace("\\", "").Replace("(", "").Replace(")","")) .Replace("!","").Replace("@","").Replace("#","").Replace("$","").Replace("%","").Replace("^","").Replace("*","").Replace(",","").Replace(".",""); }
        }

        [XmlIgnore]
        public virtual bool Available
        {
            get { return UiControls.Count > 0; }
        }

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, "Name"); }
        }

        /// <summary>
        /// Because XmlElement is placed on the collection, the UiControl elements appear directly
        /// under the view element with no wrapper element.
        /// </summary>
        [XmlElement(ElementName = "UiControl")]
        public ObservableCollection<UiControl> UiControls
        {
            get { return _uiControls; }
            set { SetProperty(ref _uiControls, value, "UiControls"); }
        }

        [XmlIgnore]
        public ObservableCollection<UiControl> UiControlsWithNested
        {
            get { return GetFlattenedUiControls(UiControls); }
        }

        /// <summary>
        /// Depth-first walk that builds a new collection on every call. A control that has nested
        /// controls is replaced by its leaves and is not added itself. For example, A(B, C(D)), E
        /// gives B, D, E.
        /// </summary>
        private static ObservableCollection<UiControl> GetFlattenedUiControls(ObservableCollection<UiControl> uiControls)
        {
            var result = new ObservableCollection<UiControl>();
            foreach (var uiControl in uiControls)
            {
                if (uiControl.NestedControls.Count > 0)
                {
                    foreach (var nestedUiControl in GetFlattenedUiControls(uiControl.NestedControls))
                    {
                        result.Add(nestedUiControl);
                    }
                    continue;
                }
                
                result.Add(uiControl);
            }
            return result;
        }
    }
}
