// Stands in for the DevExpress WPF map (commercial, not served): geographic coordinates on a sphere, sizes given in kilometres.
using System;
using System.Windows;

namespace DevExpress.Xpf.Map
{
    public class GeoMapCoordinateSystem : MapCoordinateSystem
    {
        // one degree of a great circle on a sphere of radius 6371 km
        private const double KilometersPerDegree = 111.195;

        // Width is the longitude span, Height the latitude span.
        internal static Size DegreesToKilometers(GeoPoint anchor, Size degrees)
        {
            return new Size(degrees.Width * KilometersPerDegree * Math.Cos(anchor.Latitude * Math.PI / 180), degrees.Height * KilometersPerDegree);
        }

        internal static Size KilometersToDegrees(GeoPoint anchor, Size kilometers)
        {
            return new Size(kilometers.Width / (KilometersPerDegree * Math.Cos(anchor.Latitude * Math.PI / 180)), kilometers.Height / KilometersPerDegree);
        }
    }
}
