/*
 * Makes Json.NET write a KeyValuePair<string, object> as a one-property object, so the pair
 * ("Speed", 5) becomes {"Speed": 5} instead of the Key/Value form; reading such pairs is not
 * supported and throws.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace FMB.Portation.Serialization
{
    public class KeyValueStringPairConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var keyValuePair = (KeyValuePair<string, object>)value;
            writer.WriteStartObject();
            writer.WritePropertyName(keyValuePair.Key);
            // The value is written straight through the writer, without the serializer's settings
            // or converters.
            writer.WriteValue(keyValuePair.Value);
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(KeyValuePair<string, object>);
        }
    }
}
