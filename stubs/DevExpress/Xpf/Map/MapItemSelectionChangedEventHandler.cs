// Stands in for the DevExpress WPF map (commercial, not served): the handler of MapControl.SelectionChanged.
namespace DevExpress.Xpf.Map
{
    public delegate void MapItemSelectionChangedEventHandler(object sender, MapItemSelectionChangedEventArgs e);
}
