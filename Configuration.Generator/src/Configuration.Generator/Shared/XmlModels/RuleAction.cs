using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot(ElementName = "Action")]
    public sealed class RuleAction
    {
        /// <summary>
        /// An attribute value that names no ActionType member makes deserialisation fail.
        /// </summary>
        [XmlAttribute]
        public ActionType Type { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
