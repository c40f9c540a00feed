using System.Linq;
using DevExpress.Xpf.Map;
using FMB.Configurator.Geofencing;
using Jalterex.MapControl.MapControlWpf;
using UI.Core.Factory.DynamicProperties;
using Xunit;

namespace FMB.Configurator.Tests
{
    // Under Mono UiControl and the controls (and so GeofencingViewModel.AssignParameters) cannot load: the zone's shape
    // parameters are the properties the controls hold, typed and bounded as Configurations/FMB920.xml describes them.
    public class GeofencingTests
    {
        /// <summary>
        /// Bounds as the configuration gives them: radius up to 1000000, latitudes within ±90,
        /// longitudes within ±180.
        /// </summary>
        private static GeozoneGeometry Zone()
        {
            return new GeozoneGeometry
            {
                ShapeType = new ByteDynamicProperty(0),
                Radius = new UInt32DynamicProperty(0, 1, 0, 1000000),
                Y1 = new DoubleDynamicProperty(0, 1, -90, 90),
                X1 = new DoubleDynamicProperty(0, 1, -180, 180),
                Y2 = new DoubleDynamicProperty(0, 1, -90, 90),
                X2 = new DoubleDynamicProperty(0, 1, -180, 180)
            };
        }

        [Fact]
        public void GeozoneReadBecomesMapItemWithItsShapeAndId()
        {
            var zone = Zone();
            // With the defaults (radius 0) there is no shape.
            Assert.Null(zone.ToMapItem(2).MapShape);

            // the values of a configuration read reach the properties as track items
            zone.Radius.Update(new TrackItem<uint>(20133, 500, null));
            zone.Y1.Update(new TrackItem<double>(20134, 54.69, null));
            zone.X1.Update(new TrackItem<double>(20135, 25.28, null));
            var circle = zone.ToMapItem(2);
            Assert.Equal(2, circle.Id);
            var ellipse = Assert.IsType<MapEllipse>(circle.MapShape);
            Assert.Equal(2, ellipse.Attributes.Single(x => x.Name == "Id").Value);
            // A 500 m radius makes an ellipse 1.0 wide: twice 0.5 km.
            Assert.Equal(1.0, ellipse.Width, 9);

            zone.ShapeType.Update(new TrackItem<byte>(20132, 1, null));
            zone.Y2.Update(new TrackItem<double>(20136, 54.7, null));
            zone.X2.Update(new TrackItem<double>(20137, 25.3, null));
            var leftTop = (GeoPoint)Assert.IsType<MapRectangle>(zone.ToMapItem(2).MapShape).Location;
            // The left-top corner takes the larger latitude (Y2 = 54.7) and the smaller longitude
            // (X1 = 25.28).
            Assert.Equal((54.7, 25.28), (leftTop.Latitude, leftTop.Longitude));
        }

        [Fact]
        public void ShapeDrawnOnMapBecomesZoneParametersToWrite()
        {
            // the map control draws a rectangle between the mouse-down and mouse-up points, in either direction
            var zone = Zone();
            zone.Write(MapItemsFactory.GetMapRectangle(new GeoPoint(54.6, 25.3), new GeoPoint(54.7, 25.1)));
            // The corners are written sorted: Y1/X1 take the smaller latitude and longitude (54.6,
            // 25.1), and Y2/X2 the larger ones.
            Assert.Equal(new[] { 1, 0, 54.6, 25.1, 54.7, 25.3 }, Written(zone));

            // and a circle around the mouse-down point with a radius in km
            zone.Write(MapItemsFactory.GetMapEllipse(new GeoPoint(54.69, 25.28), 1.5));
            // A circle sets shape 0 and a radius in metres (1.5 km gives 1500). Y2/X2 keep the
            // previous rectangle's values.
            Assert.Equal(new[] { 0, 1500, 54.69, 25.28, 54.7, 25.3 }, Written(zone));

            // a rectangle around a center spans the radius on each side, as the circle does
            var square = MapItemsFactory.GetMapRectangle(54.69, 25.28, 1.5);
            // A radius of 1.5 gives a width and height of 3.0.
            Assert.Equal((3.0, 3.0), (square.Width, square.Height));
        }

        private static double[] Written(GeozoneGeometry zone)
        {
            // Rounding to 9 digits hides floating-point noise from the conversions.
            return new[] { zone.ShapeType, zone.Radius, zone.Y1, zone.X1, zone.Y2, zone.X2 }
                .Select(x => System.Math.Round(System.Convert.ToDouble(x.GetModelValue()), 9)).ToArray();
        }
    }
}
