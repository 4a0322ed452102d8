// Stands in for the DevExpress WPF map (commercial, not served): the points of a polygon.
using System.Collections.ObjectModel;
using DevExpress.Map;

namespace DevExpress.Xpf.Map
{
    public class CoordPointCollection : Collection<CoordPoint>
    {
    }
}
