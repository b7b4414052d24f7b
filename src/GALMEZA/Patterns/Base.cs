using System.Collections.Generic;
using UnityEngine;

namespace GALMEZA.Patterns
{
    /// <summary>
    /// Helpers for objects, layers and positions.
    /// </summary>
    public static class Base
    {
        public static void SetLayerRecursive(GameObject gameObject, int layer)
        {
            gameObject.layer = layer;
            foreach (Transform child in gameObject.transform)
            {
                SetLayerRecursive(child.gameObject, layer);
            }
        }

        /// <summary>
        /// A random point of the box between min and max.
        /// </summary>
        public static Vector3 Random(Vector3 min, Vector3 max)
        {
            return new Vector3(UnityEngine.Random.Range(min.x, max.x), UnityEngine.Random.Range(min.y, max.y), UnityEngine.Random.Range(min.z, max.z));
        }

        /// <summary>
        /// The item nearest to the point, or null when there is none.
        /// </summary>
        public static T Closest<T>(this Vector3 point, IEnumerable<T> items) where T : Component
        {
            T closest = null;
            foreach (var item in items)
            {
                if (closest == null || Vector3.Distance(point, item.transform.position) < Vector3.Distance(point, closest.transform.position))
                {
                    closest = item;
                }
            }
            return closest;
        }
    }
}
