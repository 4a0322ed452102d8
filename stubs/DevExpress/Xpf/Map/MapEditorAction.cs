// Stands in for the DevExpress WPF map (commercial, not served): the edits the editor reports, named as the map control's code names them.
namespace DevExpress.Xpf.Map
{
    public enum MapEditorAction
    {
        // a point was added to the active polygon
        UpdateSelectedPoint,
        // a point was removed from the active polygon
        DeleteSelectedPoint
    }
}
