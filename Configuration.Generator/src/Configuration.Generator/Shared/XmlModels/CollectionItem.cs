using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// Both values are read from attributes of a CollectionItem element.
    /// </summary>
    [XmlRoot]
    public sealed class CollectionItem
    {
        [XmlAttribute]
        public string Text { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
