/*
 * Defines a factory that turns one base-extensions XML element into a BaseExtension model.
 */
using Configuration.Generator.Models;

using System.Xml.Linq;

namespace Configuration.Generator.Factories
{
    public interface IBaseExtensionFactory
    {
        BaseExtension BuildBaseExtension(XElement baseExtensionsElement);
    }
}
