using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace Jalterex.Wpf.Localization
{
    /// <summary>
    /// Texts of the user's language, from the language file beside the program: a key's text, or a tooltip's header and
    /// body. A key the file does not hold has its default text, formatted with its arguments.
    /// </summary>
    public class LanguageDictionary
    {
        private readonly Dictionary<string, JsonElement> _entries = new Dictionary<string, JsonElement>();

        private LanguageDictionary(string filePath)
        {
            if (File.Exists(filePath))
            {
                _entries = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(filePath));
            }
        }

        public static LanguageDictionary Current { get; } = new LanguageDictionary(Path.Combine(AppContext.BaseDirectory, "Language.json"));

        public T Translate<T>(string uid, string vid) where T : class
        {
            return _entries.TryGetValue(uid, out var entry) ? entry.Deserialize<T>() : null;
        }

        public string Translate(string uid, string vid, string defaultValue, params object[] args)
        {
            var text = _entries.TryGetValue(uid, out var entry) ? entry.GetString() : defaultValue;

            if (text == null || args == null || args.Length == 0)
            {
                return text;
            }

            return string.Format(CultureInfo.CurrentCulture, text, args);
        }
    }
}
