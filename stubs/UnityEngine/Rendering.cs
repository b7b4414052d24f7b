// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering): quality settings, shaders,
// materials, renderers, canvases and GL. They keep the state that the game sets and reads and draw
// nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class QualitySettings
    {
        static int _level = 2;
        public static void SetQualityLevel(int index) => _level = index;
    }

    public class Shader : Object
    {
        public static int globalMaximumLOD { get; set; } = int.MaxValue;
        /// <summary>Shaders are not compiled here: a shader of that name with a single pass.</summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public partial class Material : Object
    {
        readonly HashSet<string> _disabledPasses = new HashSet<string>();
        readonly Dictionary<string, float> _values = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
        public Shader shader { get; set; }
        public Vector4 GetVector(string name) => _vectors.TryGetValue(name, out var v) ? v : default;
        public void SetVector(string name, Vector4 value) => _vectors[name] = value;
        public Material(Shader shader) { this.shader = shader; name = shader ? shader.name : ""; }
        public Material(Material source) : this(source.shader) { foreach (var v in source._values) _values[v.Key] = v.Value; }
        public int passCount => 1;
        public string GetPassName(int pass) => pass >= 0 && pass < passCount ? "Pass" + pass : "";
        public void SetShaderPassEnabled(string passName, bool enabled) { if (enabled) _disabledPasses.Remove(passName); else _disabledPasses.Add(passName); }
        public bool GetShaderPassEnabled(string passName) => !_disabledPasses.Contains(passName);
        /// <summary>True when the pass exists and is enabled.</summary>
        public bool SetPass(int pass) => pass >= 0 && pass < passCount && GetShaderPassEnabled(GetPassName(pass));
        public void SetInt(string name, int value) => _values[name] = value;
        public void SetFloat(string name, float value) => _values[name] = value;
    }

    public class Renderer : Component
    {
        Material _material;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        /// <summary>The renderer's own copy of its material, made on first use, as in the engine.</summary>
        public Material material
        {
            get
            {
                if (_material == null && sharedMaterial) _material = new Material(sharedMaterial);
                return _material;
            }
            set { _material = value == null ? null : new Material(value); sharedMaterial = value; }
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    /// <summary>Immediate-mode drawing: nothing is drawn.</summary>
    public static class GL
    {
        public const int QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void End() { }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { Zero = 0, One = 1, OneMinusDstColor = 6 }
    public enum CullMode { Off = 0, Front = 1, Back = 2 }
    public enum CompareFunction { Disabled = 0, Never = 1, Always = 8 }
}
