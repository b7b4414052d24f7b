/*
 * Keeps a small pack of SmartAI members around this object and picks one of them as leader. Awake
 * spawns between one and GroupMaxMembers copies of one prefab through the pool, or reuses existing
 * members, and then chooses a leader; it does nothing without an InstanceSave set in the
 * inspector. Each LateUpdate drops destroyed or non-hitable members and replaces a leader that is
 * gone, inactive or non-hitable. Members read Leader and LeaderAI to decide whether they search on
 * their own or copy the leader's target, and Leader fills itself on demand.
 */
namespace GALMEZA.Game.AI
{
    using GALMEZA.Game.SaveLoadModule;
    using GALMEZA.Portable;
    using GALMEZA.Portable.Pool;
    using GALMEZA.Reusable;
    using GALMEZA.Services.Data;
    using GALMEZA.Services.Player;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using UnityEngine;
    using UnityEngine.AI;

    public class SmartAIGroup : MonoBehaviour
    {
        public List<SmartAI> ActiveAIs = new List<SmartAI>();
        public GameObject[] possibleCreeps;

        [SerializeField]
        private GameObject _currentAI;
        /// <summary>
        /// Picked from possibleCreeps with PeekRandom on the first read and then kept, so later
        /// reads return the same prefab.
        /// </summary>
        public GameObject CurrentAI
        {
            get
            {
                if (_currentAI == null)
                {
                    _currentAI = possibleCreeps.PeekRandom();
                }

                return _currentAI;
            }
        }
        public int GroupMaxMembers = 3;
        public RangedFloatValue PatrolDistanceFactor = new RangedFloatValue(0, 2, 1);
        private const string ANIMALS_GROUP_KEY = "ANIMALS_DATA";

        [SerializeField]
        private InstanceSave _instanceSave;
        /// <summary>
        /// Caches the SmartAI of _leader. Setting Leader clears it, so LeaderAI fetches it again
        /// from the new transform.
        /// </summary>
        private SmartAI _leaderAI;

        [SerializeField]
        private Transform _leader;
        public SmartAI LeaderAI
        {
            get
            {
                if (!_leaderAI && Leader)
                {
                    _leaderAI = Leader.GetComponent<SmartAI>();
                }

                return _leaderAI;
            }
        }
        public Transform Leader
        {
            get
            {
                if (_leader == null)
                {
                    ChooseLeader();
                }

                return _leader;
            }
            protected set
            {
                _leaderAI = null;
                _leader = value;
            }
        }


        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            // The InstanceSave is only checked here, not used; without one, no members are spawned
            // and no leader is chosen.
            if (!_instanceSave)
            {
                Debug.LogWarning("Cant Spawn Creeps. No Instance Save.");
                return;
            }

            SpawnAi(CurrentAI);
            ChooseLeader();
        }

        /// <summary>
        /// Paired with OnDisable, so a disabled group receives no save or load callbacks.
        /// </summary>
        private void OnEnable()
        {
            SaveController.OnSave += OnSaveHandler;
            SaveController.OnLoad += OnLoadHandler;
        }

        private void OnDisable()
        {
            SaveController.OnSave -= OnSaveHandler;
            SaveController.OnLoad -= OnLoadHandler;
        }


        private void LateUpdate()
        {
            // Unity's null check also removes destroyed members, so only live, hitable members
            // remain before a leader is looked for.
            ActiveAIs = ActiveAIs.Where(x => x != null && x.IsHitable).ToList();
            // Reads the _leaderAI field rather than LeaderAI. Leader is cleared first because
            // ChooseLeader does nothing while _leader is still set.
            if (!_leaderAI || !_leaderAI.gameObject.activeInHierarchy || !_leaderAI.IsHitable)
            {
                if (_leaderAI)
                {
                    Leader = null;
                }

                ChooseLeader();
            }
        }

        /// <summary>
        /// Keeps any existing leader, and LateUpdate retries on the next frame when no member
        /// qualifies.
        /// </summary>
        public void ChooseLeader()
        {
            if (_leader != null)
            {
                return;
            }
            // The first living, active member becomes leader; if there is none the leader stays null
            // and State reports Undefined for members.
            _leaderAI = ActiveAIs.FirstOrDefault(x => x.IsHitable && x.gameObject.activeInHierarchy);
            if (_leaderAI == null)
            {
                return;
            }

            _leader = _leaderAI.transform;
        }

        /// <summary>
        /// Clears the cached SmartAI before assigning, so LeaderAI looks up the new leader's
        /// component. Passing null lets the next Leader read or LateUpdate choose again.
        /// </summary>
        public void SetLeader(Transform leader)
        {
            _leaderAI = null;
            Leader = leader;
        }


        public void SpawnAi(GameObject prefab)
        {
            // Random.Range with int bounds excludes the upper bound, so a GroupMaxMembers of 3
            // yields 1, 2 or 3 members.
            int count = UnityEngine.Random.Range(1, GroupMaxMembers + 1);
            for (int i = 0; i < count; i++)
            {
                if (prefab == null)
                {
                    Debug.LogWarning("Missing prefab");
                    continue;
                }

                Vector3 position = transform.position;
                NavMeshHit hit;
                // Samples the NavMesh on area mask 1, within 5 units of a random point up to 2
                // units from the group. If sampling fails, the group's own position is used.
                if (NavMesh.SamplePosition(transform.position + UnityEngine.Random.insideUnitSphere * 2f, out hit, 5f, 1))
                {
                    position = hit.position;
                }

                // An index past the current member count spawns a new pooled instance as a child
                // of the group. A lower index revives the existing member at that index with full
                // health.
                if (i >= ActiveAIs.Count)
                {
                    SmartAI ai = SmartPool.Instance.Spawn(prefab, position, Quaternion.identity).GetComponent<SmartAI>();
                    ai.transform.SetParent(transform);
                    AddMember(ai);
                    ai.Health.CurrentValue = ai.Health.MaxValue;
                    continue;
                }


                ActiveAIs[i].SetActive(true);
                ActiveAIs[i].Health.CurrentValue = ActiveAIs[i].Health.MaxValue;
                ActiveAIs[i].Group = this;
                ActiveAIs[i].RigidCollider.enabled = true;
            }


            // Every member, including any beyond this round's count, is moved to a fresh NavMesh
            // sample around the group. A member whose sample fails keeps its position.
            foreach (SmartAI ai in ActiveAIs)
            {
                NavMeshHit hit;
                if (NavMesh.SamplePosition(transform.position + UnityEngine.Random.insideUnitSphere * 2f, out hit, 5f, 1))
                {
                    ai.transform.position = hit.position;
                }
                else
                {
                    Debug.LogWarning("NavMeshHit");
                }
            }
        }


        /// <summary>
        /// A duplicate only logs a warning; the member is still activated and bound to this group
        /// with its collider enabled.
        /// </summary>
        public void AddMember(SmartAI ai)
        {
            if (!ActiveAIs.Contains(ai))
            {
                ActiveAIs.Add(ai);
            }
            else
            {
                Debug.LogWarning("[SmartAIGroup] Try To Add Existing!");
            }

            ai.SetActive(true);
            ai.Group = this;
            ai.RigidCollider.enabled = true;
        }

        public bool HasMember(SmartAI ai)
        {
            if (ai == null)
            {
                return false;
            }
            return ActiveAIs.Contains(ai);
        }

        private void OnSaveHandler(int id)
        {
        }

        public void OnLoadHandler(int id)
        {
        }


        /// <summary>
        /// Draws editor gizmos: red lines from the group to the leader, black lines to the other
        /// members, green lines from the leader to each member, a red sphere above the leader and a
        /// half-transparent yellow sphere just over its agent height.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (ActiveAIs != null)
            {
                foreach (SmartAI ai in ActiveAIs)
                {
                    if (!ai)
                    {
                        continue;
                    }

                    if (Leader == ai.transform)
                    {
                        Gizmos.color = Color.red;
                    }
                    else
                    {
                        Gizmos.color = Color.black;
                    }

                    Gizmos.DrawLine(transform.position, ai.transform.position);

                    if (Leader != null)
                    {
                        Gizmos.color = Color.green;
                        Gizmos.DrawLine(Leader.position, ai.transform.position);
                    }
                }
            }


            if (Leader == null)
            {
                return;
            }

            Gizmos.color = Color.red;
            Gizmos.DrawSphere(Leader.position + Vector3.up, 0.3f);

            // Subtracting half of black lowers only alpha, so yellow's alpha of 1 becomes 0.5.
            Gizmos.color = Color.yellow - (Color.black / 2);
            if (LeaderAI)
            {
                float segment = 0.3f;
                Gizmos.DrawSphere(Leader.position + Vector3.up * (LeaderAI.Move.NavAgent.height + segment), segment);
            }
        }

        /// <summary>
        /// Adopts children already placed in the scene as members, uses one of them as the only
        /// prefab choice and sets the member cap to their number; four children give a
        /// GroupMaxMembers of 4.
        /// </summary>
        [ContextMenu("GetPreseted")]
        private void GetPreseted()
        {
            SmartAI[] ais = GetComponentsInChildren<SmartAI>();
            foreach (SmartAI ai in ais)
            {
                AddMember(ai);
            }
            possibleCreeps = new GameObject[] { ActiveAIs.PeekRandom().gameObject };
            GroupMaxMembers = ais.Length;
        }

        /// <summary>
        /// Same get-or-add logic as SmartAI.InstanceSave, followed by preparing the save component
        /// for editor use.
        /// </summary>
        [ContextMenu("Initialize World")]
        private void InitializeWorld()
        {
            if (_instanceSave == null)
            {
                _instanceSave = GetComponent<InstanceSave>();
            }

            if (_instanceSave == null)
            {
                _instanceSave = gameObject.AddComponent<InstanceSave>();
            }

            _instanceSave.InitializeEditor();
        }
    }

}
