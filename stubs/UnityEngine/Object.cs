// Stand-in for the Unity engine (UnityEngine): the object model. A destroyed object compares equal
// to null and is false in a condition; components live on GameObjects; Instantiate copies an
// object with its children and its components' serialized fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        internal bool _destroyed;
        string _name;
        static int _nextId;
        /// <summary>
        /// Ids count up from 1 here, while Unity gives objects made at run time negative instance
        /// IDs.
        /// </summary>
        readonly int _id = ++_nextId;

        public virtual string name { get => _name; set => _name = value; }
        public int GetInstanceID() => _id;
        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => _id;
        /// <summary>
        /// The type name is written without its namespace here, so a GameObject shows as "Cube
        /// (GameObject)", while Unity writes the full name, "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => $"{name} ({GetType().Name})";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go) go.transform.root.gameObject._scene = SceneManagement.Scene.DontDestroy;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            // worldPositionStays is not passed to Engine.Clone, so true and false act the same
            // here, while in Unity true keeps the object's world position, rotation and scale
            // under the new parent.
            var clone = (T)Engine.Clone(original, parent);
            return clone;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = (T)Engine.Clone(original, null, position, rotation);
            return clone;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Engine.Clone(original, parent, position, rotation);
        public static Object Instantiate(Object original) => Engine.Clone(original, null);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Engine.Live)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go._components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
            }
            return found.ToArray();
        }
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here, while Unity's CreateInstance also calls the new object's
        /// Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public partial class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }
        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
        public bool CompareTag(string t) => _gameObject.CompareTag(t);
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type t) => _gameObject.GetComponent(t);
        public bool TryGetComponent<T>(out T c) => _gameObject.TryGetComponent(out c);
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => _gameObject.GetComponentsInParent<T>();
        public void SendMessage(string method) => _gameObject.SendMessage(method);
    }

    public partial class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (_gameObject != null && _gameObject.activeInHierarchy && this is MonoBehaviour mb && mb._awoken)
                    Engine.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => _enabled && _gameObject != null && _gameObject.activeInHierarchy;
    }

    public partial class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal SceneManagement.Scene _scene;
        bool _active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // An object made while a scene loads belongs to it; one made at run time to the active scene.
            _scene = SceneManagement.SceneManager.Loading.IsValid() ? SceneManagement.SceneManager.Loading : SceneManagement.SceneManager.GetActiveScene();
            Engine.Register(this);
            var t = new Transform { _gameObject = this };
            _components.Add(t);
            foreach (var c in components) AddComponent(c);
        }

        public Transform transform => (Transform)_components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
        /// in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer { get; set; }
        public SceneManagement.Scene scene => transform.root.gameObject._scene;
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;
        internal void SetActiveSilently(bool value) => _active = value;

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy;
            _active = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var needed in new[] { req.m_Type0, req.m_Type1 })
                    if (needed != null && GetComponent(needed) == null && !needed.IsAbstract) AddComponent(needed);
            if (type == typeof(RectTransform) && transform.GetType() == typeof(Transform)) return _components[0] = transform.ToRect();
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t) => _components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c._destroyed);
        public Component GetComponent(string type) => _components.FirstOrDefault(c => c.GetType().Name == type && !c._destroyed);
        public bool TryGetComponent<T>(out T c) { c = GetComponent<T>(); return c != null && !c.Equals(null); }
        public T[] GetComponents<T>() => _components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray();
        public Component[] GetComponents(Type t) => _components.Where(c => t.IsInstanceOfType(c) && !c._destroyed).ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform) Collect(child.gameObject, list, includeInactive);
        }
        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();
        public T[] GetComponentsInParent<T>()
        {
            var list = new List<T>();
            // Inactive parents are searched too, while Unity's GetComponentsInParent without
            // includeInactive skips components on inactive objects.
            for (Transform t = transform; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string method)
        {
            foreach (var c in _components.OfType<MonoBehaviour>().ToArray()) Engine.Send(c, method);
        }

        /// <summary>Finds an active object by name, or by a path of names from a root; of several, the first in the hierarchy's order.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            GameObject found = null;
            foreach (var go in Engine.Live)
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!path.StartsWith("/") || t.parent == null) && (found == null || Before(go.transform, found.transform))) found = go;
            }
            return found;
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started;

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
            => StartCoroutine((System.Collections.IEnumerator)Engine.FindMessage(GetType(), methodName).Invoke(this, null));
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(this, routine);
        public void StopCoroutine(System.Collections.IEnumerator routine) => Engine.StopCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invoke(this, methodName, time, repeatRate);
    }
}
