// Stands in for the DevExpress WPF map (commercial, not served): how clicks select shapes.
namespace DevExpress.Xpf.Map
{
    public enum ElementSelectionMode
    {
        None,
        Single
    }
}
