namespace UI.Core.Converters.ConfigurationConverters
{
    /// <summary>
    /// Shows a period the device holds in seconds as minutes.
    /// </summary>
    public class IntToMinutesConverter : IConfigurationConverter
    {
        private const int SecondsInMinute = 60;

        public object ConvertTo(object value)
        {
            // Integer division drops leftover seconds: 150 becomes 2, which ConvertBack returns as
            // 120. The value must box an int, or the cast throws.
            return (int)value / SecondsInMinute;
        }

        public object ConvertBack(object value)
        {
            return (int)value * SecondsInMinute;
        }
    }
}
