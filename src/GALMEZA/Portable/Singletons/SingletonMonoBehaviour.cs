using UnityEngine;

namespace GALMEZA.Portable.Singletons
{
    /// <summary>
    /// The one scene instance of T. It is found lazily, because several subclasses declare their
    /// own Awake; null when the scene holds none.
    /// </summary>
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                return _instance;
            }
        }

        public static bool HasInstance => Instance != null;

        /// <summary>
        /// Whether an instance exists, for the subclasses' checks.
        /// </summary>
        protected static bool Singleton => HasInstance;

        /// <summary>
        /// Subclasses that have their own Awake call this one first.
        /// </summary>
        public virtual void Awake()
        {
            OnAwake();
        }

        /// <summary>
        /// The subclass's part of Awake.
        /// </summary>
        protected virtual void OnAwake()
        {
        }
    }
}
