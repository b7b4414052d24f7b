namespace GALMEZA.Game.AI
{
    using UnityEngine;
    using UnityEngine.AI;

    /// <summary>
    /// Moves the animal with its navigation agent at the walking or running speed of its data. A hit
    /// slows it down; the speed comes back at SpeedAcceleration per second.
    /// </summary>
    [RequireComponent(typeof(NavMeshAgent))]
    public class SmartAIMove : MonoBehaviour
    {
        private const float ARRIVE_DISTANCE = 0.1f;

        private SmartAI _entity;
        private NavMeshAgent _navAgent;
        private float _speed;
        private float _slow = 1f;

        public NavMeshAgent NavAgent
        {
            get
            {
                if (_navAgent == null)
                {
                    _navAgent = GetComponent<NavMeshAgent>();
                }

                return _navAgent;
            }
        }

        public SmartAI Entity
        {
            get
            {
                if (_entity == null)
                {
                    _entity = GetComponent<SmartAI>();
                }

                return _entity;
            }
        }

        public bool IsArrived => NavAgent.remainingDistance <= NavAgent.stoppingDistance + ARRIVE_DISTANCE;

        /// <summary>
        /// An inactive animal does not move; a disabled agent forgets its path.
        /// </summary>
        public void SetActive(bool state)
        {
            NavAgent.enabled = state;
            enabled = state;
            _slow = 1f;
        }

        /// <summary>
        /// The share of the speed left, from 0 (standing) to 1 (full speed).
        /// </summary>
        public void Slow(float factor)
        {
            _slow = Mathf.Clamp01(factor);
            NavAgent.speed = _speed * _slow;
        }

        public void MoveTo(Vector3 point, bool run)
        {
            _speed = run ? Entity.Data.RunSpeed : Entity.Data.WalkSpeed;
            NavAgent.speed = _speed * _slow;
            NavAgent.SetDestination(point);
        }

        public void Stop()
        {
            NavAgent.ResetPath();
        }

        private void Update()
        {
            if (Entity.Data == null)
            {
                return;
            }

            _slow = Mathf.MoveTowards(_slow, 1f, Entity.Data.SpeedAcceleration * Time.deltaTime);
            NavAgent.speed = _speed * _slow;
        }
    }
}
