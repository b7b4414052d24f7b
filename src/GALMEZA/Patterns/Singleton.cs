using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Patterns
{
    /// <summary>
    /// The scene singleton under the name its callers in GALMEZA.Patterns use.
    /// </summary>
    public abstract class Singleton<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
    {
    }
}
