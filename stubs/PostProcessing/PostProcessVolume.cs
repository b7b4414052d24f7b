// Stand-in for the Post Processing Stack v2 (UnityEngine.Rendering.PostProcessing): a volume is a
// component that is enabled or not and draws nothing.
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : Behaviour
    {
    }
}
