/*
 * Extends GeoPoint with the distance from this point to another, found by converting their degree
 * offsets into kilometres at this point through the layer.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Map;

namespace Jalterex.MapControl.MapControlWpf
{
    public static class Extensions
    {
        public static double CalculateRadius(this GeoPoint center, GeoPoint location, VectorLayer layer)
        {
            var latDiff = center.Latitude - location.Latitude;
            var lngDiff = center.Longitude - location.Longitude;
            var difference = new Size(Math.Abs(lngDiff), Math.Abs(latDiff));
            var size = layer.GeoToKilometersSize(center, difference);
            // Pythagoras on the kilometre offsets: 3 km wide and 4 km high gives 5.
            return Math.Sqrt(size.Height * size.Height + size.Width * size.Width);
        }
    }
}
