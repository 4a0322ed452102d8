// Stands in for the DevExpress WPF map (commercial, not served): the base of map coordinates.
namespace DevExpress.Map
{
    public abstract class CoordPoint
    {
    }
}
