namespace UI.Core.Converters.ConfigurationConverters
{
    /// <summary>
    /// Converts a parameter's value between the form the device and the configuration hold and the form shown.
    /// Both directions return the same type they receive.
    /// </summary>
    public interface IConfigurationConverter
    {
        /// <summary>
        /// Maps the stored form to the shown form. ConvertBack maps the shown form back.
        /// </summary>
        object ConvertTo(object value);

        object ConvertBack(object value);
    }
}
