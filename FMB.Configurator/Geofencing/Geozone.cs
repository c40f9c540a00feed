/*
 * Represents one geofence zone as a set of configuration controls plus a selection flag and a zoom
 * flag. Id is zero-based, and HumanReadableId is one higher for display. The shape controls (X1,
 * X2, Y1, Y2, Radius and ShapeType) forward any change of their underlying Property as a change of
 * the matching zone property. The other controls notify only when the control object itself is
 * replaced. Reset sends each control that is present back to its default and clears Zoom.
 */
namespace FMB.Configurator.Geofencing
{
    using Jalterex.WPF.Base;
    using UI.Core.Factory.Controls;

    public class Geozone : Model
    {
        private ushort _id;
        private int _humanReadableId;

        private StateSwitchControl _priority;
        private StateSwitchControl _eventType;
        private StateSwitchControl _eventOnly;
        private IntegerUpDownControl _frameBorder;
        private StateSwitchControl _overspeeding;

        private bool _isSelected;

        private DoubleUpDownControl _x1;
        private DoubleUpDownControl _x2;
        private DoubleUpDownControl _y1;
        private DoubleUpDownControl _y2;
        private IntegerUpDownControl _radius;
        private StateSwitchControl _shapeType;
        private IntegerUpDownControl _maxAllowedSpeed;
        private ComboBoxControl _sendSmsTo;
        private TextBoxControl _smsText;

        private bool _zoom;

        public Geozone(ushort id)
        {
            Id = id;
            // Id is widened to int before one is added, so the largest ushort id, 65535, becomes
            // 65536 rather than wrapping to 0; zone 0 is shown as 1.
            HumanReadableId = id + 1;
        }

        public ushort Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int HumanReadableId
        {
            get { return _humanReadableId; }
            set { SetProperty(ref _humanReadableId, value); }
        }

        public StateSwitchControl Priority
        {
            get { return _priority; }
            set { SetProperty(ref _priority, value); }
        }

        public StateSwitchControl EventType
        {
            get { return _eventType; }
            set { SetProperty(ref _eventType, value); }
        }

        public StateSwitchControl EventOnly
        {
            get { return _eventOnly; }
            set { SetProperty(ref _eventOnly, value); }
        }

        public IntegerUpDownControl FrameBorder
        {
            get { return _frameBorder; }
            set { SetProperty(ref _frameBorder, value); }
        }

        public StateSwitchControl Overspeeding
        {
            get { return _overspeeding; }
            set { SetProperty(ref _overspeeding, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        public DoubleUpDownControl X1
        {
            get { return _x1; }
            // The callback subscribes to the Property.PropertyChanged event of whatever control
            // _x1 holds when it runs. The handler raises "X1" on this zone for any change of that
            // property, whichever member changed. Because the subscription dereferences
            // _x1.Property, both must be non-null whenever the callback runs.
            set { SetProperty(ref _x1, value, () => _x1.Property.PropertyChanged += (s, a) => OnPropertyChanged("X1")); }
        }

        public DoubleUpDownControl X2
        {
            get { return _x2; }
            // Same forwarding as X1, raised under the name "X2"; Y1 and Y2 below follow the same
            // pattern.
            set { SetProperty(ref _x2, value, () => _x2.Property.PropertyChanged += (s, a) => OnPropertyChanged("X2")); }
        }

        public DoubleUpDownControl Y1
        {
            get { return _y1; }
            set { SetProperty(ref _y1, value, () => _y1.Property.PropertyChanged += (s, a) => OnPropertyChanged("Y1")); }
        }

        public DoubleUpDownControl Y2
        {
            get { return _y2; }
            set { SetProperty(ref _y2, value, () => _y2.Property.PropertyChanged += (s, a) => OnPropertyChanged("Y2")); }
        }

        public IntegerUpDownControl Radius
        {
            get { return _radius; }
            // Radius is an integer control, unlike the double coordinates, but it forwards its
            // property changes the same way under "Radius".
            set { SetProperty(ref _radius, value, () => _radius.Property.PropertyChanged += (s, a) => OnPropertyChanged("Radius")); }
        }

        public StateSwitchControl ShapeType
        {
            get { return _shapeType; }
            // ShapeType also forwards its property changes, so a change of shape raises
            // "ShapeType" on the zone just as a coordinate edit does.
            set { SetProperty(ref _shapeType, value, () => _shapeType.Property.PropertyChanged += (s, a) => OnPropertyChanged("ShapeType")); }
        }

        public IntegerUpDownControl MaxAllowedSpeed
        {
            get { return _maxAllowedSpeed; }
            // MaxAllowedSpeed, SendSmsTo and SmsText, like Priority through Overspeeding, raise a
            // change only when the control object is replaced, not when its value changes.
            set { SetProperty(ref _maxAllowedSpeed, value); }
        }

        public ComboBoxControl SendSmsTo
        {
            get { return _sendSmsTo; }
            set { SetProperty(ref _sendSmsTo, value); }
        }

        public TextBoxControl SmsText
        {
            get { return _smsText; }
            set { SetProperty(ref _smsText, value); }
        }

        public bool Zoom
        {
            get { return _zoom; }
            set { SetProperty(ref _zoom, value); }
        }

        /// <summary>
        /// Restores every non-null control to its default, skipping absent ones, and leaves Id,
        /// HumanReadableId and IsSelected unchanged.
        /// </summary>
        public void Reset()
        {
            if (Priority != null)
            {
                Priority.ResetToDefault();
            }

            if (EventType != null)
            {
                EventType.ResetToDefault();
            }

            if (EventOnly != null)
            {
                EventOnly.ResetToDefault();
            }

            if (FrameBorder != null)
            {
                FrameBorder.ResetToDefault();
            }

            if (ShapeType != null)
            {
                ShapeType.ResetToDefault();
            }

            if (Radius != null)
            {
                Radius.ResetToDefault();
            }

            if (X1 != null)
            {
                X1.ResetToDefault();
            }

            if (Y1 != null)
            {
                Y1.ResetToDefault();
            }

            if (X2 != null)
            {
                X2.ResetToDefault();
            }

            if (Y2 != null)
            {
                Y2.ResetToDefault();
            }

            if (Overspeeding != null)
            {
                Overspeeding.ResetToDefault();
            }

            if (MaxAllowedSpeed != null)
            {
                MaxAllowedSpeed.ResetToDefault();
            }

            if (SendSmsTo != null)
            {
                SendSmsTo.ResetToDefault();
            }

            if (SmsText != null)
            {
                SmsText.ResetToDefault();
            }

            // Zoom is cleared last, after the controls, even when no control is present.
            Zoom = false;
        }
    }
}
