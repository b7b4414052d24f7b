// Stand-in for the Unity engine (UnityEngine): stopping an audio source, and a canvas's sorting
// order, which it keeps.
namespace UnityEngine
{
    public partial class AudioSource
    {
        public void Stop() => isPlaying = false;
    }

    public partial class Canvas
    {
        public int sortingOrder { get; set; }
    }
}
