/*
 * Marker subtype of the view base that adds no members of its own.
 */
using System.Xml.Serialization;
using Configuration.Generator.Conventions;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot]
    public sealed class IbuttonLogScenarioConfiguration : ViewConfigurationBase
    {
    }
}
