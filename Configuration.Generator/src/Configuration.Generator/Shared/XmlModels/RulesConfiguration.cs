using System.Collections.Generic;
using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot(ElementName = "Rules")]
    public sealed class RulesConfiguration
    {
        [XmlElement(ElementName = "Rule")]
        public List<PropertyRule> Rules { get; set; }

        /// <summary>
        /// Starts non-null, so an empty Rules element gives an empty list.
        /// </summary>
        public RulesConfiguration() => Rules = new List<PropertyRule>();
    }
}
