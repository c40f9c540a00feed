// Stand-in for DevExpress.Xpf.Map (not served by any registry): geographic points and the geographic coordinate
// system, on a sphere (no projection library).
using System;
using System.Globalization;

namespace DevExpress.Xpf.Map
{
    public abstract class CoordPoint
    {
    }

    public class GeoPoint : CoordPoint
    {
        public GeoPoint(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        /// <summary>Reads "latitude, longitude" (invariant culture), the form <see cref="ToString"/> writes.</summary>
        public static GeoPoint Parse(string source)
        {
            var parts = source.Split(',');
            if (parts.Length != 2)
            {
                throw new FormatException("Expected \"latitude, longitude\": " + source);
            }

            return new GeoPoint(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", Latitude, Longitude);
        }
    }

    public abstract class MapCoordinateSystem
    {
        internal abstract GeoPoint Offset(CoordPoint anchor, double eastKm, double southKm);
    }

    public class GeoMapCoordinateSystem : MapCoordinateSystem
    {
        internal const double KmPerDegree = 6371.0 * Math.PI / 180.0;

        internal override GeoPoint Offset(CoordPoint anchor, double eastKm, double southKm)
        {
            var point = (GeoPoint)anchor;
            var latitude = point.Latitude - southKm / KmPerDegree;
            return new GeoPoint(latitude, point.Longitude + eastKm / (KmPerDegree * Math.Cos(point.Latitude * Math.PI / 180.0)));
        }

        /// <summary>Kilometres spanned by a size in degrees (Width: longitude, Height: latitude) at an anchor.</summary>
        internal static System.Windows.Size ToKilometers(GeoPoint anchor, System.Windows.Size degrees)
        {
            var width = degrees.Width * KmPerDegree * Math.Cos(anchor.Latitude * Math.PI / 180.0);
            return new System.Windows.Size(Math.Abs(width), degrees.Height * KmPerDegree);
        }
    }
}
