// Stands in for the DevExpress WPF map (commercial, not served): the OpenStreetMap tile source. No tiles are downloaded: the image layer stays blank.
namespace DevExpress.Xpf.Map
{
    public class OpenStreetMapDataProvider
    {
    }
}
