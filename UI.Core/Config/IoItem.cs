/*
 * Describes one IO channel for XML: name, IoId, units and an SMS event ID as attributes, plus
 * eight UiControl child elements. Six of the setters stamp ParameterId through CalculatePropertyId
 * with a column from 0 to 5, row 0, IoId and 0. HighLevel and LowLevel also store each other's ID
 * as MinId or MaxId. Phone and Text take their IDs from SmsEventId instead of IoId. Since stamping
 * happens only on assignment, IoId and SmsEventId must be set before the controls. XmlSerializer's
 * attribute-first reading gives that order.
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
    public class IoItem : Model
    {
        private string _name;
        private int _ioId;
        private string _units;

        /// <summary>
        /// Feeds the Phone and Text IDs and is the source from which _smsEvent is rebuilt.
        /// </summary>
        private int _smsEventId;
        private SmsEvent _smsEvent;

        private UiControl _priorityUiControl;
        private UiControl _operandUiControl;
        private UiControl _highLevelUiControl;
        private UiControl _lowLevelUiControl;
        private UiControl _eventOnlyUiControl;
        private UiControl _averagingConstantUiControl;
        private UiControl _phoneUiControl;
        private UiControl _textUiControl;
        #region Properties

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, "Name"); }
        }

        [XmlAttribute]
        public int IoId
        {
            get { return _ioId; }
            set { SetProperty(ref _ioId, value, "IoId"); }
        }

        [XmlAttribute]
        public string Units
        {
            get { return _units; }
            set { SetProperty(ref _units, value, "Units"); }
        }

        [XmlAttribute]
        public int SmsEventId
        {
            get
            {
                return _smsEventId;
            }
            // Every assignment, even of the same number, replaces SmsEvent with a new SmsEvent
            // built from the stored ID. Any SmsEvent set directly is then discarded.
            set 
            {
                SetProperty(ref _smsEventId, value, "SmsEventId"); 
                SmsEvent = new SmsEvent(SmsEventId);
            }
        }

        /// <summary>
        /// Not serialized. After a load it holds whatever the SmsEventId attribute setter built.
        /// </summary>
        [XmlIgnore]
        public SmsEvent SmsEvent
        {
            get
            {
                return _smsEvent;
            }
            set { SetProperty(ref _smsEvent, value, "SmsEvent"); }
        }

        /// <summary>
        /// Column 0. All six IoId-based controls use row 0 and a fourth argument of 0, so only the
        /// column and IoId vary between channels.
        /// </summary>
        [XmlElement(ElementName = "Priority")]
        public UiControl PriorityUiControl
        {
            get { return _priorityUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 0, IoId, 0);
                }
                SetProperty(ref _priorityUiControl, value, "PriorityUiControl");
            }
        }

        [XmlElement(ElementName = "Operand")]
        public UiControl OperandUiControl
        {
            get { return _operandUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(1, 0, IoId, 0);
                }
                SetProperty(ref _operandUiControl, value, "OperandUiControl");
            }
        }

        [XmlElement(ElementName = "HighLevel")]
        public UiControl HighLevelUiControl
        {
            get { return _highLevelUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(2, 0, IoId, 0);
                    // MinId gets the same arguments, (3, 0, IoId, 0), that LowLevel uses for its
                    // own ParameterId. This links the high level to the low level's parameter.
                    value.MinId = PropertyIdCalulator.CalculatePropertyId(3, 0, IoId, 0);
                }
                SetProperty(ref _highLevelUiControl, value, "HighLevelUiControl");
            }
        }

        [XmlElement(ElementName = "LowLevel")]
        public UiControl LowLevelUiControl
        {
            get { return _lowLevelUiControl; }
            set 
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(3, 0, IoId, 0);
                    // This mirrors HighLevel: MaxId gets column 2, which is HighLevel's
                    // ParameterId. Both IDs come from IoId alone, so the pair stays consistent
                    // even when the two elements arrive in either order.
                    value.MaxId = PropertyIdCalulator.CalculatePropertyId(2, 0, IoId, 0);
                }
                SetProperty(ref _lowLevelUiControl, value, "LowLevelUiControl"); 
            }
        }

        /// <summary>
        /// Column 4.
        /// </summary>
        [XmlElement(ElementName = "EventOnly")]
        public UiControl EventOnlyUiControl
        {
            get { return _eventOnlyUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 0, IoId, 0);
                }
                SetProperty(ref _eventOnlyUiControl, value, "EventOnlyUiControl");
            }
        }

        /// <summary>
        /// Column 5, the last IoId-based column.
        /// </summary>
        [XmlElement(ElementName = "AveragingConstant")]
        public UiControl AveragingConstantUiControl
        {
            get { return _averagingConstantUiControl; }
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 0, IoId, 0);
                }
                SetProperty(ref _averagingConstantUiControl, value, "AveragingConstantUiControl");
            }
        }

        [XmlElement(ElementName = "Phone")]
        public UiControl PhoneUiControl
        {
            get { return _phoneUiControl; }
            set
            {
                if (value != null)
                {
                    // The base is SmsEventId minus 1000, not IoId. For example, SmsEventId 1005
                    // gives a base of 5 here, while Text uses 1005 itself.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 0, SmsEventId - 1000, 0);
                }
                SetProperty(ref _phoneUiControl, value, "PhoneUiControl");
            }
        }

        [XmlElement(ElementName = "Text")]
        public UiControl TextUiControl
        {
            get { return _textUiControl; }
            set
            {
                if (value != null)
                {
                    // The base is SmsEventId unchanged, so Text and Phone differ only by the 1000
                    // subtracted in Phone.
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 0, SmsEventId, 0);
                }
                SetProperty(ref _textUiControl, value, "TextUiControl");
            }
        }
        #endregion
    }
}
