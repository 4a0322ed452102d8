// Stands in for the DevExpress WPF map (commercial, not served): the base of coordinate systems.
namespace DevExpress.Xpf.Map
{
    public abstract class MapCoordinateSystem
    {
    }
}
