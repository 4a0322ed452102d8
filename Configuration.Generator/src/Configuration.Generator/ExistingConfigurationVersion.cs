using System;
using Configuration.Generator.Spec;

namespace Configuration.Generator
{
	/// <summary>
	/// SoftwareVersion is parsed with System.Version when filtered, so it must be numeric and
	/// dotted.
	/// </summary>
	public class ExistingConfigurationVersion
	{
		public Guid Identity { get; set; }

		public string SoftwareVersion { get; set; }

		public string FmType { get; set; }

		public HardwareVersion HardwareVersion { get; set; }

		public IKey Key { get; set; }
	}
}
