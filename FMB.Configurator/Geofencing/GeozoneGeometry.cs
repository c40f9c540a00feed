namespace FMB.Configurator.Geofencing
{
    using System;
    using DevExpress.Xpf.Map;
    using Jalterex.MapControl.MapControlWpf;
    using Jalterex.MapControl.Shapes;
    using UI.Core.Factory.DynamicProperties;
    using Shape = Jalterex.MapControl.Shapes.ShapeType;

    /// <summary>
    /// The shape parameters of a geozone and the map shape that shows them. X is the longitude, Y the latitude, the radius
    /// is in metres; a circle is centred on X1/Y1, a rectangle spans X1/Y1 (left bottom) to X2/Y2 (right top).
    /// </summary>
    public class GeozoneGeometry
    {
        /// <summary>
        /// Kilometres per degree of latitude on a sphere of radius 6371 km, about 111.19.
        /// </summary>
        private const double KmPerDegree = 6371.0 * Math.PI / 180.0;

        public DynamicPropertyBase ShapeType { get; set; }
        public DynamicPropertyBase X1 { get; set; }
        public DynamicPropertyBase Y1 { get; set; }
        public DynamicPropertyBase X2 { get; set; }
        public DynamicPropertyBase Y2 { get; set; }
        public DynamicPropertyBase Radius { get; set; }

        /// <summary>
        /// The zone's map item: its shape carries the zone id as the "Id" attribute the map control looks for. A zone
        /// without area (as a reset zone is) has no shape.
        /// </summary>
        public MapGeometryItem ToMapItem(int id)
        {
            var item = new MapGeometryItem { Id = id };
            double x1 = Value(X1), y1 = Value(Y1), x2 = Value(X2), y2 = Value(Y2), radius = Value(Radius);
            var circle = Value(ShapeType) == (double)Shape.Circle;
            // A circle of radius 0, or a rectangle of zero width or height, has no area and gets
            // no shape.
            if (circle ? radius == 0 : x1 == x2 || y1 == y2)
            {
                return item;
            }

            // The ellipse is given its radius in km: 500 m becomes 0.5.
            item.MapShape = circle
                ? (MapShape)MapItemsFactory.GetMapEllipse(y1, x1, radius / 1000.0)
                : MapItemsFactory.GetMapRectangle(y1, x1, y2, x2);
            item.MapShape.Attributes.Add(new MapItemAttribute { Name = "Id", Value = id });
            return item;
        }

        /// <summary>Writes a shape drawn on the map (a circle or a rectangle of the map control) into the zone's parameters.</summary>
        public void Write(MapShape shape)
        {
            var ellipse = shape as MapEllipse;
            if (ellipse != null)
            {
                var top = (GeoPoint)ellipse.Location;
                // The ellipse's location is the top-left corner of its bounds. The centre lies
                // half the height (in km) to the south, e.g. a height of 2 km moves it about
                // 0.009° south.
                var centre = top.Latitude - ellipse.Height / 2 / KmPerDegree;
                ShapeType.UpdateValue((byte)Shape.Circle);
                X1.UpdateValue(top.Longitude + ellipse.Width / 2 / LongitudeKm(centre));
                Y1.UpdateValue(centre);
                // The width is the diameter in km, so width·500 is the radius in metres: 1.2 km
                // gives 600.
                Radius.UpdateValue(Math.Round(ellipse.Width * 500));
                return;
            }

            var rectangle = (MapRectangle)shape;
            var leftTop = (GeoPoint)rectangle.Location;
            ShapeType.UpdateValue((byte)Shape.Rectangle);
            X1.UpdateValue(leftTop.Longitude);
            // The location is the left-top corner, but X1/Y1 is stored as left-bottom and X2/Y2 as
            // right-top.
            Y1.UpdateValue(leftTop.Latitude - rectangle.Height / KmPerDegree);
            // A km spans more longitude as the latitude rises: at 60° a degree is about 55.6 km.
            X2.UpdateValue(leftTop.Longitude + rectangle.Width / LongitudeKm(leftTop.Latitude));
            Y2.UpdateValue(leftTop.Latitude);
        }

        private static double Value(DynamicPropertyBase property)
        {
            return Convert.ToDouble(property.GetModelValue());
        }

        private static double LongitudeKm(double latitude)
        {
            return KmPerDegree * Math.Cos(latitude * Math.PI / 180.0);
        }
    }
}
