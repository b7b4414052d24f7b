using System.Collections;
using System.Collections.Generic;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Portable.Pool
{
    /// <summary>
    /// Keeps copies of prefabs for reuse: Spawn gives an active copy at the top of the hierarchy, as
    /// Instantiate does; a despawned copy is hidden under the pool until it is spawned again.
    /// </summary>
    public class SmartPool : AutoSingletonMonoBehaviour<SmartPool>
    {
        private readonly Dictionary<GameObject, Stack<GameObject>> _free = new Dictionary<GameObject, Stack<GameObject>>();
        private readonly Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();

        public T Spawn<T>(T prefab) where T : Component
        {
            return Spawn(prefab.gameObject).GetComponent<T>();
        }

        public GameObject Spawn(GameObject prefab)
        {
            GameObject copy = null;
            if (_free.TryGetValue(prefab, out var free))
            {
                while (copy == null && free.Count > 0)
                {
                    copy = free.Pop();
                }
            }
            if (copy == null)
            {
                copy = Instantiate(prefab, transform);
                _prefabOf[copy] = prefab;
            }
            copy.transform.SetParent(null);
            copy.SetActive(true);
            return copy;
        }

        public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Spawn(prefab);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// A copy of the prefab that Resources loads under that name; null, with an error, when
        /// there is none.
        /// </summary>
        public GameObject Spawn(string prefabName)
        {
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                Debug.LogError("[SmartPool] -> No prefab " + prefabName);
                return null;
            }
            return Spawn(prefab);
        }

        public GameObject Spawn(GameObject prefab, Transform parent, Vector3 localScale)
        {
            GameObject copy = Spawn(prefab);
            copy.transform.SetParent(parent);
            copy.transform.localScale = localScale;
            return copy;
        }

        public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent, Vector3 localScale)
        {
            GameObject copy = Spawn(prefab, position, rotation);
            copy.transform.SetParent(parent);
            copy.transform.localScale = localScale;
            return copy;
        }

        /// <summary>
        /// Hides a spawned copy under the pool; an object the pool did not spawn, such as a drop
        /// placed in the scene, is hidden where it is, so that it can come back.
        /// </summary>
        public void Despawn(GameObject go)
        {
            if (!_prefabOf.TryGetValue(go, out var prefab))
            {
                go.SetActive(false);
                return;
            }
            go.SetActive(false);
            go.transform.SetParent(transform);
            if (!_free.TryGetValue(prefab, out var free))
            {
                _free[prefab] = free = new Stack<GameObject>();
            }
            if (!free.Contains(go))
            {
                free.Push(go);
            }
        }

        public void Despawn(GameObject go, float delay)
        {
            StartCoroutine(DespawnLater(go, delay));
        }

        private IEnumerator DespawnLater(GameObject go, float delay)
        {
            yield return new WaitForSeconds(delay);
            Despawn(go);
        }

        /// <summary>
        /// Despawns every spawned copy directly under the root.
        /// </summary>
        public void DespawnAll(Transform root)
        {
            foreach (Transform child in root)
            {
                if (_prefabOf.ContainsKey(child.gameObject))
                {
                    Despawn(child.gameObject);
                }
            }
        }

        public void DespawnAll(List<GameObject> spawned)
        {
            foreach (GameObject go in spawned)
            {
                Despawn(go);
            }
        }
    }
}
