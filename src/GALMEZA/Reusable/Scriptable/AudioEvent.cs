using UnityEngine;

namespace GALMEZA.Reusable.Scriptable
{
    /// <summary>
    /// A sound kept as an asset: it knows how to play itself on a given source.
    /// </summary>
    public abstract class AudioEvent : ScriptableObject
    {
        public AudioClip[] clips = new AudioClip[0];

        public abstract void Play(AudioSource source);

        /// <summary>
        /// Plays one of the clips, picked at random, at the volume; nothing without clips.
        /// </summary>
        protected void Play(AudioSource source, float volume)
        {
            if (clips.Length == 0)
            {
                return;
            }

            source.clip = clips[Random.Range(0, clips.Length)];
            source.volume = volume;
            source.Play();
        }
    }
}
