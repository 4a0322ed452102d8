// Stands in for the DevExpress WPF map (commercial, not served): the tile layer. Its provider downloads nothing, so it draws nothing.
using System.Windows.Markup;

namespace DevExpress.Xpf.Map
{
    [ContentProperty("DataProvider")]
    public class ImageLayer : LayerBase
    {
        public OpenStreetMapDataProvider DataProvider { get; set; }
    }
}
