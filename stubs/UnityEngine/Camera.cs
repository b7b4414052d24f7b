// Stand-in for the Unity engine (UnityEngine): Camera. It keeps the state the game sets and
// reads, and draws nothing.
using System.Linq;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
    }
}
