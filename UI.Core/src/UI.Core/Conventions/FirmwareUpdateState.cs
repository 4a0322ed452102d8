namespace UI.Core.Conventions
{
    /// <summary>
    /// Steps of a firmware update, sent to the view with FirmwareUpdatedEventArgs.
    /// </summary>
    public enum FirmwareUpdateState
    {
        /// <summary>
        /// Error is zero, so a default or unset state reads as Error.
        /// </summary>
        Error = 0,
        Initializing,
        UartMode,
        TransmittionStart,
        Transmiting,
        TransmittionEnd,
        Rebooting,
        Reconnected
    }
}
