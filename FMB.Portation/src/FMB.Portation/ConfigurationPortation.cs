/*
 * Holds a device configuration for XmlSerializer: header strings, a numeric spec id and a list of
 * numeric id/value pairs. FileStore also writes and reads the same model in a semicolon-separated
 * text form.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace FMB.Portation
{
    [XmlRoot]
    public class ConfigurationPortation
    {
        public ConfigurationPortation()
        {
            // The list is created here so that readers can add items straight away, as
            // ConfigPortationDeserializer does after constructing an empty instance.
            ConfigurationPortationItems = new ObservableCollection<ConfigurationPortationItem>();
        }

        [XmlElement]
        public string Version { get; set; }
        [XmlElement]
        public string HwVersion { get; set; }
        [XmlElement]
        public string Title { get; set; }
        [XmlElement]
        public string MinConfiguratorVersion { get; set; }
        [XmlElement]
        public string FmType { get; set; }
        [XmlElement]
        public int SpecId { get; set; }

        [XmlElement]
        public ObservableCollection<ConfigurationPortationItem> ConfigurationPortationItems { get; set; }
    }

    [XmlRoot]
    public class ConfigurationPortationItem
    {
        [XmlAttribute]
        public int Id { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
