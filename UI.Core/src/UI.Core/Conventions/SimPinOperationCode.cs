namespace UI.Core.Conventions
{
    /// <summary>
    /// SIM PIN operation, sent as its number in cfg_pin_op.
    /// </summary>
    public enum SimPinOperationCode
    {
        /// <summary>
        /// This is zero, and it is the number written to cfg_pin_op.
        /// </summary>
        ToggleActiveSim
    }
}
