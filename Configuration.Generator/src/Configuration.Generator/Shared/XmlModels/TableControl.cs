using System.Collections.Generic;
using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot(ElementName = "Table")]
    public sealed class TableControl
    {
        [XmlAttribute]
        public int PresetId { get; set; }

        [XmlElement(ElementName = "Column")]
        public List<TableControlColumn> Columns { get; set; }

        /// <summary>
        /// Starts non-null, so a table with no Column children gives an empty list.
        /// </summary>
        public TableControl() => Columns = new List<TableControlColumn>();
    }
}
