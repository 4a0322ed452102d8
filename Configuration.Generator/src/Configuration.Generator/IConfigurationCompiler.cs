using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Configuration.Generator.Models;

namespace Configuration.Generator
{
	public interface IConfigurationCompiler
	{
		/// <summary>
		/// Returns the DiffFor chain oldest first, minus softwares needing a newer configurator.
		/// </summary>
		ICollection<Software> FilterValidSoftwares(ICollection<Software> softwares, Version softwareVersion, Version configuratorVersion);

		/// <summary>
		/// reverseAddOrder changes which item's children are inserted first.
		/// </summary>
		ICollection<XElement> SimplifyAddItems(ICollection<XElement> addItems, bool reverseAddOrder = false);

		/// <summary>
		/// The returned Guid elements are the ones inserted, usable as targets by later steps.
		/// </summary>
		ICollection<XElement> AddElements(ICollection<XElement> guidElements, ICollection<XElement> addElements);

		void RemoveElements(ICollection<XElement> guidElements, ICollection<XElement> removeElements);

		(ICollection<XElement>, ICollection<XElement>) CollectAddRemoveItems(ICollection<HardwareSoftwarePair> hardwareSoftwarePairs, int specId);

		void AddCollectionsAndLists(XElement baseRoot, XElement collectionsRoot, XElement listsRoot);

		void RemovePlaceholdersAndComments(XElement baseRoot);

		void AddHeaderElements(XElement baseRoot, string softwareVersion, string title, string minimumConfiguratorVersion, string hardwareVersion, string fmType, int specId);

		/// <summary>
		/// Throws InvalidConfigurationException on a non-integer Feature attribute.
		/// </summary>
		void RemoveElementsIfFeaturesDoNotMatch(XElement baseRoot, ICollection<int> features);
	}
}
