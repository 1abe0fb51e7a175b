using System;
using System.Globalization;
using System.Windows.Media;
using Newtonsoft.Json;

namespace SyncScreenV3.Entity
{
    /// <summary>
    /// Writes a Color as a string such as "#FFFF0000" and reads it back.
    /// </summary>
    public class JsonColorConverter : JsonConverter<Color>
    {
        public override void WriteJson(JsonWriter writer, Color value, JsonSerializer serializer)
        {
            writer.WriteValue(value.ToString(CultureInfo.InvariantCulture));
        }

        public override Color ReadJson(JsonReader reader, Type objectType, Color existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            return (Color)ColorConverter.ConvertFromString((string)reader.Value);
        }
    }
}
