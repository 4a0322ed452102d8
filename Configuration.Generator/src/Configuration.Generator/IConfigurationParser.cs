using System.Collections.Generic;
using System.Xml.Linq;
using Configuration.Generator.Models;

namespace Configuration.Generator
{
	public interface IConfigurationParser
	{
		/// <summary>
		/// Pairs come back ordered from oldest software to newest.
		/// </summary>
		IEnumerable<HardwareSoftwarePair> ParseHardwareInheritanceHierarchy(IEnumerable<ISoftware> softwares, string subjectHardwareVersion);

		ICollection<XElement> CollectAddItems(ISoftware software, string hardwareVersion, int specId);

		ICollection<XElement> CollectRemoveItems(ISoftware software, string hardwareVersion, int specId);
	}
}
