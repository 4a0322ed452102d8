// Stands in for the DevExpress WPF map (commercial, not served): the editor's modes.
namespace DevExpress.Xpf.Map
{
    internal enum MapEditorMode
    {
        None,
        Edit,
        Transform
    }
}
