using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Configuration.Generator;
using FMB.Portation;
using Jalterex.Functional;
using XmlConfiguration = Configuration.Generator.Shared.XmlModels.Configuration;

namespace Jalterex.Configurator
{
    /// <summary>
    /// The configuration XMLs shipped in the program's Configurations folder, one per device model, each named after the model.
    /// </summary>
    public static class ConfigurationCatalogue
    {
        private static readonly string Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configurations");

        public static IEnumerable<string> Models()
        {
            return Directory.GetFiles(Folder, "*.xml").Select(Path.GetFileNameWithoutExtension);
        }

        public static Result<XmlConfiguration> Load(string model)
        {
            string filePath = Path.Combine(Folder, model + ".xml");

            if (!File.Exists(filePath))
            {
                return Result.Fail<XmlConfiguration>($"There is no configuration for {model}");
            }

            return FileStore.Instance.XmlDeserialize<XmlConfiguration>(filePath);
        }

        public static ExistingConfigurationVersion Find(string model)
        {
            var configuration = Load(model);

            return configuration.IsFailure ? null : Version(configuration.Value);
        }

        public static ExistingConfigurationVersion Version(XmlConfiguration configuration)
        {
            return new ExistingConfigurationVersion
            {
                SoftwareVersion = configuration.Version,
                FmType = configuration.FmType,
                HardwareVersion = new HardwareVersion(configuration.HwVersion)
            };
        }
    }
}
