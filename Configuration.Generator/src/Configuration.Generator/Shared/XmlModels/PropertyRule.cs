using System.Collections.Generic;
using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// Each Dependence child element becomes one entry in Dependencies.
    /// </summary>
    [XmlRoot(ElementName = "Rule")]
    public sealed class PropertyRule
    {
        [XmlAttribute]
        public int ParameterId { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlElement(ElementName = "Dependence")]
        public List<RuleDependence> Dependencies { get; set; }

        /// <summary>
        /// Starts non-null, so a rule with no dependences gives an empty list.
        /// </summary>
        public PropertyRule() => Dependencies = new List<RuleDependence>();
    }
}
