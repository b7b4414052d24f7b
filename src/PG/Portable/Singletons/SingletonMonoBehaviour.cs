using UnityEngine;

namespace PG.Portable.Singletons
{
    /// <summary>
    /// The PG name of <see cref="GALMEZA.Portable.Singletons.SingletonMonoBehaviour{T}"/>; both reach one instance.
    /// </summary>
    public abstract class SingletonMonoBehaviour<T> : GALMEZA.Portable.Singletons.SingletonMonoBehaviour<T> where T : MonoBehaviour
    {
    }
}
