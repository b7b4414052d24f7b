// Stand-in for the Unity engine (UnityEngine): a material, kept as an asset reference; nothing is
// drawn.
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
