using UnityEngine;

namespace PG.Portable.Singletons
{
    /// <summary>
    /// The PG name of <see cref="GALMEZA.Portable.Singletons.AutoSingletonMonoBehaviour{T}"/>; both reach one instance.
    /// </summary>
    public abstract class AutoSingletonMonoBehaviour<T> : GALMEZA.Portable.Singletons.AutoSingletonMonoBehaviour<T> where T : MonoBehaviour
    {
    }
}
