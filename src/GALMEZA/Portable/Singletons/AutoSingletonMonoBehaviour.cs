using UnityEngine;

namespace GALMEZA.Portable.Singletons
{
    /// <summary>
    /// A singleton that makes its own object when the scene holds none.
    /// </summary>
    public abstract class AutoSingletonMonoBehaviour<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
    {
        public new static T Instance
        {
            get
            {
                T instance = SingletonMonoBehaviour<T>.Instance;
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
