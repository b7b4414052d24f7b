// Stand-in for the Unity engine (UnityEngine, UnityEngine.AI): what a route on the map uses. The
// agent's path is the straight line to its destination, planned at once; the nearest raycast hit;
// the line renderer and the material's texture scale, which keep their state and draw nothing.
using System.Linq;

namespace UnityEngine.AI
{
    public partial class NavMeshAgent
    {
        /// <summary>False: the agent plans and measures but leaves moving its object to Move.</summary>
        public bool updatePosition { get; set; } = true;

        /// <summary>The path is planned at once, so it is never pending.</summary>
        public bool pathPending => false;

        /// <summary>From the object to the destination; no corners without a path.</summary>
        public NavMeshPath path => new NavMeshPath { corners = hasPath ? new[] { transform.position, destination } : new Vector3[0] };

        /// <summary>Toward the destination at the agent's speed; zero once within the stopping distance.</summary>
        public Vector3 desiredVelocity => hasPath && remainingDistance > stoppingDistance ? (destination - transform.position).normalized * speed : Vector3.zero;

        /// <summary>Moves the object by the offset.</summary>
        public void Move(Vector3 offset) => transform.position += offset;
    }

    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }
}

namespace UnityEngine
{
    public static partial class Physics
    {
        /// <summary>The nearest hit of RaycastAll.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = RaycastAll(ray, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }
    }

    public partial class Material
    {
        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
    }
}
