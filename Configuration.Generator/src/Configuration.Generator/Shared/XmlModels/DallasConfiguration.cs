using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// The XML root element name defaults to the class name.
    /// </summary>
    [XmlRoot]
    public sealed class DallasConfiguration : ViewConfigurationBase
    {
    }
}
