// Stands in for the DevExpress WPF map (commercial, not served): the base of the map's layers; each covers the whole map control.
using System.Windows;

namespace DevExpress.Xpf.Map
{
    public abstract class LayerBase : FrameworkElement
    {
        internal MapControl Map => Parent as MapControl;

        public GeoPoint ScreenToGeoPoint(Point screenPoint)
        {
            return Map.ScreenToGeo(screenPoint);
        }

        // size in degrees (Width: longitude span, Height: latitude span) to kilometres at the anchor
        public Size GeoToKilometersSize(GeoPoint anchor, Size size)
        {
            return GeoMapCoordinateSystem.DegreesToKilometers(anchor, size);
        }
    }
}
