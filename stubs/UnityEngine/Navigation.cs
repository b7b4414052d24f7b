// Stand-in for the Unity engine (UnityEngine.AI): navigation. The whole world counts as navmesh, and
// an agent moves its object in a straight line toward its destination at its speed, each frame;
// nothing else is simulated.
namespace UnityEngine.AI
{
    /// <summary>
    /// Walks toward the destination by speed × deltaTime each frame and turns to face where it goes.
    /// The stand-in's player loop drives it like a script, which is why it is a MonoBehaviour here.
    /// </summary>
    public partial class NavMeshAgent : MonoBehaviour
    {
        public float speed { get; set; } = 3.5f;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float stoppingDistance { get; set; }
        public bool hasPath { get; private set; }
        public Vector3 destination { get; private set; }

        /// <summary>The straight-line distance left to the destination; 0 without a path.</summary>
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() => hasPath = false;

        void Update()
        {
            if (!hasPath || !updatePosition || remainingDistance <= stoppingDistance) return;
            Vector3 way = destination - transform.position;
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            if (new Vector3(way.x, 0f, way.z).sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(new Vector3(way.x, 0f, way.z));
        }

        void OnDisable() => ResetPath();
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static class NavMesh
    {
        /// <summary>Every point lies on the stand-in's navmesh, so the nearest one is the point itself.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }
}
