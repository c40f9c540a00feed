/*
 * Holds the geofencing screen's state: the output control, the zone list, the map shapes and the
 * selected zone, each assigned through SetProperty. The other half of this partial class reads
 * OutputControl and Zones to build and route track items.
 */
namespace FMB.Configurator.Geofencing
{
    using System.Collections.ObjectModel;
    using Jalterex.MapControl.Shapes;
    using UI.Core.Factory.Controls;
    using UI.Core.Interfaces;

    public partial class GeofencingModel : ModelAbstract
    {
        private StateSwitchControl _outputControl;
        private ObservableCollection<Geozone> _zones;
        private ObservableCollection<MapGeometryItem> _mapShapes;
        private Geozone _selectedZone;

        /// <summary>
        /// Both collections start empty and non-null; Zones must stay non-null because the
        /// track-item methods iterate it without a null check.
        /// </summary>
        public GeofencingModel()
        {
            Zones = new ObservableCollection<Geozone>();
            MapShapes = new ObservableCollection<MapGeometryItem>();
        }

        public StateSwitchControl OutputControl
        {
            get { return _outputControl; }
            set { SetProperty(ref _outputControl, value); }
        }

        public ObservableCollection<Geozone> Zones
        {
            get { return _zones; }
            set { SetProperty(ref _zones, value); }
        }

        public ObservableCollection<MapGeometryItem> MapShapes
        {
            get { return _mapShapes; }
            set { SetProperty(ref _mapShapes, value); }
        }

        public Geozone SelectedZone
        {
            get { return _selectedZone; }
            set { SetProperty(ref _selectedZone, value); }
        }

        /// <summary>
        /// Raises a MapShapes change while keeping the same collection instance, so bindings to
        /// MapShapes are notified without a new collection being assigned.
        /// </summary>
        public void RefreshMapShapes()
        {
            OnPropertyChanged("MapShapes");
        }
    }
}
