using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using log4net;
using Newtonsoft.Json.Linq;

namespace Jalterex.Wpf.Localization
{
    /// <summary>
    /// Texts of the user's language, read from Languages/&lt;language&gt;.json beside the program
    /// (an object of keys: a text, or an object for Translate&lt;T&gt;). Without such a file every text is its default.
    /// </summary>
    public class LanguageDictionary
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly JObject _entries;

        private LanguageDictionary(JObject entries)
        {
            _entries = entries;
        }

        public static LanguageDictionary Current { get; } = Load(CultureInfo.CurrentUICulture);

        public T Translate<T>(string uid, string vid) where T : class
        {
            return _entries[Key(uid, vid)]?.ToObject<T>();
        }

        public string Translate(string uid, string vid, string defaultValue, params object[] args)
        {
            var text = (string)_entries[Key(uid, vid)] ?? defaultValue;

            if (text == null || args == null || args.Length == 0)
            {
                return text;
            }

            return string.Format(CultureInfo.CurrentCulture, text, args);
        }

        private static string Key(string uid, string vid)
        {
            return string.IsNullOrEmpty(vid) ? uid : $"{uid}.{vid}";
        }

        private static LanguageDictionary Load(CultureInfo culture)
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages", $"{culture.TwoLetterISOLanguageName}.json");

            if (!File.Exists(path))
            {
                return new LanguageDictionary(new JObject());
            }

            try
            {
                return new LanguageDictionary(JObject.Parse(File.ReadAllText(path)));
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to read language file {path}", ex);
                return new LanguageDictionary(new JObject());
            }
        }
    }
}
