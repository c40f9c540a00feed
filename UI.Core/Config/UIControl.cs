/*
 * Defines the XML-serializable model behind a generated configuration UI. UiControl describes one
 * input control, can hold nested UiControl elements, and picks a concrete control kind from its
 * attributes when none is given. ListConfiguration and CollectionConfiguration hold reusable list
 * and option-set definitions; CollectionConfiguration turns its items into localized content keyed
 * by parameter. Configuration is the root element that owns every section, and GeneratedViewsList
 * merges its view sections into one sequence. Properties store values through the Model base
 * class's SetProperty, except ListConfiguration.Min and Max, which assign their fields directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using Jalterex.WPF.Base;

namespace UI.Core.Config
{
    /// <summary>
    /// One control read from a UiControl element, with most settings as XML attributes and child
    /// UiControl elements collected into NestedControls, so controls can form a tree of any depth.
    /// </summary>
    [XmlRoot]
    public class UiControl : Model
    {
        /// <summary>
        /// Shared by every instance and incremented in each constructor, never reset, so OrderId
        /// follows creation order across the whole process: the third UiControl created gets 3, and
        /// a second loaded configuration continues counting from where the first stopped.
        /// </summary>
        private static int _orderIdValue;
        /// <summary>
        /// Together with DefaultMaxValue this marks an unbounded range, which DetectedControlType
        /// sees as Min != Max when it picks a numeric control.
        /// </summary>
        public const double DefaultMinValue = double.MinValue;
        public const double DefaultMaxValue = double.MaxValue;
        /// <summary>
        /// Initial text limit, kept unless the XML supplies a TextMaxLength attribute.
        /// </summary>
        public const int DefaultTextMaxLength = 160;
        #region privateFields
        /// <summary>
        /// Not serialized, so it always comes from the static counter; because XmlSerializer runs
        /// the parameterless constructor, loaded controls are numbered in the order they are read.
        /// </summary>
        private int _orderId;
        private int _parameterId;
        private string _label;
        private string _list;
        private string _parameterType;
        private string _collection;
        private string _sourceBindToList;
        private string _series;
        private string _groupName;
        private double _min = DefaultMinValue;
        private double _max = DefaultMaxValue;
        /// <summary>
        /// Zero means "not set"; the Increment getter reports 1 in that case.
        /// </summary>
        private double _increment;
        /// <summary>
        /// Excluded from XML, so it only ever holds a value assigned in code.
        /// </summary>
        private long _mask;
        private string _action;
        private string _actionParameter;
        private int _minId;
        private int _maxId;
        private string _default;
        private int _textMaxLength = DefaultTextMaxLength;
        private int _textMinLength;
        private bool _optional;
        private TextWrapping _textWrap = TextWrapping.NoWrap;
        private System.Windows.Controls.Orientation _orientation;
        private int _visibilityDependOnId;
        private string _visibilityDependOnValue;
        private string _units;
        /// <summary>
        /// Not created by the constructor, so it is null until code or deserialization assigns it
        /// and callers must check before iterating.
        /// </summary>
        private ObservableCollection<UiControl> _nestedControls;
        private UI.Core.Conventions.ControlType _controlType;
        private string _validate;
        #endregion
        /// <summary>
        /// Every construction path, including deserialization, passes through here, so every
        /// instance gets an OrderId and starts as Vertical.
        /// </summary>
        public UiControl()
        {
            _orderIdValue++;
            this.OrderId = _orderIdValue;
            // Default only; an Orientation attribute in the XML overwrites it after construction.
            this.Orientation = System.Windows.Controls.Orientation.Vertical;
        }

        #region properties

        [XmlIgnore]
        public int OrderId
        {
            get { return _orderId; }
            set { SetProperty(ref _orderId, value); }
        }

        [XmlAttribute]
        public int ParameterId
        {
            get { return _parameterId; }
            set { SetProperty(ref _parameterId, value); }
        }

        [XmlAttribute]
        public string Label
        {
            get { return _label; }
            set { SetProperty(ref _label, value); }
        }

        [XmlAttribute]
        public string List
        {
            get { return _list; }
            set { SetProperty(ref _list, value); }
        }

        [XmlAttribute]
        public string ParameterType
        {
            get { return _parameterType; }
            set { SetProperty(ref _parameterType, value); }
        }

        [XmlAttribute]
        public string Collection
        {
            get { return _collection; }
            set { SetProperty(ref _collection, value); }
        }

        [XmlAttribute]
        public string SourceBindToList
        {
            get { return _sourceBindToList; }
            set { SetProperty(ref _sourceBindToList, value); }
        }

        [XmlAttribute]
        public string Series
        {
            get { return _series; }
            set { SetProperty(ref _series, value); }
        }

        [XmlAttribute]
        public string GroupName
        {
            get { return _groupName; }
            set { SetProperty(ref _groupName, value); }
        }

        [XmlAttribute]
        public double Min
        {
            get { return _min; }
            set { SetProperty(ref _min, value); }
        }

        [XmlAttribute]
        public double Max
        {
            get { return _max; }
            set { SetProperty(ref _max, value); }
        }

        [XmlAttribute]
        public double Increment
        {
            // An unset or zero step reads as 1, e.g. an Increment attribute of 0.5 reads as 0.5
            // but a missing one reads as 1; a negative value is returned unchanged.
            get { return _increment != 0 ? _increment : 1; }
            set { SetProperty(ref _increment, value); }
        }

        [XmlIgnore]
        public long Mask
        {
            get { return _mask; }
            set { SetProperty(ref _mask, value); }
        }

        [XmlAttribute]
        public string Action
        {
            get { return _action; }
            set { SetProperty(ref _action, value); }
        }

        [XmlAttribute]
        public string ActionParameter
        {
            get { return _actionParameter; }
            set { SetProperty(ref _actionParameter, value); }
        }

        [XmlAttribute]
        public int MinId
        {
            get { return _minId; }
            set { SetProperty(ref _minId, value); }
        }

        [XmlAttribute]
        public int MaxId
        {
            get { return _maxId; }
            set { SetProperty(ref _maxId, value); }
        }

        [XmlAttribute]
        public string Default
        {
            get { return _default; }
            set { SetProperty(ref _default, value); }
        }

        [XmlAttribute]
        public int TextMaxLength
        {
            get { return _textMaxLength; }
            set { SetProperty(ref _textMaxLength, value); }
        }

        [XmlAttribute]
        public int TextMinLength
        {
            get { return _textMinLength; }
            set { SetProperty(ref _textMinLength, value); }
        }

        [XmlAttribute]
        public bool Optional
        {
            get { return _optional; }
            set { SetProperty(ref _optional, value); }
        }

        [XmlAttribute]
        public TextWrapping TextWrap
        {
            get { return _textWrap; }
            set
            {
                TextWrapping parsed;
                // The incoming value is turned into its name and parsed back; the TryParse result
                // is ignored, so if parsing failed the zero value of TextWrapping would be stored.
                Enum.TryParse(value.ToString(), out parsed);
                SetProperty(ref _textWrap, parsed);
            }
        }

        [XmlAttribute]
        public System.Windows.Controls.Orientation Orientation
        {
            get { return _orientation; }
            set
            {
                System.Windows.Controls.Orientation parsed;
                // Unlike TextWrap, a failed parse falls back to Vertical rather than the enum's
                // zero value.
                if (!Enum.TryParse(value.ToString(), out parsed))
                {
                    parsed = System.Windows.Controls.Orientation.Vertical;
                }
                SetProperty(ref _orientation, parsed);
            }
        }

        [XmlAttribute]
        public int VisibilityDependOnId
        {
            get { return _visibilityDependOnId; }
            set { SetProperty(ref _visibilityDependOnId, value); }
        }

        [XmlAttribute]
        public string VisibilityDependOnValue
        {
            get { return _visibilityDependOnValue; }
            set { SetProperty(ref _visibilityDependOnValue, value); }
        }

        [XmlAttribute]
        public string Units
        {
            get { return _units; }
            set { SetProperty(ref _units, value); }
        }

        /// <summary>
        /// Child UiControl elements appear directly inside the parent element with no wrapper
        /// element, because XmlElement is applied to a collection.
        /// </summary>
        [XmlElement(ElementName = "UiControl")]
        public ObservableCollection<UiControl> NestedControls
        {
            get { return _nestedControls; }
            set { SetProperty(ref _nestedControls, value); }
        }

        [XmlAttribute]
        public UI.Core.Conventions.ControlType ControlType
        {
            get { return _controlType; }
            set { SetProperty(ref _controlType, value); }
        }

        [XmlAttribute]
        public string Validate
        {
            get { return _validate; }
            set { SetProperty(ref _validate, value); }
        }

        /// <summary>
        /// Resolves which control to build: an explicit ControlType wins; only Automatic goes
        /// through the checks below, whose order decides ties.
        /// </summary>
        [XmlIgnore]
        public UI.Core.Conventions.ControlType DetectedControlType
        {
            get
            {
                if (this.ControlType != UI.Core.Conventions.ControlType.Automatic)
                    return this.ControlType;
                else
                {
                    // First match wins, so a control with both Action and List set becomes a
                    // Button, and one with List "x" and ParameterType "string" becomes a List.
                    if (!string.IsNullOrEmpty(Action))
                        return UI.Core.Conventions.ControlType.Button;
                    if (!string.IsNullOrEmpty(List))
                        return UI.Core.Conventions.ControlType.List;
                    if (!string.IsNullOrEmpty(Series))
                        return UI.Core.Conventions.ControlType.Series;
                    if (!string.IsNullOrEmpty(GroupName))
                        return UI.Core.Conventions.ControlType.GroupBox;
                    if (!string.IsNullOrEmpty(Collection))
                        return UI.Core.Conventions.ControlType.ToggleButtonExtended;
                    // ParameterType is compared in lower case, so "String" and "STRING" match; a
                    // null ParameterType skips every string test.
                    if (ParameterType?.ToLower() == "string")
                        return UI.Core.Conventions.ControlType.TextBox;
                    if (ParameterType?.ToLower() == "mac")
                        return UI.Core.Conventions.ControlType.Mac;
                    if (ParameterType?.ToLower() == "pin")
                        return UI.Core.Conventions.ControlType.Pin;
                    if (ParameterType?.ToLower() == "lls")
                        return UI.Core.Conventions.ControlType.Lls;

                    // Only an explicit Min = Max = 0 with MinId and MaxId both 0 gives a TextBox.
                    // With the default unbounded range Min != Max, so ParameterType "double" gives
                    // DoubleUpDown and anything else gives IntegerUpDown. Min = Max = 5 fails both
                    // branches and also gives IntegerUpDown, even for "double".
                    if (Min == Max
                        && Min == 0 && MinId == 0 && MaxId == 0)
                        return UI.Core.Conventions.ControlType.TextBox;
                    else if (Min != Max && ParameterType?.ToLower() == "double")
                    {
                        return UI.Core.Conventions.ControlType.DoubleUpDown;
                    }
                    return UI.Core.Conventions.ControlType.IntegerUpDown;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Its ParameterId hides UiControl.ParameterId with a separate field, so reading through a
    /// UiControl reference returns the base value while reading through a GeozoneItem reference
    /// returns this one.
    /// </summary>
    public class GeozoneItem : UiControl
    {
        #region privateFields
        private int _parameterId;
        private string _collection;
        #endregion

        #region properties
        [XmlAttribute]
        public int ParameterId
        {
            get { return _parameterId; }
            set { SetProperty(ref _parameterId, value); }
        }
        #endregion
    }

    /// <summary>
    /// A view configuration element that carries one ParameterId attribute; Configuration holds a
    /// single instance in its Keyword element.
    /// </summary>
    [XmlRoot]
    public class Keyword : ViewConfigurationBase
    {
        #region privateFields
        private int _parameterId;
        #endregion

        #region properties
        [XmlAttribute]
        public int ParameterId
        {
            get { return _parameterId; }
            set { SetProperty(ref _parameterId, value); }
        }
        #endregion
    }

    /// <summary>
    /// A named list definition: StartId and NumberOfItems give the id range, and zero ItemsInColumn
    /// or TextMaxLength fall back to the defaults below.
    /// </summary>
    [XmlRoot]
    public class ListConfiguration : Model
    {
        #region privateFields
        private const int DefaultItemsInColumn = 10;
        private const int DefaultTextMaxLength = 160;
        private string _name;
        private string _listType;
        private int _startId;
        private int _numberOfItems;
        private int _itemsInColumn;
        private int _textMaxLength;
        /// <summary>
        /// Starts unbounded like UiControl, using the same shared constants.
        /// </summary>
        private double _min = UiControl.DefaultMinValue;
        private double _max = UiControl.DefaultMaxValue;
        private string _validate;
        #endregion

        #region properties
        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        [XmlAttribute]
        public string ListType
        {
            get { return _listType; }
            set { SetProperty(ref _listType, value); }
        }

        [XmlAttribute]
        public int StartId
        {
            get { return _startId; }
            set { SetProperty(ref _startId, value); }
        }

        [XmlAttribute]
        public int NumberOfItems
        {
            get { return _numberOfItems; }
            set { SetProperty(ref _numberOfItems, value); }
        }

        [XmlAttribute]
        public int ItemsInColumn
        {
            // Zero means unset, so an omitted attribute reads as 10 items per column.
            get { return _itemsInColumn != 0 ? _itemsInColumn : DefaultItemsInColumn; }
            set { SetProperty(ref _itemsInColumn, value); }
        }

        [XmlAttribute]
        public int TextMaxLength
        {
            // Zero reads as 160, the same figure as UiControl.DefaultTextMaxLength but kept as its
            // own constant.
            get { return _textMaxLength != 0 ? _textMaxLength : DefaultTextMaxLength; }
            set { SetProperty(ref _textMaxLength, value); }
        }

        [XmlAttribute]
        public double Min
        {
            get { return _min; }
            // Assigned directly rather than through SetProperty, unlike the other properties of
            // this class.
            set { _min = value; }
        }

        [XmlAttribute]
        public double Max
        {
            get { return _max; }
            set { _max = value; }
        }

        [XmlAttribute]
        public string Validate
        {
            get { return _validate; }
            set { SetProperty(ref _validate, value); }
        }
        #endregion
    }

    /// <summary>
    /// A named set of CollectionItem entries shown as buttons; ButtonsInRow reads as 2 when unset
    /// or zero.
    /// </summary>
    [XmlRoot]
    public class CollectionConfiguration : Model
    {
        #region privateFields
        private const int DefaultButtonsInRow = 2;
        private string _name;
        private string _collectionType;
        private int _buttonsInRow;
        private long _mask;
        private ObservableCollection<CollectionItem> _collectionItems;
        #endregion
        /// <summary>
        /// Starts with an empty item collection so GetItemsList can call Any() on a configuration
        /// built in code; deserialization may assign a different collection.
        /// </summary>
        public CollectionConfiguration()
        {
            this.CollectionItems = new ObservableCollection<CollectionItem>();
        }
        #region properties
        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        [XmlAttribute]
        public string CollectionType
        {
            get { return _collectionType; }
            set { SetProperty(ref _collectionType, value); }
        }

        [XmlAttribute]
        public int ButtonsInRow
        {
            get { return _buttonsInRow != 0 ? _buttonsInRow : DefaultButtonsInRow; }
            set { SetProperty(ref _buttonsInRow, value); }
        }

        [XmlAttribute]
        public long Mask
        {
            get { return _mask; }
            set { SetProperty(ref _mask, value); }
        }

        [XmlElement(ElementName = "CollectionItem")]
        public ObservableCollection<CollectionItem> CollectionItems
        {
            get { return _collectionItems; }
            set { SetProperty(ref _collectionItems, value); }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Builds a map from localized content to item value for one parameter. An empty item set
        /// yields the result converted from a null dictionary; otherwise each item becomes an
        /// entry, then InfoLocator.LocateCompositeInfo is called with the same parameter id, Name
        /// and items.
        /// </summary>
        public Jalterex.Functional.Maybe<Dictionary<UI.Core.Localization.ContentObject, int>> GetItemsList(int parameterId)
        {
            // The null is cast to the dictionary type so it converts into the Maybe return type
            // like a normal dictionary; LocateCompositeInfo is not called on this path.
            if (!CollectionItems.Any())
                return (Dictionary<UI.Core.Localization.ContentObject, int>)null;

            Dictionary<UI.Core.Localization.ContentObject, int> elements = new Dictionary<UI.Core.Localization.ContentObject, int>();
            foreach (var item in CollectionItems)
            {
                // The content id joins item value and collection name, e.g. Value 3 in a
                // collection named "Mode" gives "3.Mode"; the entry maps back to 3. Dictionary.Add
                // throws if two items produce keys that compare equal.
                elements.Add(new UI.Core.Localization.ContentObject(parameterId, string.Format("{0}.{1}", item.Value, Name), item.Text, null, true), item.Value);
            }
            UI.Core.Localization.InfoLocator.LocateCompositeInfo(parameterId, Name, CollectionItems);
            return elements;
        }

        #endregion
    }

    /// <summary>
    /// One option of a collection: Text is its display text and Value the integer it stands for.
    /// </summary>
    [XmlRoot]
    public class CollectionItem : Model
    {
        #region privateFields
        private string _text;
        private int _value;
        #endregion

        #region properties
        [XmlAttribute]
        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        [XmlAttribute]
        public int Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }
        #endregion
    }

    /// <summary>
    /// Root element of a configuration file; every section is a repeated element mapped onto one of
    /// the collections below.
    /// </summary>
    [XmlRoot(ElementName = "Configuration")]
    public class Configuration : Model
    {
        #region privateFields
        private Guid _identity;
        // helps to detect currently selected configuration between all FM's
        private bool _selected;
        private string _version;
        private string _hwVersion;
        private string _title;
        private string _minimumConfiguratorVersion;                   // Identities configurator compatible with this configuration
        private string _fmType;
        private Keyword _keyword;
        #endregion

        #region Constructor
        public Configuration()
        {
            // Identity is not serialized, so every load or construction gets a fresh Guid, and two
            // copies of the same file never share one.
            Identity = Guid.NewGuid();
            // All section collections start empty so code can iterate or add to them even when the
            // XML omits a section.
            this.SeriesConfigurations = new ObservableCollection<SeriesConfiguration>();
            this.CollectionConfigurations = new ObservableCollection<CollectionConfiguration>();
            this.ViewConfigurations = new ObservableCollection<ViewConfiguration>();
            this.ListConfigurations = new ObservableCollection<ListConfiguration>();
            this.IoConfigurations = new ObservableCollection<IoConfiguration>();
            this.DataAcquisitionConfigurations = new ObservableCollection<DataAcquisitionConfiguration>();
            IbuttonConfiguration = new ObservableCollection<IbuttonConfiguration>();
            this.GeofencingConfigurations = new ObservableCollection<GeofencingConfiguration>();
        }
        #endregion

        #region properties

        [XmlIgnore]
        public Guid Identity
        {
            get { return _identity; }
            set { SetProperty(ref _identity, value); }
        }

        /// <summary>
        /// Excluded from XML, so selection is runtime state only and starts false after each load.
        /// </summary>
        [XmlIgnore]
        public bool Selected
        {
            get { return _selected; }
            set { SetProperty(ref _selected, value); }
        }

        [XmlElement]
        public string Version
        {
            get { return _version; }
            set { SetProperty(ref _version, value); }
        }

        [XmlElement]
        public string HwVersion
        {
            get { return _hwVersion; }
            set { SetProperty(ref _hwVersion, value); }
        }

        [XmlElement]
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        [XmlElement]
        public string MinimumConfiguratorVersion
        {
            get { return _minimumConfiguratorVersion; }
            set { SetProperty(ref _minimumConfiguratorVersion, value); }
        }

        [XmlElement]
        public string FmType
        {
            get { return _fmType; }
            set { SetProperty(ref _fmType, value); }
        }

        /// <summary>
        /// Null unless the XML has a Keyword element or code assigns one.
        /// </summary>
        [XmlElement]
        public Keyword Keyword
        {
            get { return _keyword; }
            set { SetProperty(ref _keyword, value); }
        }

        [XmlElement(ElementName = "SeriesConfiguration")]
        public ObservableCollection<SeriesConfiguration> SeriesConfigurations { get; set; }

        [XmlElement(ElementName = "CollectionConfiguration")]
        public ObservableCollection<CollectionConfiguration> CollectionConfigurations { get; set; }

        [XmlElement(ElementName = "ViewConfiguration")]
        public ObservableCollection<ViewConfiguration> ViewConfigurations { get; set; }

        [XmlElement(ElementName = "ListConfiguration")]
        public ObservableCollection<ListConfiguration> ListConfigurations { get; set; }

        [XmlElement(ElementName = "IO")]
        public ObservableCollection<IoConfiguration> IoConfigurations { get; set; }

        [XmlElement(ElementName = "DataAcquisition")]
        public ObservableCollection<DataAcquisitionConfiguration> DataAcquisitionConfigurations { get; set; }

        [XmlElement(ElementName = "Geofencing")]
        public ObservableCollection<GeofencingConfiguration> GeofencingConfigurations { get; set; }

        [XmlElement(ElementName = "IButton")]
        public ObservableCollection<IbuttonConfiguration> IbuttonConfiguration { get; set; }

        /// <summary>
        /// Builds a new collection on every read, in a fixed order: views, geofencing, IO, data
        /// acquisition, then IButton sections; series, collection and list configurations are not
        /// included. Changes to the returned collection do not reach the source sections, and later
        /// changes to the sections show only on the next read.
        /// </summary>
        public ObservableCollection<ViewConfigurationBase> GeneratedViewsList
        {
            get
            {
                var tmp = new ObservableCollection<ViewConfigurationBase>();
                foreach (var item in ViewConfigurations)
                {
                    tmp.Add(item);
                }
                foreach (var item in GeofencingConfigurations)
                {
                    tmp.Add(item);
                }
                foreach (var item in IoConfigurations)
                {
                    tmp.Add(item);
                }
                foreach (var item in DataAcquisitionConfigurations)
                {
                    tmp.Add(item);
                }
                foreach (var item in IbuttonConfiguration)
                {
                    tmp.Add(item);
                }
                return tmp;
            }
        }

        #endregion

        /// <summary>
        /// Version "v" with HwVersion "h" gives "Configuration v - h"; null values print as empty
        /// text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Configuration {0} - {1}", Version, HwVersion);
        }
    }

    /// <summary>
    /// A view configuration whose LlsItem child elements are gathered into LlsItems; the collection
    /// is not created in code, so it is null when no items are read or assigned.
    /// </summary>
    [XmlRoot]
    public class LlsConfiguration : ViewConfigurationBase
    {
        #region privateFields
        private ObservableCollection<LlsItem> _llsItems;
        #endregion
        #region properties
        [XmlElement(ElementName = "LlsItem")]
        public ObservableCollection<LlsItem> LlsItems
        {
            get { return _llsItems; }
            set { SetProperty(ref _llsItems, value); }
        }
        #endregion
    }

    /// <summary>
    /// One LlsItem entry pairing a parameter id with its display label.
    /// </summary>
    [XmlRoot]
    public class LlsItem : Model
    {
        #region privateFields
        private string _label;
        private int _parameterId;
        #endregion

        #region properties
        [XmlAttribute]
        public int ParameterId
        {
            get { return _parameterId; }
            set { SetProperty(ref _parameterId, value); }
        }

        [XmlAttribute]
        public string Label
        {
            get { return _label; }
            set { SetProperty(ref _label, value); }
        }
        #endregion
    }

    /// <summary>
    /// Holds an event id and derives two parameter ids from it through
    /// PropertyIdCalulator.CalculatePropertyId; the id is fixed by the constructor and only
    /// readable inside the class.
    /// </summary>
    public class SmsEvent : Model
    {
        #region privateFields
        private int _smsEventId;
        #endregion
        public SmsEvent(int smsEventId)
        {
            SmsEventId = smsEventId;
        }
        private int SmsEventId
        {
            get { return _smsEventId; }
            set { SetProperty(ref _smsEventId, value); }
        }
        /// <summary>
        /// Phone uses the event id less 1000 in the third argument and Text uses the id itself,
        /// e.g. id 1500 passes 500 for Phone and 1500 for Text; both are recomputed on every read.
        /// </summary>
        public int Phone { get { return PropertyIdCalulator.CalculatePropertyId(0, 0, SmsEventId - 1000, 0); } }
        public int Text { get { return PropertyIdCalulator.CalculatePropertyId(0, 0, SmsEventId, 0); } }
    }
}
