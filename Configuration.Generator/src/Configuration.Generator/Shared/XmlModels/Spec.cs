/*
 * Identifies a Spec only by its integer Id.
 */
using System;
using System.Xml.Serialization;
using Configuration.Generator.Conventions;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot(ElementName = "Spec")]
    public sealed class Spec : System.IEquatable<Spec>
    {
        [XmlAttribute]
        public int Id { get; set; }

        public Spec()
        {
        }

        public Spec(int id)
        {
            Id = id;
        }

        /// <summary>
        /// A null other gives false, because a null int? never equals an int. Hardware.Equals
        /// relies on this through SequenceEqual.
        /// </summary>
        public bool Equals(Spec other) => other?.Id == Id;
    }
}
