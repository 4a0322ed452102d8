using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Configuration.Generator.Exceptions;
using Configuration.Generator.Models;
using Jalterex.Functional;

namespace Configuration.Generator
{
	/// <summary>
	/// Merges Add and Remove items into Guid-marked XML elements and shapes the compiled
	/// configuration root.
	/// </summary>
	public class ConfigurationCompiler : IConfigurationCompiler
	{
		private readonly IConfigurationFormatter _configurationFormatter;
		private readonly IConfigurationParser _configurationParser;

		public ConfigurationCompiler(IConfigurationFormatter configurationFormatter, IConfigurationParser configurationParser)
		{
			_configurationFormatter = configurationFormatter;
			_configurationParser = configurationParser;
		}

		/// <summary>
		/// Returns the DiffFor chain oldest first, or an empty list when no software has
		/// softwareVersion.
		/// </summary>
		public ICollection<Software> FilterValidSoftwares(ICollection<Software> softwares, Version softwareVersion, Version configuratorVersion)
		{
			var chain = new List<Software>();

			// Build the chain of softwares, starting at the current software version and moving back based on the "DiffFor" values.
			var softwareVersionInSearch = softwareVersion;
			while (true)
			{
				// When several softwares share a version, only the first in the collection is
				// used.
				var sw = softwares.FirstOrDefault(s => s.Version == softwareVersionInSearch);
				if (sw == null) break;

				chain.Add(sw);
				if (!sw.HasDiffFor) break;

				softwareVersionInSearch = sw.DiffFor;
			}

			// Reverse the software chain, so we have a progressive list of softwares from oldest to newest. The "Add" elements will be added in this order to each other just incase there are duplicates.
			chain.Reverse();

			// Filtering runs after the chain is built, so a dropped software still links the chain
			// through to the older versions it diffs against.
			chain = chain
				// If current configurator version is smaller than requested, filter it out.
				.Where(sw => sw.MinimumConfigurator <= configuratorVersion)
				.ToList();


			return chain;
		}

		/// <summary>
		/// An add item whose Guid matches an element inside another add item is merged there and
		/// left out of the result; unmatched items, including those with no Guid, are returned as
		/// they are.
		/// </summary>
		public ICollection<XElement> SimplifyAddItems(ICollection<XElement> addItems, bool reverseAddOrder = false)
		{
			var simplifiedAddItems = new List<XElement>();

			// Works on deep copies so the caller's elements are never modified by the merging
			// below.
			var addItemClones = addItems.Select(ai => new XElement(ai)).ToList();
			// Reversing changes which add item's children are inserted first when several target
			// the same element.
			if (reverseAddOrder) addItemClones.Reverse();

			// Grab only the elements that have a "Guid" attribute, since we cannot manipulate anything else then them.
			var guidDescendantsInAddItemClones = addItemClones.Descendants().Where(e => (string)e.Attribute("Guid") != null).ToList();

			foreach (var addItem in addItemClones)
			{
				var addItemGuid = (string)addItem.Attribute("Guid");

				// Get all the elements that are considered for merging.
				var guidMatches = guidDescendantsInAddItemClones.Where(c => (string)c.Attribute("Guid") == addItemGuid).ToList();
				if (guidMatches.Count == 0)
				{
					simplifiedAddItems.Add(addItem);
					continue;
				}

				// The children still belong to addItem, so each AddBeforeSelf inserts a copy and
				// every match receives the full set.
				var childrenInAddItem = addItem.Elements();

				foreach (var guidMatch in guidMatches)
				{
					// Place the children of "AddItem" clone before the "guidMatch" element.
					guidMatch.AddBeforeSelf(childrenInAddItem);
				}
			}

			return simplifiedAddItems;
		}

		/// <summary>
		/// Inserts copies of each add element's children before every element with the same Guid
		/// and returns the inserted elements that carry a Guid.
		/// </summary>
		public ICollection<XElement> AddElements(ICollection<XElement> guidElements, ICollection<XElement> addElements)
		{
			// A copy, so appending the inserted elements below leaves the caller's collection
			// unchanged.
			var guidDescendants = guidElements.ToList();
			var addElementParentsPropagation = new List<XElement>();

			foreach (var addElement in addElements)
			{
				var addElementGuid = (string)addElement.Attribute("Guid");

				// Get all the elements that would be considered for "addElement"'s parent.
				var guidMatches = guidDescendants.Where(e => (string)e.Attribute("Guid") == addElementGuid).ToList();
				// An add element whose Guid matches nothing is skipped without error.
				if (guidMatches.Count == 0) continue;

				foreach (var guidMatch in guidMatches)
				{
					// Retrieve all the children from the "addElement" element and place them before "guidMatch" element.
					var addElementChildren = addElement.Elements().ToList();
					guidMatch.AddBeforeSelf(addElementChildren);

					// Get all the elements that were just now added before guidMatch
					// by using "guidMatch.ElementsBeforeSelf".
					// Where the count taken is the "addElement" children element count.
					var elementsJustAdded = guidMatch
						.ElementsBeforeSelf()
						.Reverse()
						.Take(addElementChildren.Count)
						.DescendantsAndSelf()
						// Filter the added ones to get the ones having guid so we can iterate into them the next turn in "addElements"'s for loop.
						.Where(d => (string)d.Attribute("Guid") != null)
						.ToList();

					addElementParentsPropagation.AddRange(elementsJustAdded);
					// Lets later add elements target Guid elements that earlier ones inserted;
					// safe because guidMatches is already a list.
					guidDescendants.AddRange(elementsJustAdded);
				}
			}

			return addElementParentsPropagation;
		}

		/// <summary>
		/// Removes every element in guidElements whose Guid equals that of any remove element.
		/// </summary>
		public void RemoveElements(ICollection<XElement> guidElements, ICollection<XElement> removeElements)
		{
			foreach (var removeElement in removeElements)
			{
				var removeItemGuid = (string)removeElement.Attribute("Guid");

				var removeCandidates = guidElements.Where(element => (string)element.Attribute("Guid") == removeItemGuid).ToList();

				foreach (var removeCandidate in removeCandidates)
				{
					// Skip items that have no parent (it means that it's been removed already).
					if (removeCandidate.Parent != null)
						removeCandidate.Remove();
				}
			}
		}



		#region Pipeline Extension Methods
		/// <summary>
		/// Items are appended in pair order, so later pairs' items follow earlier ones.
		/// </summary>
		public (ICollection<XElement>, ICollection<XElement>) CollectAddRemoveItems(ICollection<HardwareSoftwarePair> hardwareSoftwarePairs, int specId)
		{
			var addItems = new List<XElement>();
			var removeItems = new List<XElement>();

			foreach (var hardwareSoftware in hardwareSoftwarePairs)
			{
				addItems.AddRange(_configurationParser.CollectAddItems(hardwareSoftware.Software, hardwareSoftware.HardwareVersion, specId));
				removeItems.AddRange(_configurationParser.CollectRemoveItems(hardwareSoftware.Software, hardwareSoftware.HardwareVersion, specId));
			}

			return (addItems, removeItems);
		}

		/// <summary>
		/// Same as the pair overload, but one hardware version is used for every software.
		/// </summary>
		public (ICollection<XElement>, ICollection<XElement>) CollectAddRemoveItems(IEnumerable<Software> softwares, string hardwareVersion, int specId)
		{
			var addItems = new List<XElement>();
			var removeItems = new List<XElement>();

			foreach (var software in softwares)
			{
				addItems.AddRange(_configurationParser.CollectAddItems(software, hardwareVersion, specId));
				removeItems.AddRange(_configurationParser.CollectRemoveItems(software, hardwareVersion, specId));
			}

			return (addItems, removeItems);
		}

		/// <summary>
		/// Each control naming a collection or list gets its own copy of the definition; an unknown
		/// name throws InvalidConfigurationException.
		/// </summary>
		public void AddCollectionsAndLists(XElement baseRoot, XElement collectionsRoot, XElement listsRoot)
		{
			var collectionsDictionary = _configurationFormatter.ParseChildrenToDictionary(collectionsRoot, "CollectionConfiguration", "Name");
			var listsDictionary = _configurationFormatter.ParseChildrenToDictionary(listsRoot, "ListConfiguration", "Name");

			var nodeGroup = _configurationFormatter.ParseDescendantNodes(baseRoot, "Collection", "List", "SourceBindToList");

			_configurationFormatter.MatchAndAddElements(nodeGroup["Collection"], collectionsDictionary, "Collection");
			_configurationFormatter.MatchAndAddElements(nodeGroup["List"], listsDictionary, "List");
			// SourceBindToList values are looked up among the list definitions, not the
			// collections.
			_configurationFormatter.MatchAndAddElements(nodeGroup["SourceBindToList"], listsDictionary, "SourceBindToList");
		}

		public void RemovePlaceholdersAndComments(XElement baseRoot)
		{
			// Collected into a list first, since removing nodes while DescendantNodes is being
			// enumerated would disturb it. A Placeholder is removed together with its content.
			var removeList = baseRoot.DescendantNodes()
				.Select(n => new
				{
					Node = n,
					IsElement = n is XElement
				})
				.Where(n => n.Node.NodeType == XmlNodeType.Comment || (n.IsElement && (n.Node as XElement).Name == "Placeholder"))
				.ToList();

			foreach (var removeItem in removeList) removeItem.Node.Remove();
		}

		public void AddHeaderElements(XElement baseRoot, string softwareVersion, string title, string minimumConfiguratorVersion, string hardwareVersion, string fmType, int specId)
		{
			// SpecId 1 is not written. SpecId is added first, so it ends up after the five
			// elements below.
			if (specId != 1)
				baseRoot.AddFirst(new XElement("SpecId", specId));
			// AddFirst keeps argument order, so the root starts Version, HwVersion, Title,
			// MinimumConfiguratorVersion, FmType.
			baseRoot.AddFirst(
				new XElement("Version", softwareVersion),
				new XElement("HwVersion", hardwareVersion),
				new XElement("Title", title),
				new XElement("MinimumConfiguratorVersion", minimumConfiguratorVersion),
				new XElement("FmType", fmType)
			);
		}

		/// <summary>
		/// Removes elements whose Feature is not in features; with an empty features list, every
		/// element carrying Feature goes.
		/// </summary>
		public void RemoveElementsIfFeaturesDoNotMatch(XElement baseRoot, ICollection<int> features)
		{
			var elementsWithFeature = baseRoot.DescendantsAndSelf()
				.Where(e => e.Attribute("Feature") != null)
				.ToList();

			foreach (var element in elementsWithFeature)
			{
				// Every listed element is parsed, even inside a subtree already removed, so a
				// non-integer Feature anywhere still throws.
				if (!int.TryParse((string)element.Attribute("Feature"), out var elementFeature))
					throw new InvalidConfigurationException("Element feature value is not of type Int32", element);

				if (features.All(f => f != elementFeature)) element.Remove();
			}
		}
		#endregion
	}
}
