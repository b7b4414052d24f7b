/*
 * Holds the player's survival stats and ticks them once per second while IsStatsTick is set:
 * health comes from EnvironmentObject, and thirst, hunger and energy are ranged values. Each tick
 * drains hunger and thirst, raises energy and applies a health regen that turns negative at zero
 * food or water. Every path that changes stats ends in UpdateBars, which pushes percents to static
 * events for the UI. Stats are written and read through SaveController events, and eating arrives
 * from ContextMenuUIController.OnEat. Start raises OnPlayerStart so listeners such as the
 * game-over logic can attach to Health.
 */
using System;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Interfaces.Survival;
using GALMEZA.Patterns;
using GALMEZA.Portable;
using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable;
using GALMEZA.Services.Analytics;
using UnityEngine;

namespace GALMEZA.Game.Person
{
    public class PlayerStats : EnvironmentObject, IWater, IEat, ISaveObject
    {
        /// <summary>
        /// Set by the first instance to reach Awake. Later instances keep running but never replace
        /// it.
        /// </summary>
        public static PlayerStats Instance;

        public PlayerStaminaManager staminaManager;
        
        [SerializeField]
        private RangedFloatValue _thirst = new RangedFloatValue(0, 1000, 1000);
        [SerializeField]
        private RangedFloatValue _hunger = new RangedFloatValue(0, 1000, 3000);
        [SerializeField]
        private RangedFloatValue _energy = new RangedFloatValue(0, 1000, 800);
        public bool IsInside = false;

        public RangedFloatValue Thirst
        {
            get { return _thirst; }
            set { _thirst = value; }
        }
        public RangedFloatValue Hunger
        {
            get { return _hunger; }
            set { _hunger = value; }
        }
        public RangedFloatValue Energy
        {
            get { return _energy; }
            set { _energy = value; }
        }

        /// <summary>
        /// A player who is inside, or who has zero health, cannot be hit.
        /// </summary>
        public override bool IsHitable { get { return Health.CurrentValue > 0 && !IsInside;  } }

        /// <summary>
        /// Per-tick amounts at one tick per second. Hunger drops about 0.83/s, so the default 800
        /// empties in about 960 s. Thirst drops about 0.28/s, so 2000 lasts about 7200 s. Energy
        /// gains about 0.0056/s, which is about 20 per hour.
        /// </summary>
        private float baseHealthRegen = .3f;
        private float baseHungerDrain = -.8333333f;
        private float baseThristDrain = -.2777778f;
        private float baseEnergyRegen = .0055555557f;

        private float currentHealthRegen;

        public void SetDefaultStats()
        {
            // Replaces the whole ranged values, so any serialized inspector values for these stats
            // are gone after Awake.
            Health = new RangedFloatValue(0, 600, 400);
            Energy = new RangedFloatValue(0, 100, 100);
            Thirst = new RangedFloatValue(0, 4000, 2000);
            Hunger = new RangedFloatValue(0, 1500, 800);
            UpdateBars();
        }

        /// <summary>
        /// Only raises stats, never lowers them, and leaves Energy alone. With percents .25, health
        /// at .1 goes to .25, while thirst at .6 stays.
        /// </summary>
        public void SetStats(float percents)
        {
            if (Health.Percents < percents)
            {
                Health.Percents = percents;
            }
            if (Thirst.Percents < percents)
            {
                Thirst.Percents = percents;
            }
            if (Hunger.Percents < percents)
            {
                Hunger.Percents = percents;
            }
            UpdateBars();
        }

        /// <summary>
        /// Energy is not refilled here.
        /// </summary>
        public void SetMaxStats()
        {
            Health.SetCurrentToMax();
            Thirst.SetCurrentToMax();
            Hunger.SetCurrentToMax();
            UpdateBars();
        }

        private void Awake()
        {
            if (!Instance)
            {
                Instance = this;
            }
            // Runs on every instance, not only on the one stored in Instance.
            SetDefaultStats();
        }

        public static event Action OnPlayerStart;
        public static void PlayerStart()
        {
            // With no listener, an error is logged and nothing else happens.
            if (OnPlayerStart == null)
            {
                Debug.LogError("playerStart == null");
                return;
            }
            OnPlayerStart();
        }

        public static event Action OnPlayerUpdate;
        public static void PlayerUpdate()
        {
            if (OnPlayerUpdate == null)
            {
                return;
            }
            if (OnPlayerUpdate != null)
            {
                OnPlayerUpdate();
            }
        }

        /// <summary>
        /// Reports true once health is at or below zero.
        /// </summary>
        public override bool Destroy()
        {
            if (Health.CurrentValue <= 0)
            {
                return true;
            }
            return false;
        }

        private void OnValidate()
        {
            UpdateBars();
        }

        bool _lastCriticalHealth;
        bool _lastCriticalFood;
        bool _lastCriticalWater;

        public bool IsStatsTick;
        private void Update()
        {
            // Listeners and stamina update every frame, even while the stats tick is paused.
            PlayerUpdate();
            if (staminaManager != null)
            {
                staminaManager.UpdateStamina();
            }
            if (!IsStatsTick)
            {
                return;
            }

            // _tickTime starts at float.MinValue, so the first allowed frame ticks at once. After
            // that, a tick runs once at least _tickRate seconds have passed.
            if (_tickTime + _tickRate > Time.time)
            {
                return;
            }
            _tickTime = Time.time;
            currentHealthRegen = baseHealthRegen;
            
            Hunger.CurrentValue += baseHungerDrain;
            Thirst.CurrentValue += baseThristDrain;
            Energy.CurrentValue += baseEnergyRegen;

            if (IsCriticalHunger())
            {
                Tips.TipsManager.Instance.AddTip(_eatMsgs[0]);
                // Health regen trace: the base is .3. Zero hunger gives min(.3,0)-1 = -1. Zero
                // water alone gives min(.3-1,.3) = -.7. Both together give min(-1-1,.3) = -2.
                currentHealthRegen = Mathf.Min(currentHealthRegen, 0);
                currentHealthRegen--;
            }
            if (IsCriticalWater())
            {
                Tips.TipsManager.Instance.AddTip(_waterMsgs[0]);
                currentHealthRegen = Mathf.Min(currentHealthRegen - 1, baseHealthRegen);
            }
            Health.CurrentValue += currentHealthRegen;
            UpdateBars();
        }

        private readonly string[] _coldMsgs = new string[]
        {
        "I feel so cold!"
        };

        private readonly string[] _hotMsgs = new string[]
        {
        "It's so hot!"
        };

        private readonly string[] _eatMsgs = new string[]
        {
        "Im so hungry"
        };

        private readonly string[] _waterMsgs = new string[]
        {
        "I need some water"
        };

        private float _tickTime = float.MinValue;
        private float _tickRate = 1;

        /// <summary>
        /// Applies whole ticks for an elapsed time, looping while i &lt; time/_tickRate, so 10 s
        /// runs 10 ticks and 10.5 s runs 11. It stops at the first tick where food or water becomes
        /// critical and returns the seconds done before that tick; for example, it returns 3 when
        /// the fourth tick empties hunger. That tick's health regen and UpdateBars are skipped.
        /// </summary>
        public float ProgressStats(float time)
        {
            for (int i = 0; i < time / _tickRate; i++)
            {
                currentHealthRegen = baseHealthRegen;

                Hunger.CurrentValue += baseHungerDrain;
                Thirst.CurrentValue += baseThristDrain;
                Energy.CurrentValue += baseEnergyRegen;

                if (IsCriticalHunger())
                {
                    Tips.TipsManager.Instance.AddTip(_eatMsgs[0]);
                    return i * _tickRate;
                }
                if (IsCriticalWater())
                {
                    Tips.TipsManager.Instance.AddTip(_waterMsgs[0]);
                    return i * _tickRate;
                }
                Health.CurrentValue += currentHealthRegen;
            }
            UpdateBars();
            return time;
        }
        public override void Start()
        {
            Balance.FoodChain = 25;
            // A new game's stats and the tick are set before PlayerStart, whose listeners subscribe
            // to the stats and may pause the tick.
            if (GlobalGameManager.IsNewGame)
            {
                Instance.SetDefaultStats();
            }
            IsStatsTick = true;
            if (Instance == this)
            {
                PlayerStart();
            }
            // Registers this object as active with any environment listener.
            if (EnvironmentObject.OnEnvironmentSetActive != null)
            {
                EnvironmentObject.OnEnvironmentSetActive(this, true);
            }
        }

        public void LoadWaterValue(int waterLevel)
        {
            Thirst.CurrentValue = waterLevel;
        }

        public void OnEnable()
        {
            // Subscriptions follow the enable state, so a disabled player neither eats nor saves
            // nor loads.
            ContextMenuUIController.OnEat += Eat;
            SaveController.OnLoad += OnLoadHandler;
            SaveController.OnSave += OnSaveHandler;
        }

        public void OnDisable()
        {
            ContextMenuUIController.OnEat -= Eat;
            SaveController.OnLoad -= OnLoadHandler;
            SaveController.OnSave -= OnSaveHandler;
        }

        /// <summary>
        /// Keys are this prefix plus a stat name. Eat holds Hunger, and Water holds Thirst.
        /// </summary>
        public const string PLAYER_STAT_KEY = "PLAYER_";
        public void OnSaveHandler(int id)
        {
            Debug.Log("[PlayerStats] OnSaveHandler");
            SaveController.WriteKey(PLAYER_STAT_KEY + "Health", Health.CurrentValue, id);
            SaveController.WriteKey(PLAYER_STAT_KEY + "Eat", Hunger.CurrentValue, id);
            SaveController.WriteKey(PLAYER_STAT_KEY + "Water", Thirst.CurrentValue, id);
            SaveController.WriteKey(PLAYER_STAT_KEY + "Energy", Energy.CurrentValue, id);
            // The save time is stored so that loading can credit energy for the time away.
            SaveController.WriteKey(PLAYER_STAT_KEY + "EnergyTime", TimeManager.CurrentDateTime, id);
        }

        public void OnLoadHandler(int id)
        {
            Health.CurrentValue = SaveController.GetKey<float>(PLAYER_STAT_KEY + "Health", id);
            Hunger.CurrentValue = SaveController.GetKey<float>(PLAYER_STAT_KEY + "Eat", id);
            Energy.CurrentValue = SaveController.GetKey<float>(PLAYER_STAT_KEY + "Energy", id);
            Thirst.CurrentValue = SaveController.GetKey<float>(PLAYER_STAT_KEY + "Water", id);
            DateTime lastTime = SaveController.GetKey<DateTime>(PLAYER_STAT_KEY + "EnergyTime", id);

            // A default DateTime skips the energy credit.
            if (lastTime != default(DateTime))
            {
                // Grants one energy per full 300 s away, and only above 300 s: 1000 s adds
                // (int)(1000/300) = 3.
                double lasts = (TimeManager.CurrentDateTime - lastTime).TotalSeconds;
                if (lasts > 300)
                {
                    Energy.CurrentValue += (int)(lasts / 300);
                }
            }

            // Zero health after loading is treated as a broken save, and all stats go back to
            // defaults.
            if (Health.CurrentValue == 0)
            {
                Debug.LogError("[PlayerStats] BROKEN SAVE FILE");
                SetDefaultStats();
            }
        }

        private void Eat(InventoryRecord record)
        {
            // The item's id is looked up in the balance database. An unknown id logs an error and
            // leaves the item count unchanged.
            Food food = DataBaseManager.BalanceDataBase.GetRecord<Food, UltimateData>(x => x.Id == record.Id);
            if (food == null)
            {
                Debug.LogError("Food is null.");
                return;
            }
            Hunger.CurrentValue += food.FoodRegen;
            Thirst.CurrentValue += food.WaterRegen;
            Health.CurrentValue += food.HealthRegen;
            Energy.CurrentValue += food.EnergyRegen;
            // One unit of the eaten record is consumed after its regen values are added.
            record.Count--;
        }

        public override float ReduceDamage(float damage, float armourPenetration)
        {
            return PlayerEquipManager.Instance.CalculateDamage(damage, armourPenetration);
        }
        public override void GetDamage(
            float damage,
            float defensePenetration = -1,
            Transform sender = null,
            Vector3 hitPoint = default(Vector3),
            Collider hitCollider = null)
        {
            // The base class applies the hit first. Then the same damage and penetration go to the
            // equipment manager.
            base.GetDamage(damage, defensePenetration, sender, hitPoint, hitCollider);
            PlayerEquipManager.Instance.ReduceDamage(damage, defensePenetration);
        }

        public static event Action<float, bool> OnHealthChange;
        public static event Action<float, bool> OnHungerChange;
        public static event Action<float, bool> OnThirstChange;
        public static event Action<float, bool> OnEnergyChange;

        public void UpdateUI()
        {
            UpdateBars();
        }

        private void UpdateBars()
        {
            if (OnHealthChange != null)
            {
                // Health and energy always pass true as the flag. Hunger and thirst pass whether
                // they are at or below 10% of max, e.g. 150 of a 1500 hunger max.
                OnHealthChange(Health.Percents, true);
            }
            if (OnHungerChange != null)
            {
                OnHungerChange(Hunger.Percents, IsLowHunger());
            }
            if (OnThirstChange != null)
            {
                OnThirstChange(Thirst.Percents, IsLowWater());
            }
            if (OnEnergyChange != null)
            {
                OnEnergyChange(Energy.Percents, true);
            }
        }

        public bool IsCriticalHealth()
        {
            // Analytics fire only when the critical state flips, so a long stretch at low health
            // sends one event. The return value is computed separately, against 20% of max.
            if (_lastCriticalHealth != (Health.Percents <= .2f))
            {
                _lastCriticalHealth = Health.Percents <= .2f;
                AnalyticsService.SendEvent("Player", "IsCriticalHealth", _lastCriticalHealth.ToString());
            }
            return Health.CurrentValue <= Health.MaxValue * .2f;
        }

        public bool IsCriticalHunger()
        {
            // True only at exactly zero hunger. The cached flag serves both as the analytics edge
            // detector and as the result.
            if (_lastCriticalFood != (Hunger.CurrentValue == 0))
            {
                _lastCriticalFood = Hunger.CurrentValue == 0;
                AnalyticsService.SendEvent("Player", "IsCriticalFood", _lastCriticalFood.ToString());
            }
            return _lastCriticalFood;
        }

        public bool IsLowHunger()
        {
            return Hunger.CurrentValue <= Hunger.MaxValue * .1f;
        }

        /// <summary>
        /// Analytics follow the same edge rule as IsCriticalHunger, on exactly zero thirst.
        /// </summary>
        public bool IsCriticalWater()
        {
            if (_lastCriticalWater != (Thirst.CurrentValue == 0))
            {
                _lastCriticalWater = Thirst.CurrentValue == 0;
                AnalyticsService.SendEvent("Player", "IsCriticalWater", _lastCriticalWater.ToString());
            }
            return Thirst.CurrentValue <= Thirst.CurrentValue * .1f;
        }
        public bool IsLowWater()
        {
            return Thirst.CurrentValue <= Thirst.MaxValue * .1f;
        }
    }

}
