/*
 * Describes one Hardware element inside Software: a Version attribute and repeated Spec children.
 * FmType and Alias are memory-only and are never written to XML.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot(ElementName = "Hardware")]
    public sealed class Hardware : System.IEquatable<Hardware>
    {
        [XmlAttribute]
        public string Version { get; set; }

        [XmlIgnore]
        public string FmType { get; set; }

        [XmlElement(ElementName = "Spec")]
        public List<Spec> Specs { get; set; }

        [XmlIgnore]
        public string Alias { get; set; }

        public Hardware()
        {
            Specs = new List<Spec>();
        }

        public Hardware(string version, string fmType)
        {
            Version = version;
            FmType = fmType;
            Specs = new List<Spec>();
        }

        public Hardware(string version, string fmType, List<Spec> specs) : this(version, fmType)
        {
            Specs = specs;
        }

        /// <summary>
        /// Two Hardware values are equal when Version and FmType match and the Specs lists hold
        /// equal Ids in the same order, compared through Spec.Equals. A null other always gives
        /// false, because the null-conditional chain yields null and null is not equal to true.
        /// </summary>
        public bool Equals(Hardware other) => other?.Version == Version &&
                                              other?.FmType == FmType &&
                                              other?.Specs.SequenceEqual(Specs) == true;
    }
}
