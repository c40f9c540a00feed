namespace FMB.Configurator.Geofencing
{
    using System;
    using DevExpress.Xpf.Map;
    using Jalterex.MapControl.MapControlWpf;
    using Jalterex.MapControl.Shapes;

    /// <summary>
    /// The shape parameters of a geozone and the map shape that shows them. X is the longitude, Y the latitude, the radius
    /// is in metres; a circle is centred on X1/Y1, a rectangle spans X1/Y1 (left bottom) to X2/Y2 (right top).
    /// </summary>
    public class GeozoneGeometry
    {
        private const double KmPerDegree = 6371.0 * Math.PI / 180.0;

        public ShapeType ShapeType { get; set; }
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
        public uint Radius { get; set; }

        /// <summary>The zone's map item: its shape carries the zone id as the "Id" attribute the map control looks for.</summary>
        public MapGeometryItem ToMapItem(ushort id)
        {
            var shape = ShapeType == ShapeType.Circle
                ? (MapShape)MapItemsFactory.GetMapEllipse(Y1, X1, Radius / 1000.0)
                : MapItemsFactory.GetMapRectangle(Y1, X1, Y2, X2);
            shape.Attributes.Add(new MapItemAttribute { Name = "Id", Value = id });
            return new MapGeometryItem { Id = id, MapShape = shape };
        }

        /// <summary>The parameters of a shape drawn on the map (a circle or a rectangle of the map control).</summary>
        public static GeozoneGeometry FromMapShape(MapShape shape)
        {
            var ellipse = shape as MapEllipse;
            if (ellipse != null)
            {
                var top = (GeoPoint)ellipse.Location;
                var centre = top.Latitude - ellipse.Height / 2 / KmPerDegree;
                var longitude = top.Longitude + ellipse.Width / 2 / LongitudeKm(centre);
                return new GeozoneGeometry { ShapeType = ShapeType.Circle, X1 = longitude, Y1 = centre, Radius = (uint)Math.Round(ellipse.Width * 500) };
            }

            var rectangle = (MapRectangle)shape;
            var leftTop = (GeoPoint)rectangle.Location;
            return new GeozoneGeometry
            {
                ShapeType = ShapeType.Rectangle,
                X1 = leftTop.Longitude,
                Y1 = leftTop.Latitude - rectangle.Height / KmPerDegree,
                X2 = leftTop.Longitude + rectangle.Width / LongitudeKm(leftTop.Latitude),
                Y2 = leftTop.Latitude
            };
        }

        private static double LongitudeKm(double latitude)
        {
            return KmPerDegree * Math.Cos(latitude * Math.PI / 180.0);
        }
    }
}
