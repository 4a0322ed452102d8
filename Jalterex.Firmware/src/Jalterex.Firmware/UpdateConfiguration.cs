using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Jalterex.Firmware
{
	[XmlRoot]
	public sealed class Package
	{
		[XmlAttribute]
		public string Path { get; set; }

		[XmlAttribute]
		public int ErrorId { get; set; }

		[XmlAttribute]
		public string Min { get; set; }

		[XmlAttribute]
		public string Max { get; set; }

		[XmlIgnore]
		public Version MinVersion
		{
			// A missing or unparseable Min yields 0.0 instead of throwing; the same holds for Max
			// below.
			get => Version.TryParse(Min, out Version result) ? result : new Version();
		}

		[XmlIgnore]
		public Version MaxVersion
		{
			get => Version.TryParse(Max, out Version result) ? result : new Version();
		}
	}

	[XmlRoot(ElementName = "Configuration")]
	public sealed class UpdateConfiguration
	{
		public UpdateConfiguration()
		{
			// Starts empty, so a document with no Package elements gives an empty list, not null.
			Packages = new List<Package>();
		}

		[XmlElement(ElementName = "Package")]
		public List<Package> Packages { get; set; }
	}
}
