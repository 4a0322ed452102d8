// Stands in for the DevExpress WPF map (commercial, not served): the XAML namespace that MapControlWpf.xaml uses.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/map", "DevExpress.Xpf.Map")]
