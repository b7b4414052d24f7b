using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GALMEZA.Reusable.Scriptable
{
    /// <summary>
    /// Plays one of its clips, picked at random, at a random volume of its range, and fades a
    /// source's volume to a level over its fade time; a source faded out stops.
    /// </summary>
    public class FadingAudioEvent : AudioEvent
    {
        public RangedFloat Volume = new RangedFloat(1f, 1f);
        public float FadeTime = 1f;

        /// <summary>The fade running on each source; a new fade of a source stops the one before.</summary>
        private static readonly Dictionary<AudioSource, Coroutine> _fades = new Dictionary<AudioSource, Coroutine>();

        public override void Play(AudioSource source)
        {
            Play(source, Volume.RandomValue);
        }

        /// <summary>
        /// Fades the source to the volume in a coroutine of the runner.
        /// </summary>
        public void Fade(float volume, AudioSource source, MonoBehaviour runner)
        {
            if (_fades.TryGetValue(source, out Coroutine fade) && fade != null)
            {
                runner.StopCoroutine(fade);
            }
            _fades[source] = runner.StartCoroutine(FadeCoroutine(volume, source));
        }

        private IEnumerator FadeCoroutine(float volume, AudioSource source)
        {
            float start = source.volume;
            for (float time = 0; time < FadeTime; time += Time.deltaTime)
            {
                source.volume = Mathf.Lerp(start, volume, time / FadeTime);
                yield return null;
            }

            source.volume = volume;
            if (volume <= 0)
            {
                source.Stop();
            }
            Debug.Log("[FadingAudioEvent] -> Fade " + (source.clip != null ? source.clip.name : "none") + " on " + source.name + " to " + volume);
        }
    }
}
