/*
 * Lists the kinds of control an XML configuration can name, and maps each member to the text used
 * in XML. XmlSerializer reads and writes these members by that text, not by the member name.
 * Automatic is first, so it is the enum's default value of zero.
 */
using System;

using System.Xml.Serialization;

namespace Configuration.Generator.Conventions
{
    [Serializable]
    public enum ControlType
    {
        [XmlEnum(Name = "Automatic")]
        Automatic,
        /// <summary>
        /// Label is read and written as the XML text "Name". An element holding the text "Label"
        /// will not match this member.
        /// </summary>
        [XmlEnum(Name = "Name")]
        Label,
        [XmlEnum(Name = "TextBox")]
        TextBox,
        [XmlEnum(Name = "IntegerUpDown")]
        IntegerUpDown,
        [XmlEnum(Name = "LongUpDown")]
        LongUpDown,
        [XmlEnum(Name = "DoubleUpDown")]
        DoubleUpDown,
        [XmlEnum(Name = "StateSwitch")]
        StateSwitch,
        [XmlEnum(Name = "StateSwitchMasked")]
        StateSwitchMasked,
        [XmlEnum(Name = "DropDownList")]
        DropDownList,
        [XmlEnum(Name = "GroupBox")]
        GroupBox,
        [XmlEnum(Name = "DataGrid")]
        DataGrid,
        [XmlEnum(Name = "DynamicTable")]
        DynamicTable,
        [XmlEnum(Name = "Series")]
        Series,
        [XmlEnum(Name = "List")]
        List,
        [XmlEnum(Name = "Button")]
        Button,
        [XmlEnum(Name = "Mac")]
        Mac,
        [XmlEnum(Name = "Pin")]
        Pin,
        /// <summary>
        /// Lls matches the upper-case text "LLS". XmlSerializer compares enum text
        /// case-sensitively.
        /// </summary>
        [XmlEnum(Name = "LLS")]
        Lls,
        [XmlEnum(Name = "BitMask")]
        BitMask,
        [XmlEnum(Name = "Empty")]
        Empty,
        [XmlEnum(Name = "TextBoxMasked")]
        TextBoxMasked,
        [XmlEnum(Name = "TableLabel")]
        TableLabel,
        [XmlEnum(Name = "Group")]
        Group,
        [XmlEnum(Name = "FileTransfer")]
        FileTransfer,
        [XmlEnum(Name = "PrioritySwitch")]
        PrioritySwitch
    }
}
