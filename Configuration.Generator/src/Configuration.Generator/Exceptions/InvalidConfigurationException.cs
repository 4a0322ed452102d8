using System;
using System.Xml.Linq;

namespace Configuration.Generator.Exceptions
{
	/// <summary>
	/// Thrown when configuration input breaks a rule the generator checks.
	/// </summary>
	public class InvalidConfigurationException : Exception
	{
		public InvalidConfigurationException(string message) : base(message)
		{
		}

		public InvalidConfigurationException(string message, XElement element) : base(message)
		{
		}
	}
}
