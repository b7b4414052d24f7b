using System;
using GALMEZA.Game.DataBase;
using GALMEZA.Reusable;
using UnityEngine;

namespace GALMEZA.Game.Environment
{
    /// <summary>
    /// A world object that can be hit: the player and the animals. Its health and balance come
    /// from the balance row of its source name; damage is reduced by the balance's defence.
    /// </summary>
    public class EnvironmentObject : MonoBehaviour
    {
        /// <summary>
        /// Raised by an object when it becomes active or inactive in the world.
        /// </summary>
        public static Action<EnvironmentObject, bool> OnEnvironmentSetActive;

        [SerializeField] private string _sourceName;
        [SerializeField] private RangedFloatValue _health = new RangedFloatValue(0, 100, 100);
        [SerializeField] private Collider _rigidCollider;
        public ParticleEffector Effector;

        /// <summary>
        /// 0 is seen, 1 is hidden.
        /// </summary>
        public float Invisibility;

        /// <summary>
        /// The damage taken since the object was last activated.
        /// </summary>
        protected float _summaryDamage;

        private SourceBalance _balance;

        public RangedFloatValue Health
        {
            get { return _health; }
            set { _health = value; }
        }

        /// <summary>
        /// The GameObject's name up to the first space or "(" unless set in the inspector, so
        /// "Wolf (2)" and "Wolf(Clone)" are both "Wolf".
        /// </summary>
        public string SourceName
        {
            get
            {
                if (string.IsNullOrEmpty(_sourceName))
                {
                    _sourceName = gameObject.name.Split(' ')[0].Split('(')[0];
                }
                return _sourceName;
            }
        }

        /// <summary>
        /// The balance row of the source; a blank one until it is loaded.
        /// </summary>
        public SourceBalance Balance
        {
            get { return _balance ?? (_balance = new SourceBalance { SourceName = SourceName, DisplayName = SourceName }); }
        }

        public Collider RigidCollider
        {
            get { return _rigidCollider ? _rigidCollider : (_rigidCollider = GetComponent<Collider>()); }
        }

        public virtual bool IsHitable
        {
            get { return Health.CurrentValue > 0; }
        }

        public virtual void Start()
        {
            Init();
            if (OnEnvironmentSetActive != null)
            {
                OnEnvironmentSetActive(this, true);
            }
        }

        protected void Init()
        {
            InitBalance();
        }

        /// <summary>
        /// Loads the balance row of the source name; with one, health runs from 0 to its MaxHealth
        /// and starts full.
        /// </summary>
        public void InitBalance()
        {
            var balance = DataBaseManager.BalanceDataBase.GetRecord<SourceBalance, SourceBalance>(x => x.SourceName == SourceName);
            if (balance == null)
            {
                Debug.LogWarning("[EnvironmentObject] -> No balance for " + SourceName);
                return;
            }
            _balance = balance;
            Health = new RangedFloatValue(0, balance.MaxHealth, balance.MaxHealth);
        }

        /// <summary>
        /// The damage left after the defence: -1 penetration can't be blocked, 0 does nothing;
        /// otherwise the damage is scaled by penetration / defence (at most 1) and the absorption
        /// is taken off.
        /// </summary>
        public virtual float ReduceDamage(float damage, float penetration)
        {
            if (penetration == -1)
            {
                return damage;
            }
            if (penetration == 0)
            {
                return 0;
            }
            if (Balance.Defence > 0)
            {
                damage *= Mathf.Clamp01(penetration / Balance.Defence);
            }
            return Mathf.Max(0, damage - Balance.DamageAbsorption);
        }

        public virtual void GetDamage(float damage, float defensePenetration = -1, Transform sender = null, Vector3 hitPoint = default(Vector3), Collider hitCollider = null)
        {
            if (!IsHitable)
            {
                return;
            }
            var reduced = ReduceDamage(damage, defensePenetration);
            _summaryDamage += reduced;
            Health.CurrentValue -= reduced;
            if (Health.CurrentValue <= Health.MinValue)
            {
                Destroy();
            }
        }

        /// <summary>
        /// Called when health runs out; true when the object is gone.
        /// </summary>
        public virtual bool Destroy()
        {
            if (OnEnvironmentSetActive != null)
            {
                OnEnvironmentSetActive(this, false);
            }
            gameObject.SetActive(false);
            return true;
        }
    }
}
