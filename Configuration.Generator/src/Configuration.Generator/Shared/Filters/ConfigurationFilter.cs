using System;
using System.Collections.Generic;
using System.Linq;
using Configuration.Generator.Models;
using Configuration.Generator.Shared.Services;

using HardwareModel = Configuration.Generator.Shared.XmlModels.Hardware;
using SoftwareModel = Configuration.Generator.Shared.XmlModels.Software;

namespace Configuration.Generator.Shared.Filters
{
    public class ConfigurationFilter : IConfigurationFilter
    {
        private readonly IExtensionsService _extensionsService;

        public ConfigurationFilter(IExtensionsService extensionsService)
        {
            _extensionsService = extensionsService;
        }

        /// <summary>
        /// Specs for which CanUse returns null are removed in place.
        /// </summary>
        public void RemoveUnauthorisedSpecIds(IEnumerable<HardwareModel> hardwares)
        {
            foreach (var hardware in hardwares)
            {
                hardware.Specs.RemoveAll(spec => _extensionsService.CanUse(spec.Id) == null);
            }
        }

        /// <summary>
        /// Keeps versions at or above version. An unparsable SoftwareVersion throws from the
        /// Version constructor.
        /// </summary>
        public ICollection<ExistingConfigurationVersion> FilterLowerConfigurationVersions(IEnumerable<ExistingConfigurationVersion> configVersions, Version version)
        {
            return configVersions.Where(c => new Version(c.SoftwareVersion) >= version).ToList();
        }

        public void RemoveHardwaresWithoutType(IEnumerable<SoftwareModel> softwares)
        {
            foreach (var software in softwares)
            {
                software.Hardwares.RemoveAll(hardware => string.IsNullOrEmpty(hardware.FmType));
            }
        }

        public ICollection<SoftwareModel> RemoveDuplicateSoftwares(IEnumerable<SoftwareModel> softwares)
        {
            // GroupBy keeps first-seen order, so the earliest software of each version survives.
            return softwares.GroupBy(software => software.Version).Select(group => group.First()).ToList();
        }

        public void RemoveDuplicateHardwares(IEnumerable<SoftwareModel> softwares)
        {
            foreach (var software in softwares)
            {
                // Keeps each hardware only if no earlier one in the list Equals it; the first
                // occurrence wins.
                software.Hardwares = software.Hardwares.Where((hardware, i) => !software.Hardwares.Take(i).Any(hardware.Equals)).ToList();
            }
        }

        /// <summary>
        /// Skips the first offset entries; with softwares sorted newest first, offset i + 1 checks
        /// only older ones.
        /// </summary>
        public bool SoftwaresContainHardware(ISoftware[] softwares, string hardwareVersion, int offset)
        {
            return softwares.Skip(offset).Any(software => software.TryGetHardware(hardwareVersion, out _));
        }
    }
}
