/*
 * Holds an XML-serializable record made of an integer id, a name and a description, each written
 * as its own child element.
 */
using System.Xml.Serialization;

namespace Configuration.Generator.Shared.Services
{
    [XmlRoot]
    public class Extension
    {
        [XmlElement]
        public int Id { get; set; }

        [XmlElement]
        public string Name { get; set; }

        [XmlElement]
        public string Description { get; set; }
    }
}
