/*
 * Describes a hardware entry inside a software. It holds its version strings, its specs, an
 * optional base it extends, and the add and remove items it inherits from IItemHolder.
 */
using System.Collections.Generic;

namespace Configuration.Generator.Models
{
    public interface IHardware : IItemHolder
    {
        string FullVersion { get; set; }
        string Extends { get; set; }
        /// <summary>
        /// Read-only, unlike Extends, so callers test this before using Extends.
        /// </summary>
        bool HasExtends { get; }
        Software ParentSoftware { get; set; }
        ICollection<Spec> Specs { get; set; }
        IEnumerable<string> Versions { get; set; }

        /// <summary>
        /// Uses the Try pattern: returns whether a spec with this id exists, and passes it out
        /// through spec.
        /// </summary>
        bool TryGetSpec(int id, out Spec spec);
    }
}
