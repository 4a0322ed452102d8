namespace UI.Core.Helpers
{
    /// <summary>
    /// State of a SIM card as the device reports it by number; Unknown when there is no device to tell.
    /// </summary>
    public enum SimStatus
    {
        /// <summary>
        /// Value 0, so an unset SimStatus reads as Unknown.
        /// </summary>
        Unknown = 0
    }
}
