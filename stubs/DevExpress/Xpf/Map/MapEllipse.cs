// Stands in for the DevExpress WPF map (commercial, not served): an ellipse around its centre, its size in kilometres.
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Map;

namespace DevExpress.Xpf.Map
{
    /// <summary>
    /// Keeps a geographic centre and a kilometre size and traces the outline as 72 points; this
    /// stub ignores coordinateSystem, which DevExpress uses to read the size.
    /// </summary>
    public class MapEllipse : MapShape
    {
        private const int OutlinePointsCount = 72;

        private GeoPoint _center;
        private Size _size;

        public bool CanResize { get; set; } = true;

        // width and height in kilometres
        public static MapEllipse CreateByCenter(MapCoordinateSystem coordinateSystem, CoordPoint center, double width, double height)
        {
            return new MapEllipse { _center = (GeoPoint)center, _size = new Size(width, height) };
        }

        internal override IList<GeoPoint> GetOutline()
        {
            var degrees = GeoMapCoordinateSystem.KilometersToDegrees(_center, _size);
            var outline = new List<GeoPoint>();
            for (var i = 0; i < OutlinePointsCount; i++)
            {
                var angle = 2 * Math.PI * i / OutlinePointsCount;
                outline.Add(new GeoPoint(_center.Latitude + degrees.Height / 2 * Math.Sin(angle), _center.Longitude + degrees.Width / 2 * Math.Cos(angle)));
            }

            return outline;
        }

        internal override void Move(double latitudeOffset, double longitudeOffset)
        {
            _center = new GeoPoint(_center.Latitude + latitudeOffset, _center.Longitude + longitudeOffset);
        }
    }
}
