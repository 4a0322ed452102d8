/*
 * Converts the latitude and longitude gap between two points into kilometres through the layer's
 * projection, then returns their straight-line distance.
 */
using DevExpress.Xpf.Map;
using System;
using System.Windows;

namespace Jalterex.MapControl.MapControlWpf
{
    public static class Extensions
    {
        /// <summary>
        /// Calculates distance in km between 2 coordinates
        /// </summary>
        public static double CalculateRadius(this GeoPoint center, GeoPoint location, VectorLayer layer)
        {
            double difLat = center.Latitude - location.Latitude;
            double difLon = center.Longitude - location.Longitude;

            // Width holds the longitude span and height the latitude span, both absolute so the
            // order of the two points doesn't matter.
            Size size = new Size(Math.Abs(difLon), Math.Abs(difLat));
            
            Size kilometersSize = layer.GeoToKilometersSize(center, size);
            return Math.Sqrt(kilometersSize.Height * kilometersSize.Height + kilometersSize.Width * kilometersSize.Width);
        }
    }
}
