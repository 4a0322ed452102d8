using DevExpress.Xpf.Map;
using System;

namespace Jalterex.MapControl.MapControlWpf
{
    public class MapItemsFactory
    {
        /// <summary>
        /// Provide parameters for geo point and radius
        /// </summary>
        /// <param name="center">Center for drawing ellipse</param>
        /// <param name="radius">Radius for drawing ellipse in geo point coordinates</param>
        /// <returns>Initialized map item</returns>
        public static MapEllipse GetMapEllipse(GeoPoint center, double radius)
        {
            return GetMapEllipse(center.Latitude, center.Longitude, radius);
        }

        /// <summary>
        /// Provide parameters for center and radius
        /// </summary>
        /// <param name="centerLat">Latitude of center for drawing ellipse</param>
        /// <param name="centerLng">Longitude of center for drawing ellipse</param>
        /// <param name="radius">Radius in geo point coordinates for drawing ellipse</param>
        /// <returns>Initialized map item</returns>
        public static MapEllipse GetMapEllipse(double centerLat, double centerLng, double radius)
        {
            // The ellipse's width and height are both twice the radius, with a negative radius
            // made positive first. A radius of 3 gives a 6 by 6 ellipse that the editor cannot
            // resize.
            GeoPoint center = new GeoPoint(centerLat, centerLng);
            radius = Math.Abs(radius);
            MapEllipse circle = MapEllipse.CreateByCenter(new GeoMapCoordinateSystem(), center, radius * 2, radius * 2);
            circle.CanResize = false;

            return circle;
        }

        /// <summary>
        /// Provide parameters for 2 geo points
        /// </summary>
        /// <param name="geoPoint1">Left top edge of rectangle</param>
        /// <param name="geoPoint2">Bottom right edge of rectangle</param>
        /// <returns>Initialized map item</returns>
        public static MapRectangle GetMapRectangle(GeoPoint geoPoint1, GeoPoint geoPoint2)
        {
            return GetMapRectangle(geoPoint1.Latitude, geoPoint1.Longitude, geoPoint2.Latitude, geoPoint2.Longitude);
        }

        /// <summary>
        /// Provide parameters for map rectangle
        /// </summary>
        /// <param name="lat1">Left top edge of rectangle's latitude</param>
        /// <param name="lng1">Left top edge of rectangle's longitude</param>
        /// <param name="lat2">Bottom right edge of rectangle's latitude</param>
        /// <param name="lng2">Bottom right edge of rectangle's longitude</param>
        public static MapRectangle GetMapRectangle(double lat1, double lng1, double lat2, double lng2)
        {
            // Normalises the corners so points may be given in any order. (5, 30) and (10, 20)
            // give top-left (10, 20) and bottom-right (5, 30), the same as the reverse order.
            GeoPoint geoPoint1 = new GeoPoint(Math.Max(lat1, lat2), Math.Min(lng1, lng2));
            GeoPoint geoPoint2 = new GeoPoint(Math.Min(lat1, lat2), Math.Max(lng1, lng2));
            return MapRectangle.FromLeftTopRightBottom(new GeoMapCoordinateSystem(), geoPoint1, geoPoint2);
        }

        public static MapRectangle GetMapRectangle(double centerLat, double centerLng, double radius)
        {
            // Builds a square with side 2 × radius around the centre. Unlike the ellipse, the
            // radius is not made absolute here.
            GeoPoint center = new GeoPoint(centerLat, centerLng);
            return MapRectangle.CreateByCenter(new GeoMapCoordinateSystem(), center, radius * 2, radius * 2);
        }

        public static MapPolygon GetMapPolygon(CoordPointCollection points)
        {
            // The collection passed in becomes the polygon's points as given.
            return new MapPolygon() { Points = points };
        }        
    }
}
