/*
 * IO view section: two attributes plus a list of IOItem child elements, each one deserialized as
 * an IoItem.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Configuration.Generator.Conventions;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot]
    public sealed class IoConfiguration : ViewConfigurationBase
    {
        [XmlAttribute]
        public bool ExternalData { get; set; }

        [XmlAttribute]
        public string CommandMask { get; set; }

        [XmlElement(ElementName = "IOItem")]
        public List<IoItem> IoItems { get; set; }
    }
}
