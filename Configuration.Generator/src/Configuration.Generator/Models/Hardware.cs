using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Configuration.Generator.Models
{
    public class Hardware : IHardware
    {
        public string FullVersion { get; set; }

        public string Extends { get; set; }

        /// <summary>
        /// Null and empty Extends both mean the hardware inherits nothing.
        /// </summary>
        public bool HasExtends => !string.IsNullOrEmpty(Extends);

        public Software ParentSoftware { get; set; }

        public ICollection<Spec> Specs { get; set; } = new List<Spec>();

        public IEnumerable<string> Versions { get; set; } = new List<string>();

        public ICollection<XElement> AddItems { get; set; } = new List<XElement>();

        public ICollection<XElement> RemoveItems { get; set; } = new List<XElement>();

        /// <summary>
        /// Returns the first spec with the id; later duplicates are never found.
        /// </summary>
        public bool TryGetSpec(int id, out Spec spec)
        {
            spec = Specs.FirstOrDefault(s => s.Id == id);
            return spec != null;
        }
    }
}
