/*
 * Draws the current route as a line and moves the boat along it. While an agent is set, each frame
 * copies the path corners to the LineRenderer, scales the texture by the remaining distance and
 * passes the agent's desired velocity to the boat's NavMeshMove.
 */
using UnityEngine;
using UnityEngine.AI;

namespace GALMEZA.Game.Boating.GlobalMap
{
    public class PathVisualController : MonoBehaviour
    {
        [SerializeField]
        LineRenderer _renderer;
        [SerializeField]
        Material _material;
        [SerializeField]
        private NavMeshAgent _agent;

        public void SetActive(NavMeshAgent agent)
        {
            _agent = agent;
            bool state = agent != null;
            _renderer.enabled = state;
        }

        public void UpdateController()
        {
            if (_agent)
            {
                _renderer.positionCount = _agent.path.corners.Length;
                _renderer.SetPositions(_agent.path.corners);
                // The tiling grows with the distance left; for example, 250 units give a scale of
                // 2.5 along the line.
                _material.mainTextureScale = new Vector2(_agent.remainingDistance / 100,1);
                BoatManager.Instance.boatController.NavMeshMove(_agent.desiredVelocity);
            }
        }
    }
}
