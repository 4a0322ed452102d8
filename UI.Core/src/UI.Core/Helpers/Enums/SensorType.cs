namespace UI.Core.Helpers.Enums
{
    /// <summary>
    /// No explicit values: Fuel is 0 and Temperature 1, so reordering changes their numbers.
    /// </summary>
    public enum SensorType
    {
        Fuel,
        Temperature
    }
}
