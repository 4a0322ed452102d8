/*
 * Declares helpers that read attributes, child elements, integers and versions from XElement
 * nodes. Each reader comes in Strict and Loose variants, or just one of them. The variants share a
 * signature, so the method name alone picks the variant.
 */
using System;


using System.Collections.Generic;
using System.Xml.Linq;

namespace Configuration.Generator.Factories
{
    public interface IXElementParser
    {
        string ParseAttributeLoose(XElement element, string attribute);

        string ParseAttributeStrict(XElement element, string attribute);

        ICollection<XElement> ParseElements(XElement element, string elementName);

        /// <summary>
        /// Takes two names, to select elements under a named child of the given element, not direct
        /// children.
        /// </summary>
        ICollection<XElement> ParseElementsElements(XElement element, string firstChildName, string secondChildName);

        int ParseIntStrict(XElement element, string attributeName);

        Version ParseVersionStrict(XElement element, string versionAttribute);

        Version ParseVersionLoose(XElement element, string versionAttribute);
    }
}
