/*
 * Describes a software release: its version, title, the minimum configurator version it needs, an
 * optional DiffFor version and its hardware entries. It also carries the IItemHolder add and
 * remove lists.
 */
using System;

using System.Collections.Generic;

namespace Configuration.Generator.Models
{
    public interface ISoftware : IItemHolder
    {
        Version DiffFor { get; set; }
        bool HasDiffFor { get; }
        ICollection<Hardware> Hardwares { get; set; }
        Version MinimumConfigurator { get; set; }
        string Title { get; set; }
        Version Version { get; set; }

        /// <summary>
        /// Searches by a version string and returns the match as IHardware, though Hardwares is
        /// typed as concrete Hardware.
        /// </summary>
        bool TryGetHardware(string hardwareVersion, out IHardware hardware);
    }
}
