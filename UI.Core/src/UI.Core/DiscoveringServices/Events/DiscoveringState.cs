namespace UI.Core.DiscoveringServices.Events
{
    /// <summary>
    /// Whether a discovering service is looking for devices.
    /// </summary>
    public enum DiscoveringState
    {
        /// <summary>
        /// Running is the zero value, so an unset field of this type reads as running.
        /// </summary>
        Running = 0,
        Stopped
    }
}
