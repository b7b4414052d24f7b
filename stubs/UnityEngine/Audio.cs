// Stand-in for the Unity engine (UnityEngine): audio. A source keeps what it plays; nothing sounds.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public float volume { get; set; } = 1f;
        /// <summary>The last clip played as a one-shot.</summary>
        public AudioClip lastOneShot { get; private set; }
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }
}
