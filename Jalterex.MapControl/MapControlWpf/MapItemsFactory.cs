/*
 * Builds DevExpress ellipse and rectangle shapes in geographic coordinates; each GeoPoint overload
 * reduces to a latitude and longitude form, and every shape gets its own new
 * GeoMapCoordinateSystem.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Map;
using Jalterex.MapControl.Shapes;

namespace Jalterex.MapControl.MapControlWpf
{
    public class MapItemsFactory
    {
        public static MapEllipse GetMapEllipse(GeoPoint center, double radius)
        {
            return GetMapEllipse(center.Latitude, center.Longitude, radius);
        }

        public static MapEllipse GetMapEllipse(double centerLat, double centerLng, double radius)
        {
            
            var center = new GeoPoint(centerLat, centerLng);
            // A negative radius is made positive, and the ellipse spans twice the radius both
            // ways, so radius 5 gives 10 by 10.
            var size = new Size(Math.Abs(radius), Math.Abs(radius));
            return MapEllipse.CreateByCenter(new GeoMapCoordinateSystem(), center, size.Height * 2, size.Width*2);
        }

        public static MapRectangle GetMapRectangle(GeoPoint geoPoint1, GeoPoint geoPoint2)
        {
            return GetMapRectangle(geoPoint1.Latitude, geoPoint1.Longitude, geoPoint2.Latitude, geoPoint2.Longitude);
        }
        public static MapRectangle GetMapRectangle(double lat1, double lng1, double lat2, double lng2)
        {
            // Maximum latitude with minimum longitude gives the north-west corner whatever the
            // point order: (10,20) and (5,30) give left-top (10,20) and right-bottom (5,30).
            var leftTop = new GeoPoint(Math.Max(lat1, lat2), Math.Min(lng1, lng2));
            var rightBottom = new GeoPoint(Math.Min(lat1, lat2), Math.Max(lng1, lng2));
            return MapRectangle.FromLeftTopRightBottom(new GeoMapCoordinateSystem(), leftTop, rightBottom);
        }

        public static MapRectangle GetMapRectangle(double centerLat, double centerLng, double radius)
        {
            var center = new GeoPoint(centerLat, centerLng);
            return MapRectangle.CreateByCenter(new GeoMapCoordinateSystem(), center, radius * 2, radius * 2);
        }
    }
}
