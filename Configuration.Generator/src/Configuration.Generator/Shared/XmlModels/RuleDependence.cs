using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot(ElementName = "Dependence")]
    public sealed class RuleDependence
    {
        [XmlAttribute]
        public int ParameterId { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlAttribute]
        public string Message { get; set; }

        /// <summary>
        /// A single element; it stays null when the dependence has none.
        /// </summary>
        [XmlElement(ElementName = "Action")]
        public RuleAction Action { get; set; }
    }
}
