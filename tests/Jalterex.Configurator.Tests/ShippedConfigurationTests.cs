using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Configuration.Generator.Shared.XmlModels;
using DeviceStandIn;
using UI.Core.Factory;
using Xunit;

namespace Jalterex.Configurator.Tests
{
    // The program's shipped configuration and language file. The configuration's XML model is WPF-typed, so its XML is read as it is.
    public class ShippedConfigurationTests
    {
        [Fact]
        public void ConfigurationNamesTheParametersTheDeviceStandInHolds()
        {
            var configuration = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Configurations", "FMB120.xml"));
            // A list covers StartId up to StartId + NumberOfItems - 1. For example, StartId 100
            // with 3 items names 100, 101 and 102.
            var lists = configuration.Descendants("ListConfiguration")
                .SelectMany(x => Enumerable.Range((int)x.Attribute("StartId"), (int)x.Attribute("NumberOfItems")));
            var named = configuration.Descendants().Attributes()
                .Where(x => x.Name == "ParameterId" || x.Name == "VisibilityDependOnId")
                .Select(x => (int)x)
                .Concat(lists);

            // An id can be named many times, so duplicates are dropped. The sets must match both
            // ways: no unnamed device parameter and no named id the device lacks.
            Assert.Equal(DeviceState.Load(TrackerStandIn.DefaultDataDirectory).DefaultParameters.Keys.OrderBy(x => x), named.Distinct().OrderBy(x => x));
        }

        // A list that leaves its Min and Max out allows the whole range.
        [Fact]
        public void ListWithoutLimitsAllowsTheWholeRange()
        {
            // Min and Max are both left out.
            var list = (ListConfiguration)new XmlSerializer(typeof(ListConfiguration)).Deserialize(new StringReader("<ListConfiguration Name='Phones' ListType='string'/>"));

            Assert.Equal((double.MinValue, double.MaxValue), (list.Min, list.Max));
        }

        // The rule's header names the rule's parameter; a message the file lacks has neither header nor body.
        [Fact]
        public void RuleMessagesComeFromTheLanguageFile()
        {
            var creator = new RuleMessageCreator();

            Assert.Equal(("Sleep mode turns the SD card off. Save records to the internal memory?", "Records saving"), creator.Create("SleepModeSdCard", "104"));
            Assert.Equal(((string)null, (string)null), creator.Create("Missing", "104"));
            // A missing key falls back to the given format text, filled with 5.
            Assert.Equal("Up to 5", Jalterex.Wpf.Localization.LanguageDictionary.Current.Translate("Missing", null, "Up to {0}", 5));
        }
    }
}
