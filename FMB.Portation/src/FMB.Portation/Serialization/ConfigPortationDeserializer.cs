/*
 * Parses the semicolon-separated configuration text written by FileStore back into a
 * ConfigurationPortation. Missing header separators and non-numeric item ids produce a failed
 * Result. The byte overload only wraps the data in a reader for the StreamReader overload, which
 * does all the parsing.
 */
using System;
using System.IO;
using System.Linq;
using Jalterex.Functional;

namespace FMB.Portation.Serialization
{
    public class ConfigPortationDeserializer
    {
        private const char Separator = ':';

        public Result<ConfigurationPortation> Deserialize(byte[] bytes)
        {
            using (var ms = new MemoryStream(bytes))
            {
                using (StreamReader reader = new StreamReader(ms))
                {
                    return Deserialize(reader);
                }
            }
        }

        public Result<ConfigurationPortation> Deserialize(StreamReader reader)
        {
            var lines = reader.ReadToEnd().Split(';');
            // SpecId is optional. If the sixth token starts with "specid" in any case, six headers
            // must contain a ':'; otherwise only five must. Headers are matched by position, not
            // by name.
            if (lines.Length < 6 || lines.Take(lines[5].StartsWith("specid", StringComparison.OrdinalIgnoreCase) ? 6 : 5).Any(line => line.IndexOf(Separator) < 0))
            {
                return Result.Fail<ConfigurationPortation>("Failed to deserialize");
            }

            // Each header value is the text after its first ':', with every '_' turned into ':',
            // so a written Title:A_B_C; reads back as A:B:C.
            var result = new ConfigurationPortation()
            {
                Version = lines[0].Split(Separator)[1].Replace("_", ":"),
                HwVersion = lines[1].Split(Separator)[1].Replace("_", ":"),
                Title = lines[2].Split(Separator)[1].Replace("_", ":"),
                MinConfiguratorVersion = lines[3].Split(Separator)[1].Replace("_", ":"),
                FmType = lines[4].Split(Separator)[1].Replace("_", ":")
            };

            int specId;
            // A SpecId that does not parse as an int leaves SpecId at 0 instead of failing.
            if (lines[5].StartsWith("specid", StringComparison.OrdinalIgnoreCase) && int.TryParse(lines[5].Split(Separator)[1].Replace("_", ":"), out specId))
            {
                result.SpecId = specId;
            }

            // The loop stops before the last token, the empty string after the final ';'. The
            // record 12:a:b splits once, giving Id 12 and Value a:b, while a bare 12 gives a null
            // Value.
            for (int i = lines[5].StartsWith("specid", StringComparison.OrdinalIgnoreCase) ? 6 : 5; i < lines.Length - 1; i++)
            {
                var line = lines[i];                
                var keyValue = line.Split(Separator, 2);
                string value = null;

                int key;
                if (int.TryParse(keyValue[0], out key))
                {
                    if (keyValue.Length > 1)
                    {
                        value = keyValue[1];
                    }
                }
                else
                {
                    // A single non-numeric id rejects the whole file instead of skipping that
                    // record.
                    return Result.Fail<ConfigurationPortation>("Failed to deserialize");
                }

                var pair = new ConfigurationPortationItem()
                {
                    Id = key,
                    Value = value
                };

                result.ConfigurationPortationItems.Add(pair);
            }
            return Result.Ok(result);
        }
    }
}
