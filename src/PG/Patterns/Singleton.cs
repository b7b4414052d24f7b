using UnityEngine;

namespace PG.Patterns
{
    /// <summary>
    /// The PG name of <see cref="GALMEZA.Patterns.Singleton{T}"/>; both reach one instance.
    /// </summary>
    public abstract class Singleton<T> : GALMEZA.Patterns.Singleton<T> where T : MonoBehaviour
    {
    }
}
