// Stands in for the DevExpress WPF map (commercial, not served): a rectangle between its left-top and right-bottom corners.
using System.Collections.Generic;
using System.Windows;
using DevExpress.Map;

namespace DevExpress.Xpf.Map
{
    /// <summary>
    /// Keeps two geographic corners; both factories ignore coordinateSystem and cast points to
    /// GeoPoint, so another point type throws here, whereas DevExpress also takes Cartesian points.
    /// </summary>
    public class MapRectangle : MapShape
    {
        private GeoPoint _leftTop;
        private GeoPoint _rightBottom;

        public static MapRectangle FromLeftTopRightBottom(MapCoordinateSystem coordinateSystem, CoordPoint leftTop, CoordPoint rightBottom)
        {
            return new MapRectangle { _leftTop = (GeoPoint)leftTop, _rightBottom = (GeoPoint)rightBottom };
        }

        // width and height in kilometres
        public static MapRectangle CreateByCenter(MapCoordinateSystem coordinateSystem, CoordPoint center, double width, double height)
        {
            var centerPoint = (GeoPoint)center;
            var degrees = GeoMapCoordinateSystem.KilometersToDegrees(centerPoint, new Size(width, height));
            return new MapRectangle
            {
                _leftTop = new GeoPoint(centerPoint.Latitude + degrees.Height / 2, centerPoint.Longitude - degrees.Width / 2),
                _rightBottom = new GeoPoint(centerPoint.Latitude - degrees.Height / 2, centerPoint.Longitude + degrees.Width / 2)
            };
        }

        internal override IList<GeoPoint> GetOutline()
        {
            return new[]
            {
                _leftTop,
                new GeoPoint(_leftTop.Latitude, _rightBottom.Longitude),
                _rightBottom,
                new GeoPoint(_rightBottom.Latitude, _leftTop.Longitude)
            };
        }

        internal override void Move(double latitudeOffset, double longitudeOffset)
        {
            _leftTop = new GeoPoint(_leftTop.Latitude + latitudeOffset, _leftTop.Longitude + longitudeOffset);
            _rightBottom = new GeoPoint(_rightBottom.Latitude + latitudeOffset, _rightBottom.Longitude + longitudeOffset);
        }
    }
}
