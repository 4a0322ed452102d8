using System.Collections.Generic;
using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// UiControl copies CollectionType into its ParameterType when this is assigned.
    /// </summary>
    [XmlRoot]
    public sealed class CollectionConfiguration
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string CollectionType { get; set; }

        [XmlAttribute]
        public string Mask { get; set; }

        [XmlElement(ElementName = "CollectionItem")]
        public List<CollectionItem> CollectionItems { get; set; }

        /// <summary>
        /// Starts non-null, so an element with no CollectionItem children yields an empty list.
        /// </summary>
        public CollectionConfiguration() => CollectionItems = new List<CollectionItem>();
    }
}
