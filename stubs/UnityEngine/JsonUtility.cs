// Stand-in for the Unity engine (UnityEngine.JsonUtility): JSON to and from an object's public
// fields, as the engine's serializer reads them; fields missing from the text keep their values.
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, _options);
    }
}
