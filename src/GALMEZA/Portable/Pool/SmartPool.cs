using System.Collections;
using System.Collections.Generic;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Portable.Pool
{
    /// <summary>
    /// Keeps copies of prefabs for reuse: Spawn gives an active copy, a despawned copy is hidden
    /// under the pool until it is spawned again.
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
            copy.SetActive(true);
            return copy;
        }

        public GameObject Spawn(GameObject prefab, Transform parent, Vector3 localScale)
        {
            GameObject copy = Spawn(prefab);
            copy.transform.SetParent(parent);
            copy.transform.localScale = localScale;
            return copy;
        }

        /// <summary>
        /// Hides a spawned copy under the pool; an object the pool did not spawn is destroyed.
        /// </summary>
        public void Despawn(GameObject go)
        {
            if (!_prefabOf.TryGetValue(go, out var prefab))
            {
                Destroy(go);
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
    }
}
