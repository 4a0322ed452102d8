using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Configuration.Generator;
using Configuration.Generator.Exceptions;
using Configuration.Generator.Models;
using Configuration.Generator.Shared.Filters;
using Xunit;

namespace Jalterex.Configurator.Tests
{
    public class ConfigurationCompilerTests
    {
        private readonly ConfigurationParser _parser = new ConfigurationParser(new ConfigurationFilter(null));
        private readonly ConfigurationCompiler _compiler;

        public ConfigurationCompilerTests() => _compiler = new ConfigurationCompiler(new ConfigurationFormatter(), _parser);

        /// <summary>
        /// Each string must hold exactly one root element.
        /// </summary>
        private static List<XElement> X(params string[] xml) => xml.Select(x => XElement.Parse(x)).ToList();

        /// <summary>
        /// A hardware entry with one version and, optionally, the version it extends.
        /// </summary>
        private static Hardware Hw(string version, string extends = null) => new Hardware { Versions = new[] { version }, Extends = extends };

        [Fact]
        public void CompilesBaseThroughSoftwareChainHardwareExtendsCollectionsFeaturesAndHeader()
        {
            var h1 = Hw("H1");
            h1.AddItems = X("<Add Guid='A'><UiControl ParameterId='11'/></Add>");
            var h2 = Hw("H2", "H1");
            h2.Specs.Add(new Spec { Id = 3, AddItems = X("<Add Guid='C'><UiControl ParameterId='12'/></Add>") });
            var softwares = new List<Software>
            {
                new Software { Version = new Version(1, 0), Hardwares = { h1 }, AddItems = X("<Add Guid='A'><UiControl ParameterId='10' List='Phones'/><Placeholder Guid='C'/></Add>") },
                new Software { Version = new Version(1, 5), AddItems = X("<Add Guid='A'><UiControl ParameterId='98'/></Add>") },
                new Software { Version = new Version(2, 0), DiffFor = new Version(1, 0), Hardwares = { h2 }, RemoveItems = X("<Remove Guid='B'/>") },
                new Software { Version = new Version(3, 0), DiffFor = new Version(2, 0), MinimumConfigurator = new Version(9, 0), AddItems = X("<Add Guid='A'><UiControl ParameterId='99'/></Add>") },
            };
            var root = XElement.Parse("<Configuration><ViewConfiguration Name='Main'><UiControl ParameterId='1' Collection='OnOff'/><Placeholder Guid='A'/><!-- note -->" +
                "<UiControl ParameterId='2' Guid='B'/><UiControl ParameterId='3' Feature='5' SourceBindToList='Phones'/><UiControl ParameterId='4' Feature='6'/></ViewConfiguration></Configuration>");
            var list = "<ListConfiguration Name='Phones' ListType='string'/>";
            var collection = "<CollectionConfiguration Name='OnOff'><CollectionItem Text='Off' Value='0'/></CollectionConfiguration>";

            // The expected tree holds neither 98, from 1.5, which is off the DiffFor chain of 2.0,
            // nor 99, from 3.0.
            var chain = _compiler.FilterValidSoftwares(softwares, new Version(3, 0), new Version(2, 0));
            // H2 inherits H1's additions through Extends, and spec 3 adds control 12 for Guid C.
            var (addItems, removeItems) = _compiler.CollectAddRemoveItems(_parser.ParseHardwareInheritanceHierarchy(chain, "H2").ToList(), 3);
            var guidElements = root.Descendants().Where(e => e.Attribute("Guid") != null).ToList();
            // Additions to A come out as 10, then placeholder C filled with 12, then H1's 11, as
            // the expected tree shows.
            _compiler.AddElements(guidElements, _compiler.SimplifyAddItems(addItems));
            // Removing Guid B drops control 2.
            _compiler.RemoveElements(guidElements, removeItems);
            // Controls get a copy of what they name: 1 gets OnOff, and 10 (List) and 3
            // (SourceBindToList) both get Phones.
            _compiler.AddCollectionsAndLists(root, XElement.Parse($"<C>{collection}</C>"), XElement.Parse($"<L>{list}</L>"));
            // Only feature 5 is present, so control 4 (Feature 6) goes and control 3 stays.
            _compiler.RemoveElementsIfFeaturesDoNotMatch(root, new[] { 5 });
            // The header is expected in the fixed order Version, HwVersion, Title,
            // MinimumConfiguratorVersion, FmType, SpecId, whatever the argument order.
            _compiler.AddHeaderElements(root, "2.0", "T", "2.0", "H2", "FMB", 3);
            // Runs last, because placeholders must remain until their content has been placed.
            _compiler.RemovePlaceholdersAndComments(root);

            var expected = XElement.Parse("<Configuration><Version>2.0</Version><HwVersion>H2</HwVersion><Title>T</Title><MinimumConfiguratorVersion>2.0</MinimumConfiguratorVersion>" +
                $"<FmType>FMB</FmType><SpecId>3</SpecId><ViewConfiguration Name='Main'><UiControl ParameterId='1' Collection='OnOff'>{collection}</UiControl>" +
                $"<UiControl ParameterId='10' List='Phones'>{list}</UiControl><UiControl ParameterId='12'/><UiControl ParameterId='11'/>" +
                $"<UiControl ParameterId='3' Feature='5' SourceBindToList='Phones'>{list}</UiControl></ViewConfiguration></Configuration>");
            // Comparing strings also checks element and attribute order.
            Assert.Equal(expected.ToString(), root.ToString());
        }

        [Fact]
        public void HierarchyRejectsRedefinedAndUndefinedHardware()
        {
            string Error(Software old, Software extending) =>
                Assert.Throws<InvalidConfigurationException>(() => _parser.ParseHardwareInheritanceHierarchy(new ISoftware[] { old, extending }, "H2")).Message;

            // H2 is defined in 1.0 and defined again in 2.0.
            var redefined = Error(new Software { Version = new Version(1, 0), Hardwares = { Hw("H1"), Hw("H2") } },
                new Software { Version = new Version(2, 0), Hardwares = { Hw("H2", "H1") } });
            // H9 is defined nowhere in the chain.
            var undefined = Error(new Software { Version = new Version(1, 0), Hardwares = { Hw("H1") } },
                new Software { Version = new Version(2, 0), Hardwares = { Hw("H2", "H9") } });

            Assert.Contains("'H2' has already been defined", redefined);
            Assert.Contains("Cannot extend hardware 'H9'", undefined);
        }

        [Fact]
        public void CollectionsAndListsAreAddedWhereNoControlBindsToAList()
        {
            var root = XElement.Parse("<V><UiControl List='Phones'/></V>");

            // An empty collections element is accepted.
            _compiler.AddCollectionsAndLists(root, XElement.Parse("<C/>"), XElement.Parse("<L><ListConfiguration Name='Phones'/></L>"));

            // DisableFormatting gives a single line, with no indentation to match.
            Assert.Equal("<V><UiControl List=\"Phones\"><ListConfiguration Name=\"Phones\" /></UiControl></V>", root.ToString(SaveOptions.DisableFormatting));
        }

        [Fact]
        public void CollectionsAndListsRejectDuplicateNameAndMissingList()
        {
            var root = XElement.Parse("<V><UiControl Collection='OnOff'/><UiControl SourceBindToList='Phones'/><UiControl List='Nope'/></V>");
            var lists = XElement.Parse("<L><ListConfiguration Name='Phones'/></L>");
            var collection = "<CollectionConfiguration Name='OnOff'/>";

            // Two collections with the same name throw; a List naming no ListConfiguration throws
            // and quotes the control's attribute.
            var duplicate = Assert.Throws<InvalidConfigurationException>(() => _compiler.AddCollectionsAndLists(root, XElement.Parse($"<C>{collection}{collection}</C>"), lists));
            var missing = Assert.Throws<InvalidConfigurationException>(() => _compiler.AddCollectionsAndLists(root, XElement.Parse($"<C>{collection}</C>"), lists));

            Assert.Contains("is a duplicate", duplicate.Message);
            Assert.Contains("List=\"Nope\"", missing.Message);
        }
    }
}
