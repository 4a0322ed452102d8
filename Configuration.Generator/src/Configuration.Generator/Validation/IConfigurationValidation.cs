/*
 * Declares a check of parameter regexes against their types in an XML document.
 */
using System.Xml.Linq;

namespace Configuration.Generator.Validation
{
    public interface IConfigurationValidation
    {
       /// <summary>
       /// Takes a copy of the base document, not the document itself.
       /// </summary>
       void ValidateRegexByParameterType(XDocument baseDocCopy);
    }
}
