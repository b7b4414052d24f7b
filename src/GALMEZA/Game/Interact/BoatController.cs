using System;
using GALMEZA.Reusable;
using UnityEngine;
using UnityEngine.AI;

namespace GALMEZA.Game.Interact
{
    /// <summary>
    /// The boat: boarding makes it the boat in use and leaving frees it. Its navigation agent plans
    /// the route and the boat moves along it by NavMeshMove; the hull wears by its durability.
    /// </summary>
    public class BoatController : MonoBehaviour
    {
        private const string BOARDED_KEY = "BOAT_BOARDED";

        public static event Action<BoatController, bool> OnSetActive;

        public NavMeshAgent _agent;
        public RangedFloatValue _durability = new RangedFloatValue(0, 1000, 1000);

        /// <summary>
        /// How far from a point the nearest navmesh point is looked for.
        /// </summary>
        [SerializeField]
        private float _sampleDistance = 100f;

        void Awake()
        {
            // The route is planned by the agent, the boat is moved by NavMeshMove.
            _agent.updatePosition = false;
        }

        /// <summary>
        /// A boat left boarded stays the boat in use after a restart.
        /// </summary>
        void Start()
        {
            if (PlayerPrefs.HasKey(BOARDED_KEY + name))
            {
                Board();
            }
        }

        public void Board()
        {
            PlayerPrefs.SetString(BOARDED_KEY + name, string.Empty);
            Debug.Log("[BoatController] -> Board " + name);
            OnSetActive?.Invoke(this, true);
        }

        public void Leave()
        {
            PlayerPrefs.DeleteKey(BOARDED_KEY + name);
            Debug.Log("[BoatController] -> Leave " + name);
            OnSetActive?.Invoke(this, false);
        }

        /// <summary>
        /// The nearest point of the navmesh to the position, false when none is near.
        /// </summary>
        public bool SamplePosition(Vector3 position, out Vector3 result)
        {
            bool found = NavMesh.SamplePosition(position, out NavMeshHit hit, _sampleDistance, -1); // -1: all areas
            result = hit.position;
            return found;
        }

        /// <summary>
        /// Moves the boat by the velocity for this frame.
        /// </summary>
        public void NavMeshMove(Vector3 velocity)
        {
            _agent.Move(velocity * Time.deltaTime);
        }
    }
}
