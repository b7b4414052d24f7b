// Stand-in for the Unity engine (UnityEngine): assets loaded by path. Prefabs that the game loads by
// path are registered by the start program; other art that is missing is a blank placeholder of the
// asked type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Resources
    {
        static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: the asset that loads under that path.</summary>
        public static void Register(string path, Object asset) => _assets[path] = asset;

        /// <summary>The registered asset, or null when there is none, as the engine gives for a missing path.</summary>
        public static Object Load(string path) => _assets.TryGetValue(path, out var asset) ? asset : null;

        /// <summary>The registered asset of that type; a missing prefab is null, missing art a blank placeholder.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (_assets.TryGetValue(path, out var asset)) return asset as T;
            if (typeof(GameObject).IsAssignableFrom(typeof(T)) || typeof(Component).IsAssignableFrom(typeof(T))) return null;
            var blank = (T)Activator.CreateInstance(typeof(T), true);
            blank.name = path;
            _assets[path] = blank;
            return blank;
        }
    }
}
