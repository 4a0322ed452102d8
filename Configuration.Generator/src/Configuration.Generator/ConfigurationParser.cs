using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Configuration.Generator.Exceptions;
using Configuration.Generator.Models;
using Configuration.Generator.Shared.Filters;

namespace Configuration.Generator
{
	public class ConfigurationParser : IConfigurationParser
	{
		/// <summary>
		/// Comma-separated tokens, each a digit or A to J followed by at least one digit. "A12,305"
		/// matches; "K1" and "A" do not.
		/// </summary>
		private static readonly Regex ElementHardwareOptionsRegex = new Regex(@"^(([A-J0-9]\d+)(\,|$))+$", RegexOptions.Compiled);

		private readonly IConfigurationFilter _configurationFilter;

		public ConfigurationParser(IConfigurationFilter configurationFilter)
		{
			_configurationFilter = configurationFilter;
		}

		/// <summary>
		/// Walks softwares newest to oldest and pairs each with a hardware version. The selection
		/// starts at subjectHardwareVersion and switches to an Extends target at the first older
		/// software that defines it. Returned oldest first.
		/// </summary>
		public IEnumerable<HardwareSoftwarePair> ParseHardwareInheritanceHierarchy(IEnumerable<ISoftware> softwares, string subjectHardwareVersion)
		{
			var list = new List<HardwareSoftwarePair>();

			// Sort softwares in-order by descending software version, since most recent is at the bottom,
			// but we want to start at the top.
			var searchableSoftwares = softwares.OrderByDescending(sw => sw.Version).ToArray();

			// We assume that every configuration will be parsed, that's why we are going in a descending order by version.
			// Hardware with the highest version will be evaluated in the first iteration, following the one with second highest version.
			var selectedHardwareVersion = subjectHardwareVersion;
			// Set only after a selected hardware declares Extends; until a software defines it,
			// older softwares keep the previous selection.
			string extendedHardwareVersion = "";

			for (var i = 0; i < searchableSoftwares.Length; i++)
			{
				// We check if the software of our interest contains hardware with versioning that we are searching for.
				if (searchableSoftwares[i].TryGetHardware(extendedHardwareVersion, out _))
				{
					selectedHardwareVersion = extendedHardwareVersion;
				}

				// We push the pair of the current software and the required hardware version.
				list.Add(new HardwareSoftwarePair(selectedHardwareVersion, searchableSoftwares[i]));

				// We check if the current software contains the hardware version that we decided to add, this would determine if we should continue in the loop and find the hardware that is inherited by the currently added one.
				if (searchableSoftwares[i].TryGetHardware(selectedHardwareVersion, out var selectedHardware)
					&& selectedHardware.HasExtends)
				{
					// The extending hardware's own versions must not appear in any older software,
					// and the extended version must appear in one of them.
					foreach (var version in selectedHardware.Versions)
					{
						// Offset i + 1 limits the search to softwares older than the current one.
						if (_configurationFilter.SoftwaresContainHardware(searchableSoftwares, version, i + 1))
							throw new InvalidConfigurationException($"Hardware '{version}' has already been defined, it cannot inherit {selectedHardware.Extends}.");
					}

					if (!_configurationFilter.SoftwaresContainHardware(searchableSoftwares, selectedHardware.Extends, i + 1))
					{
						throw new InvalidConfigurationException($"Cannot extend hardware '{selectedHardware.Extends}' since it has not been defined.");
					}

					// We set the hardware version to go after the currently evaluated one, since the current hardware version of configuration inherits the other one.
					extendedHardwareVersion = selectedHardware.Extends;
				}
			}

			// Since we were going in a descending order, we must reverse the selected hardware versions, so we could later also know which ones we should filter.
			list.Reverse();

			return list;
		}

		/// <summary>
		/// Returns a new list in the order software, then hardware, then spec. A missing hardware
		/// or spec simply ends the list early.
		/// </summary>
		public ICollection<XElement> CollectAddItems(ISoftware software, string hardwareVersion, int specId)
		{
			var addItems = software.AddItems.ToList();

			if (!software.TryGetHardware(hardwareVersion, out var hardware)) return addItems;
			addItems.AddRange(hardware.AddItems);

			if (!hardware.TryGetSpec(specId, out var spec)) return addItems;
			addItems.AddRange(spec.AddItems);

			return addItems;
		}

		/// <summary>
		/// Same order and early returns as CollectAddItems.
		/// </summary>
		public ICollection<XElement> CollectRemoveItems(ISoftware software, string hardwareVersion, int specId)
		{
			var removeItems = software.RemoveItems.ToList();

			if (!software.TryGetHardware(hardwareVersion, out var hardware)) return removeItems;
			removeItems.AddRange(hardware.RemoveItems);

			if (!hardware.TryGetSpec(specId, out var spec)) return removeItems;
			removeItems.AddRange(spec.RemoveItems);

			return removeItems;
		}
	}
}
