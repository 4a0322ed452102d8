using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Configuration.Generator.Models
{
    public class Software : ISoftware
    {
        public Version DiffFor { get; set; }

        /// <summary>
        /// A null DiffFor ends the chain walk in FilterValidSoftwares.
        /// </summary>
        public bool HasDiffFor => DiffFor != null;

        public ICollection<Hardware> Hardwares { get; set; } = new List<Hardware>();

        public Version MinimumConfigurator { get; set; }

        public string Title { get; set; }

        public Version Version { get; set; }

        public ICollection<XElement> AddItems { get; set; } = new List<XElement>();

        public ICollection<XElement> RemoveItems { get; set; } = new List<XElement>();

        /// <summary>
        /// Matches any hardware whose Versions include the version; the first such hardware is
        /// returned.
        /// </summary>
        public bool TryGetHardware(string hardwareVersion, out IHardware hardware)
        {
            hardware = Hardwares.FirstOrDefault(h => h.Versions.Contains(hardwareVersion));
            return hardware != null;
        }
    }
}
