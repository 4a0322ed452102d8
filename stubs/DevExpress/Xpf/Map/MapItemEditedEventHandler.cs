// Stands in for the DevExpress WPF map (commercial, not served): the handler of MapEditor.MapItemEdited.
namespace DevExpress.Xpf.Map
{
    public delegate void MapItemEditedEventHandler(object sender, MapItemEditedEventArgs e);
}
