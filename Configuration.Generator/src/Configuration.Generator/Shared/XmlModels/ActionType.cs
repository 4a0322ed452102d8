/*
 * Lists the actions a configuration element can take, as named in XML.
 */
using System;

using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    [Serializable]
    public enum ActionType
    {
        [XmlEnum(Name = "None")]
        None,
        /// <summary>
        /// ResetToDefault is read and written as "Reset", not by its member name.
        /// </summary>
        [XmlEnum(Name = "Reset")]
        ResetToDefault,
        [XmlEnum(Name = "SetValue")]
        SetValue
    }
}
