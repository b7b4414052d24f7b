// Stand-in for the Unity engine (UnityEngine.Resources): the assets that the start registers under a
// path; where art is missing, a blank placeholder of the asked type named after the path's last
// part. A prefab (a GameObject) that was not registered is missing, as in the engine: null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: what Load gives for that path.</summary>
        public static void Register(string path, Object asset) => _assets[path] = asset;

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (_assets.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = path.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1);
            return blank;
        }
    }
}
