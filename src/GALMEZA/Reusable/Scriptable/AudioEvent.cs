using UnityEngine;

namespace GALMEZA.Reusable.Scriptable
{
    /// <summary>
    /// A sound kept as an asset: it knows how to play itself on a given source.
    /// </summary>
    public abstract class AudioEvent : ScriptableObject
    {
        public abstract void Play(AudioSource source);
    }
}
