/*
 * Describes the Configuration XML root: device version fields, a keyword view, one list per kind
 * of view section, and a rules block. The constructor creates every list and the rules object, so
 * a freshly built instance never holds null collections. GeneratedViewsList flattens the view
 * lists into one sequence of ViewConfigurationBase for code that treats all sections alike.
 * FamilyName is kept only in memory and is never written to XML.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot(ElementName = "Configuration")]
    public sealed class Configuration
    {
        [XmlElement]
        public string Version { get; set; }

        [XmlElement]
        public string HwVersion { get; set; }

        /// <summary>
        /// XmlSerializer leaves this element out when the value equals the DefaultValue of 1. The
        /// constructor also sets 1, so a file without SpecId reads back as 1.
        /// </summary>
        [XmlElement]
        [DefaultValue(1)]
        public int SpecId { get; set; }

        [XmlElement]
        public string Title { get; set; }

        [XmlElement]
        public string MinimumConfiguratorVersion { get; set; }

        [XmlElement]
        public string FmType { get; set; }

        [XmlElement]
        public Keyword Keyword { get; set; }

        [XmlElement(ElementName = "ViewConfiguration")]
        public List<ViewConfiguration> ViewConfigurations { get; set; }

        [XmlElement(ElementName = "IO")]
        public List<IoConfiguration> IoConfigurations { get; set; }

        [XmlElement(ElementName = "Geofencing")]
        public List<GeofencingConfiguration> GeofencingConfigurations { get; set; }

        [XmlElement(ElementName = "Bluetooth")]
        public List<BluetoothConfiguration> BluetoothConfigurations { get; set; }

        [XmlElement(ElementName = "Bluetooth40")]
        public List<Bluetooth40Configuration> Bluetooth40Configurations { get; set; }

        [XmlElement(ElementName = "IbuttonLogScenario")]
        public List<IbuttonLogScenarioConfiguration> IbuttonLogScenarioConfigurations { get; set; }

        [XmlElement(ElementName = "Dallas")]
        public List<DallasConfiguration> DallasConfigurations { get; set; }

        [XmlElement(ElementName = "Rs232Rs485")]
        public List<Rs232Rs485Configuration> Rs232Rs485Configurations { get; set; }

        [XmlElement(ElementName = "Rules")]
        public RulesConfiguration RulesConfiguration { get; set; }

        [XmlIgnore]
        public List<ViewConfigurationBase> GeneratedViewsList
        {
            get
            {
                // Builds a new list on every read, so changing the result does not touch the
                // stored lists. The order is fixed: plain views, then Geofencing, then IO, then
                // Bluetooth, Bluetooth40, iButton, Dallas and RS232/485. Geofencing therefore
                // comes before IO even though IO is declared first. Keyword and RulesConfiguration
                // are not included. AddRange throws if any of these lists has been set to null.
                var views = new List<ViewConfigurationBase>();
                views.AddRange(ViewConfigurations);
                views.AddRange(GeofencingConfigurations);
                views.AddRange(IoConfigurations);
                views.AddRange(BluetoothConfigurations);
                views.AddRange(Bluetooth40Configurations);
                views.AddRange(IbuttonLogScenarioConfigurations);
                views.AddRange(DallasConfigurations);
                views.AddRange(Rs232Rs485Configurations);
                return views;
            }
        }

        [XmlIgnore]
        public string FamilyName { get; set; }

        public override string ToString() => $"Configuration {Version} - {HwVersion}";

        /// <summary>
        /// Creating each list and the rules object here keeps GeneratedViewsList and callers from
        /// meeting nulls on instances that were built in code.
        /// </summary>
        public Configuration()
        {
            SpecId = 1;
            ViewConfigurations = new List<ViewConfiguration>();
            IoConfigurations = new List<IoConfiguration>();
            GeofencingConfigurations = new List<GeofencingConfiguration>();
            BluetoothConfigurations = new List<BluetoothConfiguration>();
            Bluetooth40Configurations = new List<Bluetooth40Configuration>();
            IbuttonLogScenarioConfigurations = new List<IbuttonLogScenarioConfiguration>();
            DallasConfigurations = new List<DallasConfiguration>();
            Rs232Rs485Configurations = new List<Rs232Rs485Configuration>();
            RulesConfiguration = new RulesConfiguration();
        }
    }
}
