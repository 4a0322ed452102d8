/*
 * Gives software and hardware a shared pair of XML item lists. Each lists the items that entry
 * adds and the items it removes.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Configuration.Generator.Models
{
    public interface IItemHolder
    {
        ICollection<XElement> AddItems { get; }
        ICollection<XElement> RemoveItems { get; }
    }
}
