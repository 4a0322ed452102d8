/*
 * Declares the entry point that turns a base extension and a hardware document, both read from
 * streams, into configuration versions for one family.
 */
using Configuration.Generator.Families;

using System;

using System.Collections.Generic;
using System.IO;

namespace Configuration.Generator.Shared
{
    public interface IConfigurationVariationGenerator
    {
        /// <summary>
        /// Both flags default to false, so callers get neither denormalized hardware nor
        /// unauthorized specs unless they ask.
        /// </summary>
        IEnumerable<ExistingConfigurationVersion> GenerateConfigurationVariations(Stream baseExtension, Stream hardwareDoc, Version configuratorVersion, string familyName, bool denormalizeHardwares = false, bool allowUnauthorizedSpecs = false);
    }
}
