// Stands in for the DevExpress WPF map (commercial, not served): a named value attached to a shape.
namespace DevExpress.Xpf.Map
{
    public class MapItemAttribute
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
