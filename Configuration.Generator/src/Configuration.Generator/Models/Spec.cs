using System.Collections.Generic;
using System.Xml.Linq;

namespace Configuration.Generator.Models
{
    /// <summary>
    /// Items here come after the software's and the hardware's own items.
    /// </summary>
    public class Spec : IItemHolder
    {
        public int Id { get; set; }

        public ICollection<XElement> AddItems { get; set; } = new List<XElement>();

        public ICollection<XElement> RemoveItems { get; set; } = new List<XElement>();
    }
}
