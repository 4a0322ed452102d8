namespace UI.Core.DiscoveringServices.Events
{
    /// <summary>
    /// Asks the discovering services to start or stop looking for devices.
    /// </summary>
    public enum DiscoveringServiceState
    {
        /// <summary>
        /// Run is the zero value, so an unset field of this type asks the services to run.
        /// </summary>
        Run = 0,
        Stop
    }
}
