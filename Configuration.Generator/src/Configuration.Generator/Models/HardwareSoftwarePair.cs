namespace Configuration.Generator.Models
{
    /// <summary>
    /// The hardware version to apply with this software, as chosen by the inheritance walk.
    /// </summary>
    public class HardwareSoftwarePair
    {
        public HardwareSoftwarePair(string hardwareVersion, ISoftware software)
        {
            HardwareVersion = hardwareVersion;
            Software = software;
        }

        public string HardwareVersion { get; }

        public ISoftware Software { get; }
    }
}
