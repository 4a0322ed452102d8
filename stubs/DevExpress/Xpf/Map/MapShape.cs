// Stands in for the DevExpress WPF map (commercial, not served): the base of the drawn shapes.
using System.Collections.Generic;

namespace DevExpress.Xpf.Map
{
    public abstract class MapShape : MapItem
    {
        public List<MapItemAttribute> Attributes { get; } = new List<MapItemAttribute>();

        // the shape's border as geographic points, in drawing order
        internal abstract IList<GeoPoint> GetOutline();

        internal abstract void Move(double latitudeOffset, double longitudeOffset);
    }
}
