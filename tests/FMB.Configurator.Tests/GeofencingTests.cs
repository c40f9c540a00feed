using DevExpress.Xpf.Map;
using Jalterex.MapControl.MapControlWpf;
using Xunit;

namespace FMB.Configurator.Tests
{
    public class GeofencingTests
    {
        [Fact]
        public void DrawnShapesKeepTheirGeometry()
        {
            // a rectangle dragged from any corner to the opposite one is the same zone
            var dragged = MapItemsFactory.GetMapRectangle(new GeoPoint(54.6, 25.3), new GeoPoint(54.7, 25.1));
            var other = MapItemsFactory.GetMapRectangle(54.7, 25.3, 54.6, 25.1);
            var leftTop = (GeoPoint)dragged.Location;
            Assert.Equal(54.7, leftTop.Latitude);
            Assert.Equal(25.1, leftTop.Longitude);
            Assert.Equal(other.Width, dragged.Width, 9);
            Assert.Equal(other.Height, dragged.Height, 9);
            Assert.Equal(11.12, dragged.Height, 2);

            // a circle of radius r km spans 2r km
            var circle = MapItemsFactory.GetMapEllipse(new GeoPoint(54.6, 25.3), 3);
            Assert.Equal(6, circle.Width);
            Assert.Equal(6, circle.Height);
        }
    }
}
