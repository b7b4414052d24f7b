using UnityEngine;

namespace GALMEZA.Reusable.Scriptable
{
    /// <summary>
    /// Plays one of its clips, picked at random, at its volume.
    /// </summary>
    public class SimpleAudioEvent : AudioEvent
    {
        public AudioClip[] clips = new AudioClip[0];
        public float volume = 1f;

        public override void Play(AudioSource source)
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
