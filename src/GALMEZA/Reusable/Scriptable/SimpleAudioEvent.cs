using UnityEngine;

namespace GALMEZA.Reusable.Scriptable
{
    /// <summary>
    /// Plays one of its clips, picked at random, at its volume.
    /// </summary>
    public class SimpleAudioEvent : AudioEvent
    {
        public float volume = 1f;

        public override void Play(AudioSource source)
        {
            Play(source, volume);
        }
    }
}
