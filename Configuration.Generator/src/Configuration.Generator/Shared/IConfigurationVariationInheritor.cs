/*
 * Declares the inheritance step over parsed software models. It builds the resulting configuration
 * from a list of softwares, and can denormalize their hardware entries in place.
 */
using Configuration.Generator.Shared.XmlModels;

using System.Collections.Generic;

using SoftwareModel = Configuration.Generator.Shared.XmlModels.Software;

namespace Configuration.Generator.Shared
{
    public interface IConfigurationVariationInheritor
    {
        /// <summary>
        /// Requires a List rather than any enumerable.
        /// </summary>
        ICollection<SoftwareModel> GenerateConfiguration(List<SoftwareModel> softwares);

        void DenormalizeHardwares(IEnumerable<SoftwareModel> softwares);
    }
}
