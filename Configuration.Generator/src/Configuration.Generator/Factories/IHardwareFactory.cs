/*
 * Defines a factory that builds Hardware models from XML elements.
 */
using Configuration.Generator.Models;

using System.Collections.Generic;
using System.Xml.Linq;

namespace Configuration.Generator.Factories
{
    public interface IHardwareFactory
    {
        /// <summary>
        /// Each call receives the Software that owns these elements, so built hardware can be tied
        /// back to it.
        /// </summary>
        ICollection<Hardware> BuildHardwares(ICollection<XElement> hardwareElements, Software parentSoftware);
    }
}
