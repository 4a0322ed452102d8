using System.Collections.Generic;
using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot(ElementName = "Column")]
    public sealed class TableControlColumn
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement(ElementName = "UiControl")]
        public List<UiControl> UiControls { get; set; }

        /// <summary>
        /// Starts non-null, so a column with no UiControl children gives an empty list.
        /// </summary>
        public TableControlColumn() => UiControls = new List<UiControl>();
    }
}
