// Stand-in for the Unity engine (UnityEngine.SceneManagement): a scene is loaded by calling what
// the start program registered under its name; unloading destroys the objects it made.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal static readonly Scene DontDestroy = new Scene("DontDestroyOnLoad");
        readonly string _name;
        internal Scene(string name) { _name = name; }
        public string name => _name;
        public bool isLoaded => _name != null && SceneManager.Loaded.Contains(_name);
        public bool IsValid() => _name != null;
        public GameObject[] GetRootGameObjects() { var self = this; return Engine.Objects.Where(g => g.transform.parent == null && g._scene == self).ToArray(); }
        public bool Equals(Scene o) => _name == o._name;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
        public static bool operator ==(Scene a, Scene b) => a.Equals(b);
        public static bool operator !=(Scene a, Scene b) => !a.Equals(b);
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        static readonly List<Action> _pending = new List<Action>();
        internal static readonly List<string> Loaded = new List<string>();
        static Scene _active;
        /// <summary>The scene whose objects are being made; new objects belong to it.</summary>
        internal static Scene Loading { get; private set; }

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Stand-in only: what the start program builds when a scene of that name loads.</summary>
        public static void Register(string name, Action build) => _builders[name] = build;

        public static Scene GetActiveScene() => _active;
        public static Scene GetSceneByName(string name) => Loaded.Contains(name) ? new Scene(name) : default;

        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        public static void LoadScene(string name, LoadSceneMode mode)
        {
            if (!_builders.TryGetValue(name, out var build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Engine.Objects.Where(g => g.transform.parent == null && g._scene != Scene.DontDestroy)) Object.DestroyImmediate(go);
                Loaded.Clear();
            }
            var scene = new Scene(name);
            Loaded.Add(name);
            if (mode == LoadSceneMode.Single || !_active.IsValid()) _active = scene;
            Scene previous = Loading;
            Loading = scene;
            try { build(); } finally { Loading = previous; }
            // A listener's exception is logged and the frame goes on, as in the engine.
            try { sceneLoaded?.Invoke(scene, mode); } catch (Exception ex) { Debug.LogException(ex); }
        }

        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        /// <summary>The scene loads in the next frame, as the engine's loading takes at least one.</summary>
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            _pending.Add(() => { LoadScene(name, mode); op.Complete(); });
            return op;
        }

        /// <summary>The engine's step at the start of a frame: the scenes asked for load.</summary>
        internal static void LoadPending()
        {
            var loads = _pending.ToArray();
            _pending.Clear();
            foreach (var load in loads) load();
        }

        public static AsyncOperation UnloadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            var scene = new Scene(name);
            foreach (var go in scene.GetRootGameObjects()) Object.DestroyImmediate(go);
            Loaded.Remove(name);
            op.Complete();
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.name);

        /// <summary>Moves a root object, and so its children, into the scene, as the engine does.</summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (!scene.IsValid()) throw new ArgumentException("Scene to move to is invalid.");
            if (go.transform.parent != null) throw new ArgumentException("Gameobject is not a root in a scene");
            go._scene = scene;
        }

        internal static void Reset() { _builders.Clear(); _pending.Clear(); Loaded.Clear(); _active = default; Loading = default; }
    }
}
