// Stands in for the DevExpress WPF map (commercial, not served): the base of everything a vector layer holds.
namespace DevExpress.Xpf.Map
{
    public abstract class MapItem
    {
    }
}
