// Stand-in for the JsonFx library (JsonFx.Json): reading and writing JSON, handed on to
// System.Text.Json.
using System.Text.Json;

namespace JsonFx.Json
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return JsonSerializer.Deserialize<T>(value, JsonWriter.Options);
        }
    }

    public static class JsonWriter
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static string Serialize(object value)
        {
            return JsonSerializer.Serialize(value, Options);
        }
    }
}
