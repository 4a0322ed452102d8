namespace UI.Core.Conventions
{
    /// <summary>
    /// Where the shown configuration comes from: not chosen yet, a connected device, or a configuration opened without a device.
    /// </summary>
    public enum ConfigurationType
    {
        /// <summary>
        /// This is zero, so a device whose type was never set reads as NotSet.
        /// </summary>
        NotSet = 0,
        Online,
        Offline
    }
}
