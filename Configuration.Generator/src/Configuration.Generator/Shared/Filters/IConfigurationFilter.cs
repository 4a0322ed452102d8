/*
 * Declares the filters applied to parsed software and hardware models and to configuration
 * versions. Methods returning void change the passed collections or their items in place. Methods
 * returning a collection hand back the filtered result, which callers must use instead of the
 * input.
 */
using Configuration.Generator.Families;
using Configuration.Generator.Models;
using Configuration.Generator.Shared.XmlModels;
using Configuration.Generator.Shared.Mappers;

using System;

using System.Collections.Generic;

using HardwareModel = Configuration.Generator.Shared.XmlModels.Hardware;
using SoftwareModel = Configuration.Generator.Shared.XmlModels.Software;

namespace Configuration.Generator.Shared.Filters
{
    public interface IConfigurationFilter
    {
        void RemoveUnauthorisedSpecIds(IEnumerable<HardwareModel> hardwares);

        /// <summary>
        /// Returns a new collection, filtered against the given version.
        /// </summary>
        ICollection<ExistingConfigurationVersion> FilterLowerConfigurationVersions(IEnumerable<ExistingConfigurationVersion> configVersions, Version version);

        void RemoveHardwaresWithoutType(IEnumerable<SoftwareModel> softwares);

        /// <summary>
        /// Returns the result, unlike RemoveDuplicateHardwares, so callers must keep the returned
        /// collection.
        /// </summary>
        ICollection<SoftwareModel> RemoveDuplicateSoftwares(IEnumerable<SoftwareModel> softwares);

        void RemoveDuplicateHardwares(IEnumerable<SoftwareModel> softwares);

        /// <summary>
        /// Takes an array and an offset, so the search can start at a given position in softwares.
        /// </summary>
        bool SoftwaresContainHardware(ISoftware[] softwares, string hardwareVersion, int offset);
    }
}
