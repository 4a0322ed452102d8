/*
 * Declares the steps that build firmware families from settings. They collect each family's
 * hardware types and existing configurations, and check hardware versions for duplicates across
 * all families.
 */
using Configuration.Generator.Families;
using Configuration.Generator.Models;


using System.Collections.Generic;

namespace Configuration.Generator.Families
{
    public interface IConfigurationFamilyCreator
    {
        ICollection<FirmwareFamily> CreateFamilies(IEnumerable<FamilySettings> familiesSettings);
        void SetFamilyHardwareTypes(FirmwareFamily firmwareFamily);
        /// <summary>
        /// Takes the hardware versions pooled from every family, so duplicates are checked across
        /// families, not within one.
        /// </summary>
        void ValidateFamiliesDuplicateHardwareVersions(ICollection<HardwareVersionType> allFamiliesHardwareVersions);
        /// <summary>
        /// Works on families already created, so CreateFamilies runs first.
        /// </summary>
        ICollection<ExistingConfigurationVersion> GetFamiliesConfigurations(IEnumerable<FirmwareFamily> firmwareFamilies);
        ICollection<HardwareVersionType> GetFamiliesHardwareTypes(IEnumerable<FirmwareFamily> firmwareFamilies);
    }
}
