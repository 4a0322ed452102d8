/*
 * Models a preset file: a PresetRoot wrapping one Preset, which holds an Id, positioned cells, and
 * a Changes block. The Changes block carries a message and a list of parameter ids with the values
 * to set. Cells are addressed by Row and Column and carry a string value.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels.Presets
{
    public class Cell
    {
        [XmlAttribute]
        public int Row { get; set; }

        [XmlAttribute]
        public int Column { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    [XmlRoot]
    public class Preset
    {
        [XmlAttribute]
        public int Id { get; set; }

        [XmlElement(ElementName = "Cell")]
        public List<Cell> Cells { get; set; }

        [XmlElement(ElementName = "Changes")]
        public PresetChanges Changes { get; set; }

        /// <summary>
        /// Has no XML attribute marker, so XmlSerializer writes it as a child element named Name.
        /// </summary>
        public string Name { get; set; }
    }

    public class PresetChanges
    {
        [XmlAttribute]
        public string Message { get; set; }

        [XmlElement(ElementName = "Parameter")]
        public List<PresetParameterToChange> Parameters { get; set; }
    }

    public class PresetParameterToChange
    {
        [XmlAttribute]
        public int Id { get; set; }

        [XmlAttribute]
        public string ToValue { get; set; }
    }

    [XmlRoot]
    public class PresetRoot
    {
        [XmlElement(ElementName = "Preset")]
        public Preset Preset { get; set; }
    }
}
