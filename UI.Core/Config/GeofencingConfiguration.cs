/*
 * Describes how a geofencing view is laid out in XML, so XmlSerializer can read and write it. A
 * GeofencingConfiguration is a view configuration that always counts as available. It holds one
 * OutputControl item and one Geozones block. That block is a single GeozoneCollection: three
 * integer attributes plus one UiControl for each zone setting, rather than a list of zones. Every
 * member except GeozoneCollection is stored through the base class's SetProperty, with the
 * property name passed in.
 */
using System.Xml.Serialization;

namespace UI.Core.Config
{
    /// <summary>
    /// The XmlRoot attribute gives no name, so the root element is named after the class,
    /// GeofencingConfiguration.
    /// </summary>
    [XmlRoot]
    public class GeofencingConfiguration : ViewConfigurationBase
    {
        private GeozoneItem _outputControl;

        /// <summary>
        /// Replaces the base rule, under which a view is available only when it has at least one
        /// UiControl. This view counts as available even when its XML has no UiControl elements.
        /// </summary>
        public override bool Available
        {
            get { return true; }
        }

        /// <summary>
        /// The field stays null when the XML has no OutputControl element, because XmlSerializer
        /// leaves unset members at their defaults.
        /// </summary>
        [XmlElement(ElementName = "OutputControl")]
        public GeozoneItem OutputControl
        {
            get { return _outputControl; }
            set { SetProperty(ref _outputControl, value, "OutputControl"); }
        }

        /// <summary>
        /// This is a plain auto-property, so assigning it does not go through SetProperty the way
        /// the other members do.
        /// </summary>
        [XmlElement(ElementName = "Geozones")]
        public GeozoneCollection GeozoneCollection { get; set; }
    }

    /// <summary>
    /// Despite its name, this type holds one set of per-setting controls and three numeric
    /// attributes. It has no list of items.
    /// </summary>
    public class GeozoneCollection : Jalterex.WPF.Base.Model
    {
        /// <summary>
        /// These three values are read from attributes on the Geozones element. Each one is 0 when
        /// its attribute is absent.
        /// </summary>
        private int _startId;
        private int _offset;
        private int _count;

        /// <summary>
        /// Each control field stays null until its own child element is present under Geozones.
        /// </summary>
        private UiControl _priority;
        private UiControl _generateEvent;
        private UiControl _eventualRecords;
        private UiControl _frameBorder;
        private UiControl _shapeType;
        private UiControl _radius;
        private UiControl _longitudeX1;
        private UiControl _latitudeY1;
        private UiControl _longitudeX2;
        private UiControl _latitudeY2;
        private UiControl _overspeeding;
        private UiControl _maxSpeed;
        private UiControl _sendSmsTo;
        private UiControl _smsText;

        /// <summary>
        /// Written as an attribute rather than a child element, like Offset and Count.
        /// </summary>
        [XmlAttribute]
        public int StartId
        {
            get { return _startId; }
            set { SetProperty(ref _startId, value, "StartId"); }
        }

        [XmlAttribute]
        public int Offset
        {
            get { return _offset; }
            set { SetProperty(ref _offset, value, "Offset"); }
        }

        [XmlAttribute]
        public int Count
        {
            get { return _count; }
            set { SetProperty(ref _count, value, "Count"); }
        }

        [XmlElement(ElementName = "Priority")]
        public UiControl Priority
        {
            get { return _priority; }
            set { SetProperty(ref _priority, value, "Priority"); }
        }

        [XmlElement(ElementName = "GenerateEvent")]
        public UiControl GenerateEvent
        {
            get { return _generateEvent; }
            set { SetProperty(ref _generateEvent, value, "GenerateEvent"); }
        }

        [XmlElement(ElementName = "EventualRecords")]
        public UiControl EventualRecords
        {
            get { return _eventualRecords; }
            set { SetProperty(ref _eventualRecords, value, "EventualRecords"); }
        }

        [XmlElement(ElementName = "FrameBorder")]
        public UiControl FrameBorder
        {
            get { return _frameBorder; }
            set { SetProperty(ref _frameBorder, value, "FrameBorder"); }
        }

        [XmlElement(ElementName = "ShapeType")]
        public UiControl ShapeType
        {
            get { return _shapeType; }
            set { SetProperty(ref _shapeType, value, "ShapeType"); }
        }

        [XmlElement(ElementName = "Radius")]
        public UiControl Radius
        {
            get { return _radius; }
            set { SetProperty(ref _radius, value, "Radius"); }
        }

        /// <summary>
        /// The properties declare latitude before longitude for each point, while the fields list
        /// longitude first. The XML element names follow the properties.
        /// </summary>
        [XmlElement(ElementName = "LatitudeY1")]
        public UiControl LatitudeY1
        {
            get { return _latitudeY1; }
            set { SetProperty(ref _latitudeY1, value, "LatitudeY1"); }
        }

        [XmlElement(ElementName = "LongitudeX1")]
        public UiControl LongitudeX1
        {
            get { return _longitudeX1; }
            set { SetProperty(ref _longitudeX1, value, "LongitudeX1"); }
        }

        [XmlElement(ElementName = "LatitudeY2")]
        public UiControl LatitudeY2
        {
            get { return _latitudeY2; }
            set { SetProperty(ref _latitudeY2, value, "LatitudeY2"); }
        }

        [XmlElement(ElementName = "LongitudeX2")]
        public UiControl LongitudeX2
        {
            get { return _longitudeX2; }
            set { SetProperty(ref _longitudeX2, value, "LongitudeX2"); }
        }

        [XmlElement(ElementName = "Overspeeding")]
        public UiControl Overspeeding
        {
            get { return _overspeeding; }
            set { SetProperty(ref _overspeeding, value, "Overspeeding"); }
        }

        [XmlElement(ElementName = "MaxSpeed")]
        public UiControl MaxSpeed
        {
            get { return _maxSpeed; }
            set { SetProperty(ref _maxSpeed, value, "MaxSpeed"); }
        }

        [XmlElement(ElementName = "SendSmsTo")]
        public UiControl SendSmsTo
        {
            get { return _sendSmsTo; }
            set { SetProperty(ref _sendSmsTo, value, "SendSmsTo"); }
        }

        [XmlElement(ElementName = "SmsText")]
        public UiControl SmsText
        {
            get { return _smsText; }
            set { SetProperty(ref _smsText, value, "SmsText"); }
        }
    }
}
