using System.Linq;
using DevExpress.Xpf.Map;
using FMB.Configurator.Geofencing;
using Jalterex.MapControl.MapControlWpf;
using Jalterex.MapControl.Shapes;
using Xunit;

namespace FMB.Configurator.Tests
{
    public class GeofencingTests
    {
        [Fact]
        public void GeozoneBecomesMapItemWithItsShapeAndId()
        {
            var circle = new GeozoneGeometry { ShapeType = ShapeType.Circle, X1 = 25.28, Y1 = 54.69, Radius = 500 }.ToMapItem(3);
            Assert.Equal(3, circle.Id);
            var ellipse = Assert.IsType<MapEllipse>(circle.MapShape);
            Assert.Equal((ushort)3, ellipse.Attributes.Single(x => x.Name == "Id").Value);
            Assert.Equal(1.0, ellipse.Width, 9);

            var zone = new GeozoneGeometry { ShapeType = ShapeType.Rectangle, X1 = 25.1, Y1 = 54.6, X2 = 25.3, Y2 = 54.7 };
            var rectangle = Assert.IsType<MapRectangle>(zone.ToMapItem(4).MapShape);
            var leftTop = (GeoPoint)rectangle.Location;
            Assert.Equal((54.7, 25.1), (leftTop.Latitude, leftTop.Longitude));
        }

        [Fact]
        public void DrawnShapeBecomesZoneParameters()
        {
            // the map control draws a rectangle between the mouse-down and mouse-up points, in either direction
            var rectangle = GeozoneGeometry.FromMapShape(MapItemsFactory.GetMapRectangle(new GeoPoint(54.6, 25.3), new GeoPoint(54.7, 25.1)));
            Assert.Equal(ShapeType.Rectangle, rectangle.ShapeType);
            Assert.Equal(new[] { 25.1, 54.6, 25.3, 54.7 }, new[] { rectangle.X1, rectangle.Y1, rectangle.X2, rectangle.Y2 }.Select(x => System.Math.Round(x, 9)));

            // and a circle around the mouse-down point with a radius in km
            var circle = GeozoneGeometry.FromMapShape(MapItemsFactory.GetMapEllipse(new GeoPoint(54.69, 25.28), 1.5));
            Assert.Equal(ShapeType.Circle, circle.ShapeType);
            Assert.Equal((25.28, 54.69, 1500u), (System.Math.Round(circle.X1, 9), System.Math.Round(circle.Y1, 9), circle.Radius));
        }
    }
}
