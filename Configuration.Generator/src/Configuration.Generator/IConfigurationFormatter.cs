using System.Collections.Generic;
using System.Xml.Linq;

namespace Configuration.Generator
{
	public interface IConfigurationFormatter
	{
		Dictionary<string, XElement> ParseChildrenToDictionary(XElement rootElement, string arrayElementName, string keyAttribute);

		/// <summary>
		/// Each requested name maps to a list, empty when no descendant has that attribute.
		/// </summary>
		Dictionary<string, List<XElement>> ParseDescendantNodes(XElement rootElement, params string[] requiredAttributes);

		void MatchAndAddElements(ICollection<XElement> subjectCollection, Dictionary<string, XElement> searchDictionary, string attributeName);
	}
}
