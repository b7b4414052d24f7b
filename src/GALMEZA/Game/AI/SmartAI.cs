/*
 * Drives a NavMesh agent built on EnvironmentObject. Start activates it, and each frame hands
 * control to the attached behaviour's state machine while Data is set. It classifies itself as
 * single, group leader or group member by comparing its SmartAIGroup's Leader with its own
 * transform, and that classification decides how the target module shares enemies. ShouldAttack
 * and IsPowerGreater allow combat only for a hitable target that keeps some damage after
 * ReduceDamage and whose Balance.FoodChain is not lower than this one's. Taking damage registers
 * the sender as an enemy and slows movement in proportion to the hit.
 */
namespace GALMEZA.Game.AI
{
    using GALMEZA.Game.Environment;
    using GALMEZA.Game.SaveLoadModule;
    using GALMEZA.Patterns;
    using GALMEZA.Reusable.Scriptable;
    using GALMEZA.Services.Analytics;

    using UnityEngine;
    using UnityEngine.AI;


    [RequireComponent(typeof(NavMeshAgent))]
    [RequireComponent(typeof(Animator))]
    public class SmartAI : EnvironmentObject
    {
        private Animator _animator;
        private Transform _selfTransform;

        public Animator Animator
        {
            // Searches child objects as well, so an Animator on a child model is found, and caches
            // it in the field after the first lookup.
            get { return _animator ?? (_animator = gameObject.GetComponentInChildren<Animator>()); }
            set { _animator = value; }
        }

        public Transform SelfTransform
        {
            get
            {
                if (_selfTransform == null)
                {
                    _selfTransform = transform;
                }

                return _selfTransform;
            }

            set { _selfTransform = value; }
        }

        [SerializeField]
        public SimpleAudioEvent AttackSounds;

        [Header("Group")]
        public SmartAIGroup Group;

        [SerializeField]
        private SmartAiState _state;

        /// <summary>
        /// Recomputed on every read and written into the serialized _state field, so the inspector
        /// shows the latest value. With no Group the result is Single; otherwise the group's Leader
        /// is compared with this transform to choose GroupLeader or GroupPart, with Undefined as
        /// the fallback.
        /// </summary>
        public SmartAiState State
        {
            get
            {
                if (IsSingleBehavior())
                {
                    return _state = SmartAiState.Single;
                }

                if (IsGroupPart())
                {
                    return _state = SmartAiState.GroupPart;
                }

                if (IsGroupLeader())
                {
                    return _state = SmartAiState.GroupLeader;
                }

                return _state = SmartAiState.Undefined;
            }
        }

        [Header("Data")]
        public SmartAIData Data;

        [Header("Move")]
        public SmartAIMove Move;

        [Header("Tame")]
        public SmartAITame _smartAiTame;

        [Header("Behaviour")]
        public SmartAIBehaviourBase _Behaviour;

        [Header("InstanceSave")]
        [SerializeField]
        private InstanceSave _instanceSave;

        [Header("Target")]
        public SmartAITargetModule Target;

        public bool DebugFoodChain;

        /// <summary>
        /// True when there is no group or when this transform is the group's leader. Reading
        /// Group.Leader may make the group run ChooseLeader.
        /// </summary>
        public bool IsSingleOrLeader()
        {
            if (Group)
            {
                return Group.Leader == transform;
            }

            return true;
        }

        public bool IsSingleBehavior()
        {
            return !Group;
        }

        public bool IsGroupPart()
        {
            return Group && Group.Leader != transform;
        }

        public bool IsGroupLeader()
        {
            return CompareLeader(transform);
        }

        /// <summary>
        /// Takes any transform, so the target module can also ask whether some other object is this
        /// group's leader. Without a group, nothing counts as a leader.
        /// </summary>
        public bool CompareLeader(Transform transform)
        {
            if (Group)
            {
                return Group.Leader == transform;
            }

            return false;
        }

        public SmartAITame SmartAiTame
        {
            get
            {
                if (_smartAiTame == null)
                {
                    _smartAiTame = GetComponent<SmartAITame>();
                }


                return _smartAiTame;
            }

            set { _smartAiTame = value; }
        }


        /// <summary>
        /// Never returns null: it takes an existing InstanceSave component or adds one, so Reset
        /// always has an instance to prepare.
        /// </summary>
        [SerializeField]
        public InstanceSave InstanceSave
        {
            get
            {
                if (_instanceSave == null)
                {
                    _instanceSave = GetComponent<InstanceSave>();
                }

                if (_instanceSave == null)
                {
                	_instanceSave = gameObject.AddComponent<InstanceSave>();
                }
                

                return _instanceSave;
            }
        }

        public EnvironmentObject TargetObject
        {
            get
            {
                if (Target)
                {
                    return Target.TargetObject;
                }

                return null;
            }
        }

        [ContextMenu("Initialize Save")]
        public void Reset()
        {
            InstanceSave.InitializeEditor();
        }


        /// <summary>
        /// SetActive runs before Init so the target module, movement and behaviour start from a
        /// cleared state. Listeners on OnEnvironmentSetActive are told last.
        /// </summary>
        public override void Start()
        {
            SetActive(true);
            Init();
            if (OnEnvironmentSetActive != null)
            {
                OnEnvironmentSetActive(this, true);
            }
        }


        /// <summary>
        /// Clears the target module's enemies, toggles only the first child object, resets
        /// accumulated damage and enables or disables this component, which also stops Update. The
        /// behaviour is re-initialized only on activation.
        /// </summary>
        public void SetActive(bool state)
        {
            Target.SetActive(state);
            if (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.SetActive(state);
            }

            Move.SetActive(state);
            _summaryDamage = 0;
            enabled = state;

            if (state && _Behaviour)
            {
                _Behaviour.Initialize(this);
            }
        }


        private void Update()
        {
            // The state machine is not ticked at all until Data is assigned.
            if (Data == null)
            {
                return;
            }

            if (_Behaviour)
            {
                _Behaviour.UpdateStateMachine();
            }
        }

        /// <summary>
        /// Sum of both agents' radii: radius 0.5 against a SmartAI target of radius 0.7 gives 1.2,
        /// and a target that is not a SmartAI adds nothing.
        /// </summary>
        public float AttackDistanceBonus
        {
            get
            {
                var sai = Target.TargetObject as SmartAI;
                return Move.NavAgent.radius + (sai ? sai.Move.NavAgent.radius : 0);
            }
        }

        /// <summary>
        /// Returns false at the first failing check: no target, a target that is not hitable, no
        /// Data, no damage, damage fully absorbed by the target's ReduceDamage, or a FoodChain
        /// greater than the target's. A target with equal or higher FoodChain passes.
        /// </summary>
        public bool ShouldAttack()
        {
            if (!Target || !Target.TargetObject)
            {
                return false;
            }



            if (!Target.TargetObject.IsHitable)
            {
                return false;
            }

            if (Data == null)
            {
                return false;
            }

            if (Data.DamageScores <= 0)
            {
                return false;
            }

            if (Target.TargetObject.ReduceDamage(Data.DamageScores, Data.DefensePenetration) == 0)
            {
                if (DebugFoodChain)
                {
                    Debug.Log("ReduceDamage == 0 " + Target.TargetObject.gameObject);
                }

                return false;
            }

            if (Balance.FoodChain > Target.TargetObject.Balance.FoodChain)
            {
                if (DebugFoodChain)
                {
                    Debug.Log("Balance.FoodChain <= envObject.Balance.FoodChain" + Balance.FoodChain + " " + Target.TargetObject.Balance.FoodChain + " " + Target.TargetObject.SourceName);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Same chain as ShouldAttack for any object, except that a missing or non-hitable object
        /// counts as weaker and returns true.
        /// </summary>
        public bool IsPowerGreater(EnvironmentObject eo)
        {
            if (!eo || !eo.IsHitable)
            {
                return true;
            }

            if (Data == null)
            {
                return false;
            }

            if (Data.DamageScores <= 0)
            {
                return false;
            }

            if (eo.ReduceDamage(Data.DamageScores, Data.DefensePenetration) == 0)
            {
                if (DebugFoodChain)
                {
                    Debug.Log("ReduceDamage == 0 " + eo.gameObject);
                }

                return false;
            }

            if (Balance.FoodChain > eo.Balance.FoodChain)
            {
                if (DebugFoodChain)
                {
                    Debug.Log("Balance.FoodChain <= envObject.Balance.FoodChain" + Balance.FoodChain + " " + eo.Balance.FoodChain + " " + eo.SourceName);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Base damage is applied first. The sender's EnvironmentObject goes to the target module,
        /// which routes it by State. The slow factor is one minus the hit's share of maximum
        /// health, so 25 damage against 100 max health calls Slow(0.75).
        /// </summary>
        public override void GetDamage(float damage, float defensePenetration, Transform sender = null, Vector3 hitPoint = new Vector3(), Collider hitCollider = null)
        {
            base.GetDamage(damage, defensePenetration, sender, hitPoint, hitCollider);

            if (sender && Target)
            {
                Target.AddEnemyByDamage(sender.GetComponent<EnvironmentObject>());
            }
            else
            {
                Debug.LogWarning("[SmartAI] !sender || !Target");
            }

            Move.Slow(1 - damage / Health.MaxValue);
        }

        public enum SmartAiState
        {
            Undefined,
            Single,
            GroupPart,
            GroupLeader
        }

        /// <summary>
        /// Only reports the destruction to analytics and returns true; base.Destroy is not called.
        /// </summary>
        public override bool Destroy()
        {
            AnalyticsService.SendEvent("Game", "EnvironmentDestroy", SourceName, 1);
            return true;
        }
    }
}
