/*
 * Adds taming to a SmartAI: tame and hunger ranges, a health view, a pooled canvas with health and
 * hunger bars, and a save snapshot type. Tame spawns the canvas once and raises OnTameThis so a
 * listener can add the animal to the player's group. After that, Update drains hunger while the
 * animal is tamed and alive, warns when hunger is low, and drains health once hunger is empty.
 * CurrentTame is one static slot naming the animal whose Tame runs when the farm UI reports a
 * moved item.
 */
using JetBrains.Annotations;
using GALMEZA.Game.AI;
using GALMEZA.Game.AI.Tame;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Localize;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.Tips;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using GALMEZA.Game.SeamlessWorld;
using GALMEZA.Game.CsSaveLoad;

namespace GALMEZA.Game.AI
{
    [RequireComponent(typeof(SmartAI))]
    public class SmartAITame : MonoBehaviour
    {
        public static event Action<SmartAITame> OnTameThis;

        private static SmartAITame _currentTame;

        public static SmartAITame CurrentTame
        {
            get => _currentTame;
            set
            {
                // The previous animal is unsubscribed when the slot is cleared or given a
                // different animal.
                if (value == null || value != _currentTame)
                {
                    if (_currentTame != null)
                    {
                        Game.Farm.UI.FarmUIController.OnItemMoved -= _currentTame.Tame;
                    }
                }

                // Only a new non-null animal is subscribed, so assigning the current animal again
                // does not add a second handler.
                if (value != null && value != _currentTame)
                {
                    Game.Farm.UI.FarmUIController.OnItemMoved += value.Tame;
                }

                _currentTame = value;
            }
        }

        /// <summary>
        /// Filled with the balance display name by UpdateHunger.
        /// </summary>
        public const string HUNGER_WARNING = "Your animal {0} is hungry";

        #region Tame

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
            set => _entity = value;
        }

        [Header("Tame")]
        public SmartAI _entity;

        [NotNull]
        public RangedFloatValue Health => Entity.Health;

        public RangedFloatValue TameValue = new RangedFloatValue(0f, 100f, 100f);
        public RangedFloatValue Hunger = new RangedFloatValue(0f, 100f, 100f);

        /// <summary>
        /// Both are set only by Tame, and Update returns early while the UI controller is null, so
        /// hunger does not change before Tame has run.
        /// </summary>
        [NonSerialized] public GameObject _TameCanvasGameObject;
        [NonSerialized] public SmartAITameUIController _tameUIController;

        #endregion

        #region AI

        /// <summary>
        /// Save record that adds hunger and the object's name to the SmartAI snapshot; the name is
        /// used to pick the prefab when the animal is respawned.
        /// </summary>
        public class TamedAnimalState : SmartAISaveData
        {
            public TamedAnimalState() : base() { }

            public TamedAnimalState(SmartAITame tame) : base(tame.Entity)
            {
                BeastHungerLevel = tame.Hunger.CurrentValue;
                PrefabName = tame.gameObject.name;
            }

            public void SetSnapshot( SmartAITame animalToTame )
            {
                SetSnapshot( animalToTame.Entity );
                animalToTame.Hunger.CurrentValue = this.BeastHungerLevel;
            }

            public float BeastHungerLevel { get; set; }

            public string PrefabName { get; set; }
        }

        public void Tame()
        {
            if (_tameUIController == null)
            {
                // The canvas comes from the pool, is moved into the animal's scene and is parented
                // with an identity local transform so it follows the animal.
                _TameCanvasGameObject = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn("TameCanvas");
                SceneManager.MoveGameObjectToScene(_TameCanvasGameObject, gameObject.scene);
                _TameCanvasGameObject.transform.SetParent(transform);
                _TameCanvasGameObject.transform.localPosition = UnityEngine.Vector3.zero;
                _TameCanvasGameObject.transform.localRotation = UnityEngine.Quaternion.identity;
                _TameCanvasGameObject.transform.localScale = UnityEngine.Vector3.one;
                _tameUIController = _TameCanvasGameObject.GetComponent<SmartAITameUIController>();
            }

            // Raised on every call, including when the canvas already exists.
            OnTameThis?.Invoke(this);
        }

        /// <summary>
        /// An animal counts as tamed only when it has a group led by the PlayerAttack transform; no
        /// group means not tamed.
        /// </summary>
        public bool IsTamed => Entity.Group && Entity.Group.Leader == SingletonMonoBehaviour<PlayerAttack>.Instance.transform;

        public bool IsDead => Health.Percents <= 0;

        #endregion

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor, so the ranges
        /// start sized from the entity's balance and data.
        /// </summary>
        private void Reset() => Init();

        private void Start()
        {
            Entity.InitBalance();
        }

        private void OnEnable()
        {
            Patterns.Base.SetLayerRecursive(gameObject, 29);
        }

        private void OnDisable()
        {
        }

        /// <summary>
        /// Called each frame from Update. While tamed and alive, hunger falls by one unit per
        /// second, so a full 100-point range empties in 100 seconds. The tip is added on every
        /// frame that hunger Percents stays below 0.15.
        /// </summary>
        public void UpdateHunger()
        {
            if (IsTamed && !IsDead)
            {
                Hunger.CurrentValue -= UnityEngine.Time.deltaTime;
            }

            if (IsHungerCritical && !IsDead)
            {
                AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip(String.Format(HUNGER_WARNING, Entity.Balance.DisplayName), 3);
            }

            if (Hunger.Percents <= 0)
            {
                // Half a unit per second once hunger is empty, so a 100-point health range empties
                // in 200 seconds unless something refills hunger.
                Health.CurrentValue -= UnityEngine.Time.deltaTime / 2;
            }
        }

        public bool IsHungerCritical => Hunger.Percents < 0.15;

        /// <summary>
        /// The bars receive the Percents values after hunger has been updated for this frame.
        /// </summary>
        private void Update()
        {
            if (!_tameUIController) return;
            UpdateHunger();
            _tameUIController.SetHealth(Health.Percents);
            _tameUIController.SetHunger(Hunger.Percents);
        }

        [ContextMenu("Initialize")]
        public void Init()
        {
            // Tame uses the balance's max health as its maximum, and hunger uses the entity data's
            // Hunger value.
            Init(GetComponent<SmartAI>(), Entity.Balance.MaxHealth, Entity.Data.Hunger);
        }

        /// <summary>
        /// Adds each of the four tame state components when it is missing and points it at this
        /// component; running it again reuses the existing ones.
        /// </summary>
        [ContextMenu("Initialize Tame States")]
        public void InitStates()
        {
            var stateTame = GetComponent<TameState>();
            if (stateTame == null)
            {
                stateTame = gameObject.AddComponent<TameState>();
            }

            stateTame.Entity = this;

            var stateTameFeed = GetComponent<FeedTameState>();
            if (stateTameFeed == null)
            {
                stateTameFeed = gameObject.AddComponent<FeedTameState>();
            }

            stateTameFeed.Entity = this;

            var stateTameOrderStay = GetComponent<OrderStayTameState>();
            if (stateTameOrderStay == null)
            {
                stateTameOrderStay = gameObject.AddComponent<OrderStayTameState>();
            }

            stateTameOrderStay.Entity = this;

            var stateTameOrderDefault = GetComponent<OrderDefaultTameState>();
            if (stateTameOrderDefault == null)
            {
                stateTameOrderDefault = gameObject.AddComponent<OrderDefaultTameState>();
            }

            stateTameOrderDefault.Entity = this;
        }

        /// <summary>
        /// Replaces both ranges with new full ones, discarding the current tame and hunger values.
        /// </summary>
        public void Init( SmartAI Entity, float MaxTame = 100f, float MaxHunger = 100f )
        {
            this.Entity = Entity;
            this.TameValue = new RangedFloatValue( 0f, MaxTame, MaxTame );
            this.Hunger = new RangedFloatValue( 0f, MaxHunger, MaxHunger );
        }
    }
}
