/*
 * Declares mappings from parsed XML models to family data. Hardware types are set on hardware by
 * version. Hardware entries, with or without spec ids, become ExistingConfigurationVersion records
 * tagged with a family name.
 */
using Configuration.Generator.Families;
using Configuration.Generator.Shared.XmlModels;


using System.Collections.Generic;

using HardwareModel = Configuration.Generator.Shared.XmlModels.Hardware;
using SoftwareModel = Configuration.Generator.Shared.XmlModels.Software;

namespace Configuration.Generator.Shared.Mappers
{
    public interface IConfigurationMapper
    {
        /// <summary>
        /// Returns void, so the types are written onto the passed hardware models.
        /// </summary>
        void MapTypeToVersion(ICollection<HardwareVersionType> hardwareVersionTypes, ICollection<HardwareModel> hardwares);
        
        /// <summary>
        /// ignoreAuthorization defaults to false, so authorization applies unless the caller turns
        /// it off.
        /// </summary>
        ICollection<ExistingConfigurationVersion> MapHardwaresWithSpecIdToConfigurationVersions(IEnumerable<SoftwareModel> softwares, string familyName, bool ignoreAuthorization = false);

        ICollection<ExistingConfigurationVersion> MapHardwaresWithoutSpecIdToConfigurationVersions(IEnumerable<SoftwareModel> softwares, string familyName);
    }
}
