// Stands in for the DevExpress WPF map (commercial, not served): a point given by latitude and longitude in degrees.
using DevExpress.Map;

namespace DevExpress.Xpf.Map
{
    public class GeoPoint : CoordPoint
    {
        public GeoPoint(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }
}
