/*
 * Holds one creature type's balance values, marked both as the SQLite table AnimalBalance and as
 * Unity-serializable. Most numbers are properties over [SerializeField] private fields, so they
 * appear in the inspector and still map to columns by property name. Name, HealthRegeneration and
 * SpeedAcceleration are auto-properties, which Unity's serializer does not store. SmartAI and its
 * target module read these values to decide on attacks and on the search radius.
 */
namespace GALMEZA.Game.AI
{
    using SQLite4Unity3d;

    using UnityEngine;

    [System.Serializable]
    [Table("AnimalBalance")]
    public class SmartAIData
    {
        public string Name { get; set; }
        public int HealthRegeneration { get; set; }
        [SerializeField]
        private int _hunger;
        public int Hunger
        {
            get
            {
                return _hunger;
            }

            set
            {
                _hunger = value;
            }
        }
        public float SpeedAcceleration { get; set; }


        /// <summary>
        /// A DamageScores of zero or below makes SmartAI's ShouldAttack and IsPowerGreater return
        /// false. Together with DefensePenetration, it is passed to the target's ReduceDamage.
        /// </summary>
        [SerializeField]
        private int _damageScores;
        public int DamageScores
        {
            get
            {
                return _damageScores;
            }

            set
            {
                _damageScores = value;
            }
        }

        [SerializeField]
        private float _defensePenetration;
        public float DefensePenetration
        {
            get
            {
                return _defensePenetration;
            }

            set
            {
                _defensePenetration = value;
            }
        }

        [SerializeField]
        private float _attackRate;
        public float AttackRate
        {
            get
            {
                return _attackRate;
            }

            set
            {
                _attackRate = value;
            }
        }

        [SerializeField]
        private float _attackDistance;
        public float AttackDistance
        {
            get
            {
                return _attackDistance;
            }

            set
            {
                _attackDistance = value;
            }
        }

        /// <summary>
        /// The target module uses this as the radius of its environment search around the creature
        /// every half second.
        /// </summary>
        [SerializeField]
        private float _reactionRadius;
        public float ReactionRadius
        {
            get
            {
                return _reactionRadius;
            }

            set
            {
                _reactionRadius = value;
            }
        }

        [SerializeField]
        private float _runSpeed;
        public float RunSpeed
        {
            get
            {
                return _runSpeed;
            }

            set
            {
                _runSpeed = value;
            }
        }

        [SerializeField]
        private float _walkSpeed;
        public float WalkSpeed
        {
            get
            {
                return _walkSpeed;
            }

            set
            {
                _walkSpeed = value;
            }
        }

        [SerializeField]
        private float _patrolRadius;
        public float PatrolRadius
        {
            get
            {
                return _patrolRadius;
            }

            set
            {
                _patrolRadius = value;
            }
        }

        [SerializeField]
        private float _groupPatrolRadius;
        public float GroupPatrolRadius
        {
            get
            {
                return _groupPatrolRadius;
            }

            set
            {
                _groupPatrolRadius = value;
            }
        }

        /// <summary>
        /// The inspector field is _respawnTime, but the property is SpawnTime, and the SQLite
        /// mapping uses that property's name.
        /// </summary>
        [SerializeField]
        private float _respawnTime;
        public float SpawnTime
        {
            get
            {
                return _respawnTime;
            }

            set
            {
                _respawnTime = value;
            }
        }

    }





}
