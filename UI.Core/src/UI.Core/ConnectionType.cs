namespace UI.Core
{
    /// <summary>
    /// The link a device is reached over.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// Serial is 0, so it is this enum's default value.
        /// </summary>
        Serial,
        Bluetooth
    }
}
