/*
 * Holds a farm plot that grows a crop over one minute. Use opens the farm inventory and makes this
 * plot the static ActiveFarm, the one plot subscribed to FarmUIController.OnItemMoved. Moving an
 * item there calls InitializeFarm, which shows a pooled countdown canvas and saves the deadline
 * under FARM_KEY plus the InstanceSave handler id. Each PlayerStats.OnPlayerUpdate refreshes the
 * countdown until it ends, when the sibling DropBase is made pickable. After its loot is taken,
 * OnStateEnter deletes the saved key. FarmSaveData bundles an instance id, a grow time and a seed
 * id.
 */
using DG.Tweening;
using GALMEZA.Game.Person;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.SaveManager;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using GALMEZA.Game.UI;
using GALMEZA.Base.Sound;
using GALMEZA.Patterns;
using GALMEZA.Game.Farm.UI;
using GALMEZA.Services.Analytics;
using System;

namespace GALMEZA.Game.Interact.Farm
{
    public class FarmSaveData
    {
        public int InstanceId;
        public DateTime GrowTime;
        public int SeedId;

        /// <summary>
        /// Returns true whatever the field values are.
        /// </summary>
        public bool IsGrowing 
        {
            get 
            {
                return true;
            }
        }
    }
}

namespace GALMEZA.Game.Interact.Farm
{
    public class FarmInteractable : InteractableBase
    {
        public DropBase _dropBase;
        /// <summary>
        /// Static backing field for ActiveFarm, shared by every plot.
        /// </summary>
        public static FarmInteractable _activeFarm;

        public GameObject worldTimeCanvas;
        [SerializeField]
        SimpleWorldCanvas _canvas;

        public const string FARM_KEY = "FARMING_TIME";

        public DateTime _growTime;
        public override IconPath IconName => IconPath.Plant;

        /// <summary>
        /// The plot is usable for planting only while its DropBase is not pickable, so a grown crop
        /// is taken through the DropBase instead.
        /// </summary>
        public override bool IsActive => gameObject.activeInHierarchy && !DropBase.IsPickupAble;

        public override float InteractTime => 0.25f;

        public override string MenuName => "Plant";

        public override void Use()
        {
            OpenInventory();
        }

        public DropBase DropBase
        {
            get
            {
                if (_dropBase == null)
                {
                    _dropBase = GetComponent<DropBase>();
                }
                if (_dropBase == null)
                {
                    _dropBase = gameObject.AddComponent<DropBase>();
                }
                return _dropBase;
            }
        }


        [SerializeField]
        InstanceSave _instanceSave;
        public void OpenInventory()
        {
            var farm = GameUIManager.Instance.SetActiveController<PlayerCanvasUIController>().
            SetActiveController<InventoryMenuUIController>().
            SetActiveController<FarmUIController>();
            
            farm.Initialize("Seeds");
            // The slot is offered as open only when nothing is growing yet.
            farm.SpawnSlot(!IsGrowing); 
            ActiveFarm = this;
        }

        public static FarmInteractable ActiveFarm
        {
            get { 
                return _activeFarm; 
            }

            // Switching to another plot or to null removes the previous plot's handler, and a new
            // non-null plot gets its handler added. Assigning the current plot again changes
            // nothing, so its handler is not added twice this way.
            set
            {

                if(value == null || value != _activeFarm)
                {
                    if(_activeFarm != null)
                    {
                        Debug.Log("Farm Unscribe");
                        FarmUIController.OnItemMoved -= _activeFarm.InitializeFarm;
                    }
                }

                if (value != null && value != _activeFarm)
                {
                    Debug.Log("Farm Subscribe");
                    FarmUIController.OnItemMoved += value.InitializeFarm;
                }

                _activeFarm = value; 
            }
        }

        [ContextMenu("InitializeFarm")]
        public void InitializeFarm()
        {
            Debug.Log("InitializeFarm");
            ActiveFarm.InitializePlant();
            ActiveFarm.SetTime();
        }

        public void OnEnable()
        {
            GALMEZA.Patterns.Base.SetLayer(gameObject, 29);
            // OnDisable stopped the countdown of a plant already shown, so it goes on from here.
            if (_canvas && IsGrowing)
            {
                PlayerStats.OnPlayerUpdate += UpdateProgress;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            CheckSavedData();
        }

        public override void OnStateEnter()
        {
            if (DropBase.DontDestroyOnUse && !DropBase.IsPickupAble)
            {
                AnalyticsService.SendEvent("Farm", "Pickuped");
                Delete();
            }
        }

        public void OnDisable()
        {
            PlayerStats.OnPlayerUpdate -= UpdateProgress;
        }

        /// <summary>
        /// Through the GrowTime setter, this saves a deadline one minute ahead and makes IsGrowing
        /// true.
        /// </summary>
        public void SetTime()
        {
            GrowTime = TimeManager.CurrentDateTime.AddMinutes(1);
        }


        /// <summary>
        /// Checks the serialized field directly, so a plot without an assigned InstanceSave
        /// restores nothing.
        /// </summary>
        public void CheckSavedData()
        {
            if (_instanceSave && IsGrowing)
            {
                InitializePlant();
            }
        }

        /// <summary>
        /// Each call adds UpdateProgress to PlayerStats.OnPlayerUpdate. The handler removes itself
        /// once the crop is grown, and OnDisable removes it too.
        /// </summary>
        public void InitializePlant()
        {

            if (_canvas == null)
            {
                var g = SmartPool.Instance.Spawn(worldTimeCanvas, transform.position, Quaternion.identity);
                g.transform.SetParent(transform);
                _canvas = g.GetComponent<SimpleWorldCanvas>();
                _canvas.Init(Camera.main);
            }
            _canvas.gameObject.SetActive(true);
            PlayerStats.OnPlayerUpdate += UpdateProgress;
        }

        public void UpdateProgress()
        {

            // There is no IsGrowing check here, so this depends on being subscribed only while a
            // deadline is saved.
            var span = GrowTime - TimeManager.CurrentDateTime;

            if (span.TotalSeconds > 0)
            {


                // Example: with 15 seconds left, the text shows 00:00:15 and the fill is 1 - 15/60
                // = 0.75.
                var str = span.ToString().Split('.')[0];
                _canvas.SetText(str);
                // The fill is scaled against the grow time of one minute.
                _canvas.SetFill(1f - ((float)span.TotalSeconds) / 60f);
            }
            else
            {

                // The key stays saved here; it is deleted only after the crop is picked up,
                // through OnStateEnter.
                _canvas.SetText("Grown!");
                PlayerStats.OnPlayerUpdate -= UpdateProgress;
                DropBase.Initialize(string.Empty, true);
                DropBase.DontDestroyOnUse = true;
                DropBase.IsPickupAble = true;
            }

        }

        /// <summary>
        /// Persisted as text and parsed back on first read while the cached value is still default.
        /// </summary>
        public DateTime GrowTime
        {
            get
            {
                if(_growTime == default(DateTime))
                {
                    _growTime = DateTime.Parse(SaveController.GetKey<string>(FARM_KEY + _instanceSave.HandlerId,SaveController.GlobalSaveId));
                }

                return _growTime;
            }
            set
            {
                _growTime = value;
                SaveController.WriteKey(FARM_KEY + InstanceSave.HandlerId, value.ToString(), SaveController.GlobalSaveId);
            }
        }

        public bool IsGrowing
        {
            get
            {
                return SaveController.HasKey(FARM_KEY + InstanceSave.HandlerId,SaveController.GlobalSaveId);
            }
        }

        /// <summary>
        /// Hides the canvas and removes the key, ending IsGrowing so the next Use offers an open
        /// slot.
        /// </summary>
        void Delete()
        {
            if (_canvas)
            {
                _canvas.gameObject.SetActive(false);
            }
            SaveController.DeleteKey(FARM_KEY + InstanceSave.HandlerId, SaveController.GlobalSaveId);
        }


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
    }
}
