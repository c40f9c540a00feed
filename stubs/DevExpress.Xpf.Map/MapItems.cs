// Stand-in for DevExpress.Xpf.Map (not served by any registry): map items as plain objects that keep their geometry
// (geographic shapes: Location is the left-top corner, Width and Height are in kilometres). Nothing is rendered.
using System.Collections.ObjectModel;
using System.Windows;

namespace DevExpress.Xpf.Map
{
    public abstract class MapItem
    {
    }

    public class MapItemAttribute
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class MapItemAttributeCollection : Collection<MapItemAttribute>
    {
    }

    public abstract class MapShape : MapItem
    {
        public MapItemAttributeCollection Attributes { get; } = new MapItemAttributeCollection();
    }

    /// <summary>A shape bounded by a box: Location (left-top), Width and Height (km).</summary>
    public abstract class MapBoxShape : MapShape
    {
        public CoordPoint Location { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        internal static T ByCenter<T>(T shape, MapCoordinateSystem coordinateSystem, CoordPoint center, double width, double height)
            where T : MapBoxShape
        {
            shape.Location = coordinateSystem.Offset(center, -width / 2, -height / 2);
            shape.Width = width;
            shape.Height = height;
            return shape;
        }
    }

    public class MapEllipse : MapBoxShape
    {
        public static MapEllipse CreateByCenter(MapCoordinateSystem coordinateSystem, CoordPoint center, double width, double height)
        {
            return ByCenter(new MapEllipse(), coordinateSystem, center, width, height);
        }
    }

    public class MapRectangle : MapBoxShape
    {
        public static MapRectangle CreateByCenter(MapCoordinateSystem coordinateSystem, CoordPoint center, double width, double height)
        {
            return ByCenter(new MapRectangle(), coordinateSystem, center, width, height);
        }

        public static MapRectangle FromLeftTopRightBottom(MapCoordinateSystem coordinateSystem, CoordPoint leftTop, CoordPoint rightBottom)
        {
            var left = (GeoPoint)leftTop;
            var right = (GeoPoint)rightBottom;
            var size = GeoMapCoordinateSystem.ToKilometers(left, new Size(right.Longitude - left.Longitude, left.Latitude - right.Latitude));
            return new MapRectangle { Location = leftTop, Width = size.Width, Height = size.Height };
        }
    }

    public class MapPushpin : MapItem
    {
        public CoordPoint Location { get; set; }
        public DataTemplate MarkerTemplate { get; set; }
    }
}
