namespace Configuration.Generator
{
	/// <summary>
	/// ToString returns the text given to the constructor unchanged.
	/// </summary>
	public class HardwareVersion
	{
		private readonly string _hwVersion;

		public HardwareVersion(string hwVersion)
		{
			_hwVersion = hwVersion;
		}

		public override string ToString() => _hwVersion;
	}
}
