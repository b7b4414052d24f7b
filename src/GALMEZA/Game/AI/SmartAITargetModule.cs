/*
 * Chooses what a SmartAI attacks. A coroutine started in Start runs every half second. Single
 * creatures, leaders, and members of a group without a leader AI rebuild the enemy list from
 * recent attackers plus filtered nearby environment objects, then target the closest hitable one;
 * other members copy the leader's target. Damage reports arrive through AddEnemyByDamage, which
 * forwards group members' attackers to the leader. Recent attackers are forgotten 15 seconds after
 * the last report.
 */
namespace GALMEZA.Game.AI
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using GALMEZA.Game.Environment;
    using GALMEZA.Patterns;
    using GALMEZA.Portable;


    using UnityEngine;

    [RequireComponent(typeof(SmartAI))]
    public class SmartAITargetModule : MonoBehaviour
    {
        public SmartAI _entity;
        public EnvironmentObject TargetObject;

        [Header("Default Smart Ai")]
        [SerializeField]
        [Space(10)]
        private List<EnvironmentObject> _enemies = new List<EnvironmentObject>();

        IEnumerator _findEnemyes;
        /// <summary>
        /// Created once and yielded repeatedly, so each wait reuses the same object.
        /// </summary>
        readonly WaitForSeconds _enemiesFindWait = new WaitForSeconds(0.5f);

        /// <summary>
        /// Holds recent attackers. Each search pass copies them into _enemies, and
        /// ClearAttaingEnemies empties the list.
        /// </summary>
        [SerializeField]
        private List<EnvironmentObject> _damageEnemies = new List<EnvironmentObject>();

        public bool DebugClearing;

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

            set { _entity = value; }
        }


        private void Reset()
        {
        }


        private void Start()
        {
            StartFinding();
        }


        /// <summary>
        /// Stops any previous search coroutine first, so only one runs per component.
        /// </summary>
        [ContextMenu("StartFinding")]
        public void StartFinding()
        {
            if (_findEnemyes != null)
            {
                StopCoroutine(_findEnemyes);
            }

            _findEnemyes = FindEnemyes();
            StartCoroutine(_findEnemyes);
        }

        /// <summary>
        /// Drops all enemies and the target whether activating or deactivating; the search
        /// coroutine is left running.
        /// </summary>
        public void SetActive(bool state)
        {
            _enemies.Clear();
            _damageEnemies.Clear();
            TargetObject = null;
        }


        IEnumerator FindEnemyes()
        {
            while (true)
            {
                yield return _enemiesFindWait;


                _enemies.Clear();

                _enemies.AddRange(_damageEnemies);

                // A group member falls back to its own search when its group has no leader AI.
                if (Entity.IsSingleOrLeader() || !Entity.Group.LeaderAI)
                {
                    EnemyesClearing(Singleton<EnvironmentManager>.Instance.GetEnvironment(Entity.SelfTransform, Entity.Data.ReactionRadius));
                    // Entries that are not hitable are filtered out before the closest one is
                    // picked.
                    TargetObject = Entity.transform.position.Closest(_enemies.Where(x => x.IsHitable).ToArray());
                }
                else
                {
                    TargetObject = Entity.Group.LeaderAI.Target.TargetObject;
                }
            }
            // ReSharper disable once IteratorNeverReturns
        }

        /// <summary>
        /// Appends to _enemies rather than replacing it, so it must run after the list has been
        /// refilled with attackers. An entry is skipped when no EnvironmentObject sits on or above
        /// it, when its FoodChain is -1, when it belongs to or leads this creature's group, or when
        /// it is this object.
        /// </summary>
        public void EnemyesClearing(List<EnvironmentObject> enemyesDirty)
        {
            for (int i = 0; i < enemyesDirty.Count; i++)
            {
                var envObject = enemyesDirty[i].GetComponentInParent<EnvironmentObject>();

                if (envObject == null)
                {
                    if (DebugClearing)
                    {
                        Debug.Log("EnvironmentObject == null " + enemyesDirty[i].gameObject);
                    }

                    continue;
                }

                if (envObject.Balance.FoodChain == -1)
                {
                    continue;
                }

                if (Entity.Group)
                {
                    if (Entity.Group.HasMember(envObject as SmartAI))
                    {
                        if (DebugClearing)
                        {
                            Debug.Log("HasMember!");
                        }

                        continue;
                    }

                    if (Entity.Group.Leader == envObject.transform)
                    {
                        if (DebugClearing)
                        {
                            Debug.Log("Leader!");
                        }

                        continue;
                    }
                }


                if (envObject.transform != null && envObject.transform == transform)
                {
                    if (DebugClearing)
                    {
                        Debug.Log("Transform " + enemyesDirty[i].gameObject);
                    }

                    continue;
                }




                _enemies.Add(envObject);
            }


        }


        /// <summary>
        /// Restarts the 15-second timer on every call, even for a known enemy, so attackers are
        /// cleared only after 15 seconds without new reports. The group's leader is never added.
        /// </summary>
        public void AddDamageEnemy(EnvironmentObject eo)
        {
            if (!_damageEnemies.Contains(eo) && !Entity.CompareLeader(eo.transform))
            {
                _damageEnemies.Add(eo);
                _enemies.Add(eo);
            }

            if (_clearAttaingEnemies != null)
            {
                StopCoroutine(_clearAttaingEnemies);
            }

            _clearAttaingEnemies = ClearAttaingEnemies();
            StartCoroutine(_clearAttaingEnemies);
        }

        public void AddEnemyByDamage(EnvironmentObject eo)
        {
            if (eo == null)
            {
                return;
            }

            if (eo == this)
            {
                return;
            }


            // Calls are ignored while this object is inactive in the hierarchy.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }


            switch (Entity.State)
            {
                case SmartAI.SmartAiState.GroupPart:

                    // Members pass the attacker to the leader's module; because members copy the
                    // leader's target, the whole group turns on it.
                    if (Entity.Group.LeaderAI)
                    {
                        Entity.Group.LeaderAI.Target.AddEnemyByDamage(eo);
                    }
                    else
                    {
                        AddDamageEnemy(eo);
                    }


                    break;

                case SmartAI.SmartAiState.Single:
                case SmartAI.SmartAiState.GroupLeader:
                    AddDamageEnemy(eo);
                    break;

                case SmartAI.SmartAiState.Undefined:
                default:
                    Debug.LogWarning("Entity.State Warning");
                    break;
            }
        }

        IEnumerator _clearAttaingEnemies;
        WaitForSeconds _clearWait = new WaitForSeconds(15);

        /// <summary>
        /// Clears only _damageEnemies; _enemies is rebuilt on the next search pass.
        /// </summary>
        IEnumerator ClearAttaingEnemies()
        {
            yield return _clearWait;
            _damageEnemies.Clear();
        }
    }
}
