/*
 * Holds list-editor settings read from XML attributes: naming, id range, layout, text length and
 * numeric limits, validation, and defaults. Each DefaultValue attribute pairs with a value
 * assigned in the constructor. XmlSerializer leaves out attributes equal to their DefaultValue,
 * and a missing attribute then reads back as the constructor value.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Configuration.Generator.Conventions;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot]
    public sealed class ListConfiguration
    {
        private const int DefaultItemsInColumn = 10;
        private const int DefaultTextMaxLength = 160;

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string ListType { get; set; }

        [XmlAttribute]
        public int StartId { get; set; }

        [XmlAttribute]
        public int NumberOfItems { get; set; }

        [XmlAttribute]
        [DefaultValue(DefaultItemsInColumn)]
        public int ItemsInColumn { get; set; }

        [XmlAttribute]
        [DefaultValue(DefaultTextMaxLength)]
        public int TextMaxLength { get; set; }

        [XmlAttribute]
        public int TextMinLength { get; set; }

        [XmlAttribute]
        [DefaultValue(double.MinValue)]
        public double Min { get; set; }

        [XmlAttribute]
        [DefaultValue(double.MaxValue)]
        public double Max { get; set; }

        [XmlAttribute]
        public string Validate { get; set; }

        [XmlAttribute]
        public string Mask { get; set; }

        [XmlAttribute]
        public string Default { get; set; }

        [XmlAttribute]
        public string Image { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// With Min at double.MinValue and Max at double.MaxValue, the default allowed range is the
        /// widest a double can hold, for example any value between -1.7e308 and 1.7e308.
        /// </summary>
        public ListConfiguration()
        {
            ItemsInColumn = DefaultItemsInColumn;
            TextMaxLength = DefaultTextMaxLength;
            Min = double.MinValue;
            Max = double.MaxValue;
        }
    }
}
