/*
 * Links configuration elements to named definitions. ParseChildrenToDictionary indexes definitions
 * by a key attribute, ParseDescendantNodes groups referring elements by the reference attributes
 * they carry, and MatchAndAddElements appends each referenced definition into its referring
 * element. Bad keys raise InvalidConfigurationException carrying the offending element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Configuration.Generator.Exceptions;

namespace Configuration.Generator
{
	public class ConfigurationFormatter : IConfigurationFormatter
	{
		public Dictionary<string, XElement> ParseChildrenToDictionary(XElement rootElement, string arrayElementName, string keyAttribute)
		{
			var collections = rootElement.Elements(arrayElementName);

			var dictionary = new Dictionary<string, XElement>();
			foreach (var element in collections)
			{
				var key = (string)element.Attribute(keyAttribute);

				// A missing key attribute gives a null key, which Dictionary.Add rejects with
				// ArgumentNullException, and a repeated name raises ArgumentException, so every
				// definition name must be unique.
				try
				{
					dictionary.Add(key, element);
				}
				catch (ArgumentNullException)
				{
					throw new InvalidConfigurationException($"Element '{arrayElementName}' has no attribute '{keyAttribute}'.", element);
				}
				catch (ArgumentException)
				{
					throw new InvalidConfigurationException($"Element '{arrayElementName}' with attribute '{keyAttribute}=\"{key}\"' is a duplicate.", element);
				}
			}

			return dictionary;
		}

		public Dictionary<string, List<XElement>> ParseDescendantNodes(XElement rootElement, params string[] requiredAttributes)
		{
			// Each requested name starts with an empty list, so callers can index any of them even
			// when nothing matches; an element carrying two of the attributes lands in both lists.
			var dictionary = requiredAttributes.ToDictionary(x => x, x => new List<XElement>());

			var controlElements = rootElement.Descendants();

			foreach (var controlElement in controlElements)
			{
				for (int i = 0, len = requiredAttributes.Length; i < len; i++)
				{
					var attribute = requiredAttributes[i];
					if (controlElement.Attribute(attribute) == null) continue;

					if (dictionary.TryGetValue(attribute, out var elementGroup))
						elementGroup.Add(controlElement);
					else
						dictionary.Add(attribute, new List<XElement>() { controlElement });
				}
			}

			return dictionary;
		}

		public void MatchAndAddElements(ICollection<XElement> subjectCollection, Dictionary<string, XElement> searchDictionary, string attributeName)
		{
			foreach (var element in subjectCollection.ToList())
			{
				var request = (string)element.Attribute(attributeName);

				if (!searchDictionary.TryGetValue(request, out var match))
					throw new InvalidConfigurationException($"Control specifies a non existent collection/list. {attributeName}=\"{request}\".", element);

				// match already has a parent under its definitions root, so XContainer.Add
				// attaches a copy, letting one definition be inserted into many elements.
				element.Add(match);
			}
		}
	}
}
