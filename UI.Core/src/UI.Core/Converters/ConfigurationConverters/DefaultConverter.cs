namespace UI.Core.Converters.ConfigurationConverters
{
    /// <summary>
    /// Passes values through unchanged in both directions, for parameters shown as stored.
    /// </summary>
    public class DefaultConverter : IConfigurationConverter
    {
        public object ConvertTo(object value)
        {
            return value;
        }

        public object ConvertBack(object value)
        {
            return value;
        }
    }
}
