// Stand-in for the Unity engine (UnityEngine): members that the game-over, bed, Christmas tree and
// admin panels call: RenderSettings.fog, AudioSource.Stop and a material's vector properties. They
// keep their state and draw or sound nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    public partial class AudioSource
    {
        public void Stop() => isPlaying = false;
    }

    public partial class Material
    {
        readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
        public Vector4 GetVector(string name) => _vectors.TryGetValue(name, out var v) ? v : default;
        public void SetVector(string name, Vector4 value) => _vectors[name] = value;
    }
}
