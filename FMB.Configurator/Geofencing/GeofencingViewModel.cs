/*
 * Binds a configuration's geozone parameters to editable controls and keeps one map shape per zone
 * in step with them. AssignParameters creates each zone's controls from the description and adds a
 * matching map item at the same index, so zone id, list index and map-shape index coincide. Shape
 * edits flow both ways: a changed shape parameter redraws the zone's map shape, and a shape drawn
 * on the map is written back into the parameters before redrawing. Selecting a zone, in the list
 * or on the map, marks and zooms only its shape.
 */
namespace FMB.Configurator.Geofencing
{
    using System.Linq;
    using System.Windows.Input;
    using Jalterex.Functional;
    using Jalterex.MapControl.Shapes;
    using Jalterex.WPF.Base;
    using UI.Core.Config;
    using UI.Core.Factory.Controls;
    using UI.Core.Interfaces;

    /// <summary>
    /// View model of the geofencing page: the geozones of the configuration, edited in the list or drawn on the map.
    /// </summary>
    public class GeofencingViewModel : ViewModelAbstract<GeofencingConfiguration, GeofencingModel>
    {
        /// <summary>
        /// Property names whose change alters the drawn shape; changes to other zone properties do
        /// not trigger a redraw.
        /// </summary>
        private static readonly string[] ShapeParameters = { "ShapeType", "Radius", "X1", "Y1", "X2", "Y2" };

        public GeofencingViewModel()
        {
            Model = new GeofencingModel();
            // Selection from the list and from the map both go through SelectedZone, so this one
            // handler updates the map highlighting.
            Model.PropertyChanged += (s, a) =>
            {
                if (a.PropertyName == "SelectedZone")
                {
                    SelectZone();
                }
            };
            ShapeAddedCommand = new RelayCommand<MapGeometryItem>(ShapeAdded);
            // Delete keeps the zone in the list and only calls its Reset, so the indexes of later
            // zones do not shift.
            DeleteCommand = new RelayCommand<int>(id => Model.Zones[id].Reset());
            SelectedGeometryCommand = new RelayCommand<MapGeometryItem>(item => Model.SelectedZone = Model.Zones[item.Id]);
            LoadedCommand = new RelayCommand(Model.RefreshMapShapes);
        }

        public sealed override GeofencingModel Model { get; set; }

        public ICommand ShapeAddedCommand { get; }

        public ICommand DeleteCommand { get; }

        public ICommand SelectedGeometryCommand { get; }

        public ICommand LoadedCommand { get; }

        /// <summary>
        /// Builds the zones: zone i's parameters have the ids StartId + i·Offset + 0…13 in the order of the description.
        /// </summary>
        public override Result AssignParameters(GeofencingConfiguration configuration)
        {
            var output = configuration.OutputControl;
            Model.OutputControl = StateSwitchControl.Create(output.ParameterId, output, 0);

            var zones = configuration.GeozoneCollection;
            for (var i = 0; i < zones.Count; i++)
            {
                // Each zone takes fourteen consecutive ids from here, so an Offset below 14 would
                // make zones share ids; e.g. StartId 1000 and Offset 20 give zone 2 the ids 1040
                // to 1053.
                var id = zones.StartId + i * zones.Offset;
                // The zone's Id is its loop index, later used to index both Zones and MapShapes.
                var zone = new Geozone((ushort)i)
                {
                    Priority = StateSwitchControl.Create(id, zones.Priority, 0, 4),
                    EventType = StateSwitchControl.Create(id + 1, zones.GenerateEvent, 0, 4),
                    EventOnly = StateSwitchControl.Create(id + 2, zones.EventualRecords, 0),
                    FrameBorder = IntegerUpDownControl.Create(id + 3, zones.FrameBorder, 0),
                    ShapeType = StateSwitchControl.Create(id + 4, zones.ShapeType, 0),
                    Radius = IntegerUpDownControl.Create(id + 5, zones.Radius, 0),
                    Y1 = DoubleUpDownControl.Create(id + 6, zones.LatitudeY1, 0),
                    X1 = DoubleUpDownControl.Create(id + 7, zones.LongitudeX1, 0),
                    Y2 = DoubleUpDownControl.Create(id + 8, zones.LatitudeY2, 0),
                    X2 = DoubleUpDownControl.Create(id + 9, zones.LongitudeX2, 0),
                    Overspeeding = StateSwitchControl.Create(id + 10, zones.Overspeeding, 0),
                    MaxAllowedSpeed = IntegerUpDownControl.Create(id + 11, zones.MaxSpeed, 0),
                    SendSmsTo = ComboBoxControl.Create(id + 12, zones.SendSmsTo, 0),
                    SmsText = TextBoxControl.Create(id + 13, zones.SmsText, string.Empty)
                };

                // a changed shape parameter (read from the device, typed or drawn) redraws the zone on the map
                zone.PropertyChanged += (s, a) =>
                {
                    if (ShapeParameters.Contains(a.PropertyName))
                    {
                        Redraw(zone);
                    }
                };
                // Zone and map item are appended together, so MapShapes[i] always belongs to
                // Zones[i]; Redraw, ShapeAdded and the commands rely on this.
                Model.Zones.Add(zone);
                Model.MapShapes.Add(Geometry(zone).ToMapItem(zone.Id));
            }

            return Result.Ok();
        }

        /// <summary>
        /// Collects the six properties named in ShapeParameters, the form in which a zone converts
        /// to a map item and receives a drawn shape.
        /// </summary>
        private static GeozoneGeometry Geometry(Geozone zone)
        {
            return new GeozoneGeometry
            {
                ShapeType = zone.ShapeType.Property,
                X1 = zone.X1.Property,
                Y1 = zone.Y1.Property,
                X2 = zone.X2.Property,
                Y2 = zone.Y2.Property,
                Radius = zone.Radius.Property
            };
        }

        private void Redraw(Geozone zone)
        {
            // Only the shape of the existing item is swapped, so its selection and zoom flags
            // survive the redraw.
            Model.MapShapes[zone.Id].MapShape = Geometry(zone).ToMapItem(zone.Id).MapShape;
            Model.RefreshMapShapes();
        }

        /// <summary>The shape drawn for the selected zone becomes its parameters, and is shown as they give it.</summary>
        private void ShapeAdded(MapGeometryItem item)
        {
            var zone = Model.Zones[item.Id];
            Geometry(zone).Write(item.MapShape);
            Redraw(zone);
        }

        private void SelectZone()
        {
            foreach (var item in Model.MapShapes)
            {
                // A null selection clears the mark and zoom on every shape.
                item.IsSelected = Model.SelectedZone != null && item.Id == Model.SelectedZone.Id;
                item.Zoom = item.IsSelected;
            }

            Model.RefreshMapShapes();
        }
    }
}
