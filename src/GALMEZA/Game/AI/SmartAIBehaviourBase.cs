namespace GALMEZA.Game.AI
{
    using System;
    using GALMEZA.Game.Environment;
    using GALMEZA.Game.Player;

    using UnityEngine;

    /// <summary>
    /// The animal's decisions. Each frame the first state whose condition holds is taken, in this
    /// order: attack a target in reach, chase a target it should attack, flee from a stronger one,
    /// follow its leader (for a tamed animal, the player) when too far from it, wander within the
    /// patrol radius, idle. Stay is entered only on order and held until the next order.
    /// </summary>
    public class SmartAIBehaviourBase : MonoBehaviour
    {
        /// <summary>
        /// Seconds the animal stands before it wanders to a new point.
        /// </summary>
        [SerializeField] private float _idleTime = 3f;

        private SmartAI _entity;
        private AudioSource _audioSource;
        private Vector3 _home;
        private float _nextPatrol;
        private float _nextAttack;

        public FiniteStateMachine<SmartAIBehaviourBase, States> StateMachine { get; private set; }

        /// <summary>
        /// Called on every activation: the animal starts idle where it stands, which becomes its home
        /// when it has no group.
        /// </summary>
        public void Initialize(SmartAI entity)
        {
            _entity = entity;
            _home = entity.transform.position;
            _audioSource = GetComponent<AudioSource>();
            if (StateMachine == null)
            {
                StateMachine = new FiniteStateMachine<SmartAIBehaviourBase, States>(this);
                Register(States.Attack, CanAttack, Stop, Attack);
                Register(States.Chase, () => _entity.ShouldAttack(), null, () => _entity.Move.MoveTo(Target.transform.position, true));
                Register(States.Flee, () => Target && !_entity.IsPowerGreater(Target), null, Flee);
                Register(States.Follow, ShouldFollow, null, () => _entity.Move.MoveTo(_entity.Group.Leader.position, true));
                Register(States.Patrol, ShouldPatrol, StartPatrol, null);
                Register(States.Idle, () => true, Rest, null);
                Register(States.Stay, () => false, Stop, null);
            }

            StateMachine.ChangeState(States.Idle);
        }

        public bool CheckState(States state)
        {
            return StateMachine != null && StateMachine.CurrentState != null && StateMachine.CurrentState.StateID == state;
        }

        public void UpdateStateMachine()
        {
            if (StateMachine == null || CheckState(States.Stay))
            {
                return;
            }

            // A dead animal stands where it fell.
            if (!_entity.IsHitable)
            {
                if (!CheckState(States.Idle))
                {
                    StateMachine.ChangeState(States.Idle);
                }

                return;
            }

            foreach (var state in StateMachine.StatesList)
            {
                if (state.IsActive())
                {
                    if (StateMachine.CurrentState != state)
                    {
                        StateMachine.ChangeState(state);
                    }

                    break;
                }
            }

            ((State)StateMachine.CurrentState).Update();
        }

        private EnvironmentObject Target => _entity.TargetObject;

        private float DistanceTo(Vector3 point)
        {
            return Vector3.Distance(transform.position, point);
        }

        private bool CanAttack()
        {
            return _entity.ShouldAttack() && DistanceTo(Target.transform.position) <= _entity.Data.AttackDistance + _entity.AttackDistanceBonus;
        }

        /// <summary>
        /// One hit each AttackRate seconds.
        /// </summary>
        private void Attack()
        {
            if (Time.time < _nextAttack)
            {
                return;
            }

            _nextAttack = Time.time + _entity.Data.AttackRate;
            Debug.Log("[SmartAIBehaviourBase] -> " + name + " attacks " + Target.name);
            if (_entity.AttackSounds && _audioSource)
            {
                _entity.AttackSounds.Play(_audioSource);
            }

            Target.GetDamage(_entity.Data.DamageScores, _entity.Data.DefensePenetration, transform);
        }

        /// <summary>
        /// Runs straight away from the target along the ground, out of its reaction radius.
        /// </summary>
        private void Flee()
        {
            Vector3 away = transform.position - Target.transform.position;
            away.y = 0f;
            _entity.Move.MoveTo(transform.position + away.normalized * _entity.Data.ReactionRadius, true);
        }

        /// <summary>
        /// Beyond the group's patrol radius the member goes back to its leader, until it is within
        /// half of it.
        /// </summary>
        private bool ShouldFollow()
        {
            float radius = CheckState(States.Follow) ? _entity.Data.GroupPatrolRadius / 2 : _entity.Data.GroupPatrolRadius;
            return _entity.IsGroupPart() && _entity.Group.Leader && DistanceTo(_entity.Group.Leader.position) > radius;
        }

        /// <summary>
        /// While wandering the state holds until the point is reached; then it comes again after the
        /// idle time.
        /// </summary>
        private bool ShouldPatrol()
        {
            return CheckState(States.Patrol) ? !_entity.Move.IsArrived : Time.time >= _nextPatrol;
        }

        /// <summary>
        /// A point within the patrol radius around home: the leader for a group member, the group's
        /// place for its leader, else where the animal was activated.
        /// </summary>
        private void StartPatrol()
        {
            Vector3 center = _home;
            float radius = _entity.Data.PatrolRadius;
            if (_entity.IsGroupPart() && _entity.Group.Leader)
            {
                center = _entity.Group.Leader.position;
                radius = _entity.Data.GroupPatrolRadius;
            }
            else if (_entity.Group)
            {
                center = _entity.Group.transform.position;
            }

            Vector2 offset = UnityEngine.Random.insideUnitCircle * radius;
            _entity.Move.MoveTo(center + new Vector3(offset.x, 0f, offset.y), false);
        }

        private void Rest()
        {
            Stop();
            _nextPatrol = Time.time + _idleTime;
        }

        private void Stop()
        {
            _entity.Move.Stop();
        }

        private void Register(States id, Func<bool> isActive, Action enter, Action update)
        {
            StateMachine.RegisterState(new State(this, id, isActive, enter, update));
        }

        /// <summary>
        /// One state: when it may be taken, what taking it does, and what it does each frame.
        /// </summary>
        private class State : FSMState<SmartAIBehaviourBase, States>
        {
            private readonly SmartAIBehaviourBase _owner;
            private readonly States _id;
            private readonly Func<bool> _isActive;
            private readonly Action _enter;
            private readonly Action _update;

            public State(SmartAIBehaviourBase owner, States id, Func<bool> isActive, Action enter, Action update)
            {
                _owner = owner;
                _id = id;
                _isActive = isActive;
                _enter = enter;
                _update = update;
            }

            public override States StateID => _id;

            public override bool IsActive() => _isActive();

            public override void Enter()
            {
                Debug.Log("[SmartAIBehaviourBase] -> " + _owner.name + " " + _id);
                _enter?.Invoke();
            }

            public void Update() => _update?.Invoke();
        }
    }
}
