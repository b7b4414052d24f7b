// Stand-in for the Unity engine: the player loop that the engine runs and the start program drives.
// It keeps the engine's lifecycle (Awake and OnEnable when a component is added to an active object,
// OnApplicationPause(false) just after Awake, Start before its first Update, Update and LateUpdate
// each frame, OnDisable and OnDestroy),
// coroutines, Invoke and deferred Destroy. Messages are found by name, private ones declared on a
// base class included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<Routine> _routines = new List<Routine>();
        static readonly List<Timer> _timers = new List<Timer>();
        static readonly List<(Object obj, float time)> _pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>True once the game has called Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static IEnumerable<GameObject> Live => _objects.Where(o => !o._destroyed).ToArray();
        internal static void Register(GameObject go) => _objects.Add(go);
        /// <summary>The names from the root down to the object, joined by '/'.</summary>
        public static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        /// <summary>All objects that are not destroyed, roots and children, in creation order.</summary>
        public static GameObject[] Objects => Live.ToArray();

        /// <summary>Runs one frame: Start, Update, coroutines and invokes, the animators, LateUpdate, then destroys.</summary>
        public static void Frame()
        {
            Time.Advance();
            SceneManagement.SceneManager.LoadPending();
            foreach (var mb in Behaviours()) if (!mb._started && Runs(mb)) { mb._started = true; Send(mb, "Start"); }
            foreach (var mb in Behaviours()) if (mb._started && Runs(mb)) Send(mb, "Update");
            RunTimers();
            RunRoutines();
            Animator.UpdateAll();
            foreach (var mb in Behaviours()) if (mb._started && Runs(mb)) Send(mb, "LateUpdate");
            foreach (var p in _pendingDestroy.ToArray())
                if (p.time <= Time.time) { _pendingDestroy.Remove(p); DestroyNow(p.obj); }
        }

        /// <summary>Runs frames until the given game time has passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f && !QuitRequested) Frame();
        }

        /// <summary>Destroys every object, the last made first, as when the process ends, and clears the loop's state.</summary>
        public static void Reset()
        {
            foreach (var go in Live.Where(g => g.transform.parent == null).Reverse()) DestroyNow(go);
            _objects.Clear(); _routines.Clear(); _timers.Clear(); _pendingDestroy.Clear();
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Reset();
            Time.Reset();
            QuitRequested = false;
        }

        static MonoBehaviour[] Behaviours() => Live.SelectMany(g => g._components.OfType<MonoBehaviour>()).ToArray();
        static bool Runs(MonoBehaviour mb) => !mb._destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (_messages.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().All(p => p.IsOptional));
            return _messages[(type, name)] = m;
        }

        /// <summary>Calls a message by name; an exception is logged and the loop goes on, as in the engine.</summary>
        internal static void Send(MonoBehaviour mb, string name)
        {
            var m = FindMessage(mb.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, m.GetParameters().Select(p => p.DefaultValue).ToArray());
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        /// <summary>OnApplicationPause(paused), which the engine sends just after Awake with false.</summary>
        static void SendPause(MonoBehaviour mb, bool paused)
        {
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod("OnApplicationPause", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(bool) }, null);
                if (m == null) continue;
                try { m.Invoke(mb, new object[] { paused }); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
                return;
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb._awoken) { mb._awoken = true; Send(mb, "Awake"); SendPause(mb, false); }
            if (mb.enabled && !mb._destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var c in go._components.OfType<MonoBehaviour>().ToArray())
            {
                if (active) Wake(c);
                else if (c.enabled && c._awoken) { Send(c, "OnDisable"); StopCoroutines(c); }
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
        }

        internal static void ScheduleDestroy(Object obj, float t) => _pendingDestroy.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go._components.ToArray()) DestroyComponent(c, active);
                go._destroyed = true;
                go.transform.Detach();
                _objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject._components.Remove(c);
            }
            else obj._destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb)
            {
                if (active && mb.enabled && mb._awoken) Send(mb, "OnDisable");
                if (mb._awoken) Send(mb, "OnDestroy");
                StopCoroutines(mb);
                CancelInvoke(mb, null);
            }
            c._destroyed = true;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
        {
            if (original is GameObject || original is Component)
            {
                GameObject source = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<object, object>();
                GameObject copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                // After the fields, which give the copy the original's parent and place.
                copy.transform.Detach();
                copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                if (copy.activeInHierarchy) ActivationChanged(copy, true);
                return (Object)map[original];
            }
            var clone = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, clone, new Dictionary<object, object>());
            clone.name = original.name + "(Clone)";
            return clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source._components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc._gameObject = copy;
                copy._components.Add(cc);
                map[c] = cc;
            }
            var t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (Transform child in source.transform) CloneTree(child.gameObject, map).transform.SetParent(t, false);
            return copy;
        }

        static readonly Assembly _engine = typeof(Engine).Assembly;

        /// <summary>Copies what the engine serializes: public and [SerializeField] fields of the game's
        /// types, all state of the engine's own components; references into the copied tree point into the copy.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool own = t.Assembly == _engine;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == nameof(Component._gameObject) || f.IsInitOnly && !own) continue;
                    if (!own && !(f.IsPublic && !f.IsNotSerialized || f.IsDefined(typeof(SerializeField))) ) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, own));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool own)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, own), i);
                return arr;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map, own));
                return copy;
            }
            if (v.GetType().IsValueType || v.GetType().IsSerializable || v.GetType().Assembly == _engine)
            {
                // A struct is copied as a whole value even when it is not marked [Serializable].
                // In Unity a field of such a struct from the game's own code is not serialized, so
                // the copy would keep its default.
                if (v.GetType().IsValueType && !own && !v.GetType().IsSerializable) return v;
                var copy = v.GetType().IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
                if (!v.GetType().IsValueType) map[v] = copy;
                // Every field is copied, including private ones without [SerializeField]. Unity
                // copies only the public and [SerializeField] fields of a [Serializable] class, so
                // in Unity the copy's other fields keep what the type's constructor gives them.
                foreach (var f in AllFields(v.GetType()))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType) || v.GetType().Assembly == _engine)
                        f.SetValue(copy, typeof(Delegate).IsAssignableFrom(f.FieldType) ? f.GetValue(v) : CopyValue(f.GetValue(v), map, own));
                return copy;
            }
            // Any other object, such as an instance of a class without [Serializable], is shared
            // by the original and the copy. Unity does not serialize such a field, so there the
            // copy keeps whatever its own field initializer made.
            return v;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        // ---- Coroutines ----

        class Routine
        {
            public MonoBehaviour Owner;
            public Coroutine Handle;
            public IEnumerator Root;
            public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public Func<bool> Waiting;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { Owner = owner, Handle = new Coroutine(), Root = routine };
            r.Stack.Push(routine);
            _routines.Add(r);
            Step(r);
            return r.Handle;
        }

        static void RunRoutines()
        {
            foreach (var r in _routines.ToArray())
                if (_routines.Contains(r) && (r.Waiting == null || !r.Waiting())) Step(r);
        }

        static void Step(Routine r)
        {
            r.Waiting = null;
            while (r.Stack.Count > 0)
            {
                IEnumerator top = r.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(r); return; }
                if (!_routines.Contains(r)) return;
                if (!more) { r.Stack.Pop(); continue; }
                object y = top.Current;
                switch (y)
                {
                    case WaitForSeconds w: { float end = Time.time + w.Seconds; r.Waiting = () => Time.time < end - 1e-4f; return; }
                    case WaitForSecondsRealtime w: { float end = Time.realtimeSinceStartup + w.Seconds; r.Waiting = () => Time.realtimeSinceStartup < end - 1e-4f; return; }
                    case Coroutine c: r.Waiting = () => !c.IsDone; return;
                    case AsyncOperation op: r.Waiting = () => !op.isDone; return;
                    case IEnumerator nested: r.Stack.Push(nested); continue;
                    default: return;
                }
            }
            Finish(r);
        }

        static void Finish(Routine r) { r.Handle.IsDone = true; _routines.Remove(r); }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine c) { foreach (var r in _routines.Where(r => r.Handle == c).ToArray()) Finish(r); }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator e) { foreach (var r in _routines.Where(r => r.Owner == owner && r.Root == e).ToArray()) Finish(r); }
        internal static void StopCoroutines(MonoBehaviour owner) { foreach (var r in _routines.Where(r => r.Owner == owner).ToArray()) Finish(r); }

        // ---- Invoke ----

        class Timer { public MonoBehaviour Owner; public string Method; public float Time, Rate; }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float rate)
            => _timers.Add(new Timer { Owner = owner, Method = method, Time = UnityEngine.Time.time + time, Rate = rate });
        internal static void CancelInvoke(MonoBehaviour owner, string method) => _timers.RemoveAll(t => t.Owner == owner && (method == null || t.Method == method));

        static void RunTimers()
        {
            foreach (var t in _timers.ToArray())
            {
                if (t.Time > Time.time + 1e-4f || !_timers.Contains(t)) continue;
                if (t.Rate > 0) t.Time += t.Rate; else _timers.Remove(t);
                if (t.Owner) Send(t.Owner, t.Method);
            }
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { internal bool IsDone; }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float Seconds; public WaitForSeconds(float seconds) { Seconds = seconds; } }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal readonly float Seconds;
        readonly float _end;
        public WaitForSecondsRealtime(float seconds) { Seconds = seconds; _end = Time.realtimeSinceStartup + seconds; }
        public override bool keepWaiting => Time.realtimeSinceStartup < _end;
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress here is only 0 or 1. Unity's progress rises through the values in between and
        /// holds at 0.9 while allowSceneActivation is false.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }
}
