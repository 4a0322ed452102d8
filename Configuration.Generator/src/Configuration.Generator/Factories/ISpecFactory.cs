/*
 * Defines a factory that turns spec XML elements into Spec models.
 */
using Configuration.Generator.Models;

using System.Collections.Generic;
using System.Xml.Linq;

namespace Configuration.Generator.Factories
{
    public interface ISpecFactory
    {
        /// <summary>
        /// Spec is qualified with Models because Configuration.Generator.Spec is also a namespace.
        /// </summary>
        ICollection<Models.Spec> BuildSpecs(ICollection<XElement> specElements);
    }
}
