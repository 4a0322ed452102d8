using System.Globalization;

namespace Jalterex.Wpf.Localization
{
    /// <summary>
    /// Texts of the user's language. The program ships no language file, so every text is its default,
    /// formatted with its arguments.
    /// </summary>
    public class LanguageDictionary
    {
        public static LanguageDictionary Current { get; } = new LanguageDictionary();

        public T Translate<T>(string uid, string vid) where T : class
        {
            return null;
        }

        public string Translate(string uid, string vid, string defaultValue, params object[] args)
        {
            if (defaultValue == null || args == null || args.Length == 0)
            {
                return defaultValue;
            }

            return string.Format(CultureInfo.CurrentCulture, defaultValue, args);
        }
    }
}
