/*
 * Lists three shape kinds, stored in a byte, with Circle as zero.
 */
namespace Jalterex.MapControl.Shapes
{
    public enum ShapeType : byte
    {
        Circle,
        Rectangle,
        Polygon
    }
}
