/*
 * Describes the Software XML root: version, title and minimum-configurator attributes, plus
 * repeated Hardware children. The constructor starts Hardwares as an empty list so it is never
 * null on a new instance.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot(ElementName = "Software")]
    public sealed class Software
    {
        [XmlAttribute]
        public string Version { get; set; }

        [XmlAttribute(AttributeName = "Title")]
        public string Title { get; set; }

        [XmlAttribute]
        public string MinimumConfigurator { get; set; }

        [XmlElement(ElementName = "Hardware")]
        public List<Hardware> Hardwares { get; set; }

        public Software() => Hardwares = new List<Hardware>();
    }
}
