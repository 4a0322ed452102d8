// Stands in for the DevExpress WPF map (commercial, not served): a polygon through its points.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Xpf.Map
{
    /// <summary>
    /// Outline and Move use only the GeoPoint entries of Points; other points are skipped.
    /// </summary>
    public class MapPolygon : MapShape
    {
        public CoordPointCollection Points { get; set; } = new CoordPointCollection();

        internal override IList<GeoPoint> GetOutline()
        {
            return Points.OfType<GeoPoint>().ToList();
        }

        internal override void Move(double latitudeOffset, double longitudeOffset)
        {
            for (var i = 0; i < Points.Count; i++)
            {
                if (Points[i] is GeoPoint point)
                {
                    Points[i] = new GeoPoint(point.Latitude + latitudeOffset, point.Longitude + longitudeOffset);
                }
            }
        }
    }
}
