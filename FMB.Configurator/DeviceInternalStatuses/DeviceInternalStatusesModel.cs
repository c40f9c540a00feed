/*
 * Holds the data behind the device internal statuses screen. DeviceInternalStatusesModel keeps a
 * ShowStatuses flag, two dictionaries of InternalStatus entries keyed by ushort, a list of I/O
 * item statuses and a list of socket models. All of these are exposed through SetProperty-backed
 * properties. The constructor seeds InternalStatuses with fixed named entries; each starts
 * collapsed and has no value. InternalStatus is one named value with a group and a visibility, and
 * only its value-taking constructors produce visible entries.
 */
using System.Collections.ObjectModel;
using UI.Core.Helpers;
using Jalterex.WPF.Base;
using FMB.Configurator.DeviceInternalStatuses.Sockets.Model;

namespace FMB.Configurator.DeviceInternalStatuses
{
    public class DeviceInternalStatusesModel : Model
    {
        /// <summary>
        /// Starts false, because the constructor never sets it.
        /// </summary>
        private bool _showStatuses;
        /// <summary>
        /// Keyed by ushort id. The constructor fills it, so its keys start as exactly the ids
        /// listed there.
        /// </summary>
        private ObservableDictionary<ushort, InternalStatus> _internalStatuses;
        /// <summary>
        /// Same key and value types as InternalStatuses, but it starts empty and nothing in this
        /// class fills it.
        /// </summary>
        private ObservableDictionary<ushort, InternalStatus> _ioItemExternalStatuses;
        /// <summary>
        /// An ordered list instead of a dictionary, so its entries carry no id; it starts empty.
        /// </summary>
        private ObservableCollection<InternalStatus> _ioItemStatuses;
        /// <summary>
        /// The constructor does not create this one, so Sockets stays null until something assigns
        /// it.
        /// </summary>
        private ObservableCollection<SocketsModelBase> _sockets;

        public bool ShowStatuses
        {
            get { return _showStatuses; }
            set { SetProperty(ref _showStatuses, value); }
        }

        public ObservableDictionary<ushort, InternalStatus> InternalStatuses
        {
            get { return _internalStatuses; }
            set { SetProperty(ref _internalStatuses, value); }
        }

        public ObservableDictionary<ushort, InternalStatus> IoItemExternalStatuses
        {
            get { return _ioItemExternalStatuses; }
            set { SetProperty(ref _ioItemExternalStatuses, value); }
        }

        public ObservableCollection<InternalStatus> IoItemStatuses
        {
            get { return _ioItemStatuses; }
            set { SetProperty(ref _ioItemStatuses, value); }
        }

        public ObservableCollection<SocketsModelBase> Sockets
        {
            get { return _sockets; }
            set { SetProperty(ref _sockets, value); }
        }

        /// <summary>
        /// Every collection is assigned through its property, the same path a later replacement
        /// would take; Sockets is left unassigned.
        /// </summary>
        public DeviceInternalStatusesModel()
        {
            IoItemStatuses = new ObservableCollection<InternalStatus>();
            IoItemExternalStatuses = new ObservableDictionary<ushort, InternalStatus>();

            // The ids are not listed in numeric order, and the grouping is carried by the
            // InternalStatusGroup given to each entry, not by the key. Every entry uses the
            // name-and-group constructor, so all of them start Collapsed with Value null. A new
            // status needs a key that is not already listed.
            InternalStatuses = new ObservableDictionary<ushort, InternalStatus>
                               {
                                   { 768, new InternalStatus("Device Name", InternalStatusGroup.DeviceInfo)},
                                   {769, new InternalStatus("Device IMEI", InternalStatusGroup.DeviceInfo)},
                                   { 770, new InternalStatus("Firmware version", InternalStatusGroup.DeviceInfo)},
                                   { 771, new InternalStatus("Rtc Time", InternalStatusGroup.DeviceInfo)},
                                   { 772, new InternalStatus("Device Uptime", InternalStatusGroup.DeviceInfo)},
                                   { 773, new InternalStatus("Power voltage", InternalStatusGroup.DeviceInfo)},
                                   { 774, new InternalStatus("Battery voltage", InternalStatusGroup.DeviceInfo)},
                                   { 775, new InternalStatus("Battery charge level", InternalStatusGroup.DeviceInfo)},
                                   { 776, new InternalStatus("Battery charge status", InternalStatusGroup.DeviceInfo)},
                                   { 777, new InternalStatus("SD Card state", InternalStatusGroup.DeviceInfo)},
                                   { 778, new InternalStatus("Free space", InternalStatusGroup.DeviceInfo)},
                                   { 779, new InternalStatus("Total space", InternalStatusGroup.DeviceInfo)},
                                   { 256, new InternalStatus("Fix status", InternalStatusGroup.GnssStatus)},
                                   { 257, new InternalStatus("Module status", InternalStatusGroup.GnssStatus)},
                                   { 258, new InternalStatus("Fix time", InternalStatusGroup.GnssStatus)},
                                   { 259, new InternalStatus("GgaSatelites", InternalStatusGroup.Satellites)},
                                   { 260, new InternalStatus("GsvSatelites", InternalStatusGroup.Satellites)},
                                   { 261, new InternalStatus("Galileo", InternalStatusGroup.Satellites)},
                                   { 262, new InternalStatus("Glonass", InternalStatusGroup.Satellites)},
                                   { 263, new InternalStatus("Beidou", InternalStatusGroup.Satellites)},
                                   { 264, new InternalStatus("Total satellites", InternalStatusGroup.Satellites)},
                                   { 265, new InternalStatus("Latitude", InternalStatusGroup.Location)},
                                   { 266, new InternalStatus("Longitude", InternalStatusGroup.Location)},
                                   { 267, new InternalStatus("Altitude", InternalStatusGroup.Location)},
                                   { 268, new InternalStatus("Speed", InternalStatusGroup.Location)},
                                   { 269, new InternalStatus("Angle", InternalStatusGroup.Location)},
                                   { 270, new InternalStatus("HDOP", InternalStatusGroup.Location)},
                                   { 271, new InternalStatus("PDOP", InternalStatusGroup.Location)},
                                   { 272, new InternalStatus("GNSS packets", InternalStatusGroup.GnssStatus)},
                                   { 273, new InternalStatus("Satellites in use", InternalStatusGroup.Satellites)},
                                   { 512, new InternalStatus("Modem status", InternalStatusGroup.GsmStatus)},
                                   { 513, new InternalStatus("SIM state", InternalStatusGroup.GsmStatus)},
                                   { 514, new InternalStatus("Actual operator code", InternalStatusGroup.GsmStatus)},
                                   { 515, new InternalStatus("Signal level", InternalStatusGroup.GsmStatus)},
                                   { 516, new InternalStatus("GPRS status", InternalStatusGroup.GsmStatus)},
                              
                                   {541, new InternalStatus("Sent records count", InternalStatusGroup.Records)},
                                   {542, new InternalStatus("Last record send", InternalStatusGroup.Records)},
                                   {543, new InternalStatus("Last server response time", InternalStatusGroup.Records)},

                                   {544, new InternalStatus("Sent Data", InternalStatusGroup.GprsTraffic)},
                                   { 545, new InternalStatus("Received Data", InternalStatusGroup.GprsTraffic)},

                                   { 546, new InternalStatus("Sent SMS", InternalStatusGroup.SmsCount)},
                                   { 547, new InternalStatus("Received SMS", InternalStatusGroup.SmsCount)},

                                   { 550 ,new InternalStatus("OBD VIN", InternalStatusGroup.ObdLvcanInfo)},
                                   { 551 ,new InternalStatus("OBD protocol", InternalStatusGroup.ObdLvcanInfo)},
                                   { 552 ,new InternalStatus("Program number", InternalStatusGroup.ObdLvcanInfo)},
                                   { 553 ,new InternalStatus("SW version", InternalStatusGroup.ObdLvcanInfo)},
                               };


        }
    }

    /// <summary>
    /// Visibility depends on how an entry is built. The constructors that take a value start
    /// Visible, and the others start Collapsed, so an entry built without a value stays hidden
    /// unless Visibility is set later.
    /// </summary>
    public class InternalStatus : Model
    {
        /// <summary>
        /// Holds a WPF Visibility value, not a bool, so it can be bound to an element's Visibility
        /// directly.
        /// </summary>
        private System.Windows.Visibility _visibility;
        private InternalStatusGroup _group;
        /// <summary>
        /// Typed as object, so any kind of value can be stored; nothing in this class converts or
        /// formats it.
        /// </summary>
        private object _value;
        private string _name;

        public System.Windows.Visibility Visibility
        {
            get { return _visibility; }
            set { SetProperty(ref _visibility, value); }
        }

        public InternalStatusGroup Group
        {
            get { return _group; }
            set { SetProperty(ref _group, value); }
        }

        public object Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        /// <summary>
        /// Name and Value stay null, and Group keeps the enum's default value.
        /// </summary>
        public InternalStatus()
        {
            Visibility = System.Windows.Visibility.Collapsed;
        }

        public InternalStatus(string name, InternalStatusGroup group)
        {
            Visibility = System.Windows.Visibility.Collapsed;
            Group = group;
            Name = name;
        }

        /// <summary>
        /// Group is not set here, so it keeps the enum's default; use the three-argument overload
        /// when the group matters.
        /// </summary>
        public InternalStatus(string name, object value)
        {
            Visibility = System.Windows.Visibility.Visible;
            Name = name;
            Value = value;
        }

        /// <summary>
        /// The only overload that sets both a value and a group; the entry is Visible at once.
        /// </summary>
        public InternalStatus(string name, object value, InternalStatusGroup group)
        {
            Visibility = System.Windows.Visibility.Visible;
            Group = group;
            Name = name;
            Value = value;
        }
    }
}
