namespace UI.Core.DiscoveringServices.Events
{
    /// <summary>
    /// A port (or device address) found or gone.
    /// </summary>
    public enum PortState
    {
        /// <summary>
        /// Arrived is the zero value, so an unset field of this type reads as an arrival.
        /// </summary>
        Arrived = 0,
        Removed
    }
}
