namespace UI.Core.Helpers.Enums
{
    /// <summary>
    /// What to do with a dynamic table preset.
    /// </summary>
    public enum PresetNotification
    {
        /// <summary>
        /// Save is 0, the default value of an unset variable.
        /// </summary>
        Save = 0,
        Load
    }
}
