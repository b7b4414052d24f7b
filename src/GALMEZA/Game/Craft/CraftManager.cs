/*
 * Runs timed crafts for the player's hand and for each workbench, allowing one craft per station.
 * StartCraft takes the resources, stores a CraftingData on the current station (the hand field or
 * the active workbench's WorkbenchData), saves it and starts the Craft coroutine, which drives the
 * progress panel until the end time passes. TakeCrafted then moves the results into the inventory,
 * CancelCraft refunds the resources, and AccelerateCraft spends SOFT currency to move the end time
 * earlier. ActiveWorkbench and ActiveCraftingData route every read and write to the current
 * station, so switching workbenches changes which saved craft the panel shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Craft.UI;
using GALMEZA.Game.DataBase;
using GALMEZA.Portable.Singletons;
using GALMEZA.Game.Person.Level;
using GALMEZA.Game.Tips;
using GALMEZA.Game.UI;
using UnityEngine;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA;
using GALMEZA.Game.Craft;

namespace GALMEZA.Game.Craft
{
    /// <summary>
    /// A single craft's saved state: its recipe pivots and resource records, the multiplier, and
    /// the start and end times. Only the filling constructor sets IsInited, so data built with the
    /// empty constructor does not count as a craft until its fields are filled, for example by
    /// loading.
    /// </summary>
    [Serializable]
    public class CraftingData
    {
        public DateTime StartTime;
        public DateTime EndTime;
        public CraftPivot[] CraftingPivots;
        public CraftRecord[] Records;
        public int Multiplier;
        public bool IsInited;

        public CraftingData(CraftPivot[] pivots, int _multiplier, DateTime currenTime, CraftRecord[] records)
        {
            CraftingPivots = pivots;
            Multiplier = _multiplier;
            Records = records;
            StartTime = currenTime;
            // Only the first pivot's Time sets the duration, scaled by the multiplier: Time 30
            // with multiplier 2 ends 60 seconds after the start. An empty pivots array throws
            // here.
            EndTime = currenTime.AddSeconds(pivots[0].Time*_multiplier);
            IsInited = true;
        }

        public CraftingData() { }

        public TimeSpan DeltaTime
        {
            get { return EndTime - StartTime; }
        }

        /// <summary>
        /// Remaining time against the game clock; it becomes negative once the end time has passed.
        /// </summary>
        public TimeSpan CurrentDeltaTime
        {
            get { return EndTime - TimeManager.CurrentDateTime; }
        }

        public float Progress
        {
            // Elapsed time over total time, i.e. (now - StartTime) / (EndTime - StartTime): 15
            // seconds into a 60-second craft gives 0.25. A zero duration yields NaN or infinity,
            // and either one ends the Craft loop at once.
            get { return (float)((DeltaTime - CurrentDeltaTime).TotalSeconds / DeltaTime.TotalSeconds); }
        }

        public override string ToString()
        {
            return string.Format("StartTime: {0} ; EndTime: {1}; IsInited:{2} ; CraftingPivots.Lenght: {3}", StartTime, EndTime, IsInited,
                CraftingPivots == null ? 0 : CraftingPivots.Length);
        }

    }
    public class CraftManager : GALMEZA.Patterns.Singleton<CraftManager>
    {
        #region Events
        /// <summary>
        /// Событие завершения крафта.
        /// </summary>
        public static event System.Action OnCraftFinished;
        /// <summary>
        /// Событие каждый раз при взятии крафта.
        /// </summary>
        public static event System.Action OnTakeItem;

        /// <summary>
        /// Raised only by ChangeMultiplier, with the new value; setting CurrentMultiplier directly
        /// raises nothing.
        /// </summary>
        public static event System.Action<int> OnMultiplierChange;
        #endregion

        /// <summary>
        /// Set UI Controllers.
        /// </summary>
        [SerializeField]
        public CraftRecepiesUIController RecepiesUiController;
        /// <summary>
        /// Set UI Controllers.
        /// </summary>
        [SerializeField]
        public CraftPanelUIController PanelUiController;

        /// <summary>
        /// Null means crafting by hand; otherwise this is the station whose WorkbenchData holds the
        /// active craft.
        /// </summary>
        GameWorkbench _activeWorkbench;
        /// <summary>
        /// Корутина для активного крафта.
        /// </summary>
        IEnumerator _crafting;
        /// <summary>
        /// Holds the hand craft only; workbench crafts are kept on each GameWorkbench.
        /// </summary>
        CraftingData _craftingData;
        /// <summary>
        /// Save key of the hand craft; a workbench's key appends its InstanceSave.HandlerId to
        /// this.
        /// </summary>
        public const string SAVE_DATA_KEY = "CACHED_CRAFT_DATA";

        int _multiplier = 1;

        #region MONO

        public void Start()
        {
            // Clears the HUD craft badge at start.
            GameUIManager.Instance.GetController<GameCanvasUIController>().GetController<HudMenuUIContoller>().Craft.Indicate(null);
        }

        /// <summary>
        /// Subscriptions mirror OnDisable, so a workbench's Use reaches this manager only while the
        /// manager is enabled.
        /// </summary>
        public void OnEnable()
        {
            PlayerLevelManager.OnPlayerLevelUp += UpdateGameUI;
            SaveController.OnSave += OnSaveHandler;
            SaveController.OnLoad += OnLoadHandler;
            GameWorkbench.OnSetActive += SetActiveWorkbench;
        }

        public void OnDisable()
        {
            PlayerLevelManager.OnPlayerLevelUp -= UpdateGameUI;
            SaveController.OnSave -= OnSaveHandler;
            SaveController.OnLoad -= OnLoadHandler;
            GameWorkbench.OnSetActive -= SetActiveWorkbench;
        }

        #endregion

        #region PROPS

        public GameWorkbench ActiveWorkbench
        {
            get { return _activeWorkbench; }
            set
            {
                _activeWorkbench = value;
                // Switching workbench resumes its saved craft, including the multiplier, or stops
                // the running one and resets the panel to recipe selection.
                if (HasActiveCraft)
                {
                    CurrentMultiplier = ActiveCraftingData.Multiplier;
                    PanelUiController.SetCraftInfo(ActiveCraftingData.CraftingPivots);
                    StartCraftCoroutine(ActiveCraftingData);
                }
                else
                {
                    // The previous station's craft stops driving the panel; it resumes when that
                    // station is active again.
                    if (_crafting != null) StopCoroutine(_crafting);
                    _crafting = null;
                    CurrentMultiplier = 1;
                    PanelUiController.SetCraftInfo(null);
                }
                // Recipe slots are rebuilt with argument 0 on every switch, whether or not a craft
                // is running.
                RecepiesUiController.CreateSlots(0);
            }
        }

        #endregion

        /// <summary>
        /// Handler for GameWorkbench.OnSetActive: it opens the player canvas and the crafting menu,
        /// then makes the used station active.
        /// </summary>
        public void SetActiveWorkbench(GameWorkbench gwb)
        {
            GameUIManager.Instance
                .SetActiveController<PlayerCanvasUIController>(true)
                .SetActiveController<CraftingMenuUIController>(true);
            ActiveWorkbench = gwb;
        }

        /// <summary>
        /// Обновляеи UI для персонажа если требуется.
        /// </summary>
        /// <param name="level"></param>
        public void UpdateGameUI(int level)
        {
            // Counts the recipes unlocked exactly at this level. With 5 recipes at level 3 or
            // below and 4 at level 2 or below, delta is 1 and the badge shows "1"; when no recipe
            // is new, passing null clears the badge.
            int delta = GetAvalibleRecepiesByLevel(level).Count - GetAvalibleRecepiesByLevel(level - 1).Count;
            if (GameUIManager.Instance)
            {
                GameUIManager.Instance.GetControllerRecursive<HudMenuUIContoller>().Craft.Indicate(delta > 0 ? delta.ToString():null);
            }
            // Slots are rebuilt only when something new has unlocked.
            if (delta > 0)
            {
                RecepiesUiController.CreateSlots();
            }
        }

        /// <summary>
        /// Getting all recepies;
        /// </summary>
        /// <returns></returns>
        public List<CraftPivot> GetAllRecepies()
        {
            return DataBaseManager.BalanceDataBase.GetCachedTableOrCreate<CraftPivot>().ToList();
        }

        /// <summary>
        /// Getting available recepies by arg;
        /// Variants: 0 - Hand; 1 - Campfire; 2 - Workbench;
        /// </summary>
        /// <returns></returns>
        public List<CraftPivot> GetAvalibleRecepies(int wbType = 0)
        {
             List<CraftPivot> list =
                DataBaseManager.BalanceDataBase.GetRecords<CraftPivot, CraftPivot>(x => x.WorkbenchType == wbType).ToList();
            return list;
        }

        /// <summary>
        /// Getting available recepies by player level;
        /// </summary>
        /// <param name="playerLevel"></param>
        /// <returns></returns>
        public List<CraftPivot> GetAvalibleRecepiesByLevel(int playerLevel = 100)
        {
            // Includes every recipe whose PlayerLevel is at or below the given level; when no
            // level is passed, 100 is the upper bound.
            List<CraftPivot> list =
                DataBaseManager.BalanceDataBase.GetRecords<CraftPivot, CraftPivot>(x => x.PlayerLevel <= playerLevel).ToList();
            return list;
        }
        #region Actions With Times
        /// <summary>
        /// Извлекаем текущий множитель
        /// </summary>
        public int CurrentMultiplier
        {
            get { return _multiplier; }
            set { _multiplier = Mathf.Clamp(value, 1, value); }
        }

        public int ChangeMultiplier(int delta)
        {
            // The multiplier never drops below 1: at 1, a delta of -1 gives 0, which is raised
            // back to 1 before listeners are told.
            _multiplier += delta;
            if (_multiplier < 1)
            {
                _multiplier = 1;
            }
            if (OnMultiplierChange != null)
            {
                OnMultiplierChange(_multiplier);
            }
            return _multiplier;
        }

        /// <summary>
        /// Прерываем понятное дело, крафт.
        /// </summary>
        public void CancelCraft()
        {
            if (_crafting == null)
            {
                Debug.LogError("Craft Not Started");
                return;
            }
            StopCoroutine(_crafting);
            if (ActiveCraftingData != null)
            {
                // Forshlag возвращаем перед отменой, но даем менять множитель :)
                DiscardResources(ActiveCraftingData.Records, ActiveCraftingData.Multiplier, true);
                // The station or hand slot is cleared and its save key deleted, so a cancelled
                // craft is not restored on load.
                if(_activeWorkbench)
                {
                    _activeWorkbench.WorkbenchData = null;
                    DeleteData(SAVE_DATA_KEY + ActiveWorkbench.InstanceSave.HandlerId);
                }
                else
                {
                    _craftingData = null;
                    DeleteData(SAVE_DATA_KEY);
                }
               
            }
            ActiveCraftingData = null;
            _crafting = null;
            // The panel returns to recipe selection even when there was no craft data to refund.
            PanelUiController.SetState(CraftPanelUIController.CraftStates.Recipie);
        }

        /// <summary>
        /// Проверяем доступен ли вообще какой то крафт.
        /// </summary>
        /// <param name="pivots">Набор из пивотов, производит любую проверку.</param>
        /// <param name="craftRecords">Требуемые ингредиенты.</param>
        public CanCraftResult CanCraft(CraftPivot[] pivots, CraftRecord[] craftRecords)
        {
            return CanCraftResult.Yes;
        }

        public enum CanCraftResult
        {
            Yes,
            Resources,
            Workbench,
            PlayerLevel
        }

        /// <summary>
        /// Проверяет, хватает ли ресурсов в базе.
        /// </summary>
        /// <param name="craftRecords"></param>
        /// <param name="multiplier"></param>
        public static bool HasEnoughResources(CraftRecord[] craftRecords, int multiplier = 1)
        {
            // Every record must be covered at the multiplier: needing 3 of a resource with
            // multiplier 2 requires a count of at least 6. A missing inventory record fails the
            // check, and an empty recipe passes.
            foreach (var craftRecord in craftRecords)
            {
                var record = DataBaseManager.GameDataBase.GetRecord<InventoryRecord, InventoryRecord>(rec => rec.Id == craftRecord.ResourceId);
                if (record == null || record.Count < craftRecord.ResourceCount*multiplier)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Забирает ресурсы, тоесть достает их из базы.
        /// </summary>
        /// <param name="craftRecords"></param>
        /// <param name="multiplier"></param>
        public static void DiscardResources(CraftRecord[] craftRecords, int multiplier, bool isAdd = false)
        {
            foreach (var craftRecord in craftRecords)
            {
                var record = DataBaseManager.GameDataBase.GetRecord<InventoryRecord, InventoryRecord>(rec => rec.Id == craftRecord.ResourceId);
                if (record != null)
                {
                    // isAdd flips the sign: with 3 per craft, multiplier 2 and isAdd true, 6 is
                    // added back instead of removed. Resources with no inventory record are
                    // skipped.
                    record.Count -= craftRecord.ResourceCount * multiplier *(isAdd?-1:1);
                }
            }
        }

        /// <summary>
        /// Starts the selected recipe at the current multiplier: its resources are taken, the
        /// craft is stored, saved under the hand or workbench key, and run.
        /// </summary>
        public void StartCraft(CraftPivot[] pivots)
        {
            // Ingredients come from the first pivot's RecepieId, just as the duration comes from
            // the first pivot.
            var records = DataBaseManager.BalanceDataBase.GetRecords<CraftRecord, CraftRecord>(x => x.RecepieId == pivots[0].RecepieId);
            // One craft per station: a running craft or a shortfall shows a tip and leaves
            // everything unchanged.
            if (HasActiveCraft || !HasEnoughResources(records, CurrentMultiplier))
            {
                AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip(HasActiveCraft ? "Craft is in progress!" : "Not enought resources!");
                return;
            }
            // Resources are taken at the current multiplier, and CancelCraft later refunds them
            // using the stored Multiplier.
            DiscardResources(records, CurrentMultiplier);
            ActiveCraftingData = new CraftingData(pivots, CurrentMultiplier, TimeManager.CurrentDateTime, records);
            SaveData(_activeWorkbench ? SAVE_DATA_KEY + _activeWorkbench.InstanceSave.HandlerId : SAVE_DATA_KEY, ActiveCraftingData);
            StartCraftCoroutine(ActiveCraftingData);
        }

        /// <summary>
        /// Проверяем, можно ли запускать крафт.
        /// Запускать в синглтоне, обрабатывает корутину для Workbenchей.
        /// </summary>
        /// <param name="data"></param>
        public void StartCraftCoroutine(CraftingData data)
        {
            Debug.Log("[CraftManager] -> StartCraftCoroutine " + data);
            // A coroutine left over from another station is stopped and the panel reset before the
            // new one starts; the new Craft call sets the panel to progress before its first
            // yield.
            if (_crafting != null)
            {
                StopCoroutine(_crafting);
                _crafting = null;
                PanelUiController.SetState(CraftPanelUIController.CraftStates.None);
            }
            _crafting = Craft(data);
            StartCoroutine(_crafting);
        }

        /// <summary>
        /// Начинаем крафт, если тут нету даты то проблема в родительском классе.
        /// </summary>
        /// <param name="data">Крафтовые</param>
        /// <returns></returns>
        public IEnumerator Craft(CraftingData data = null)
        {
            if (data == null)
            {
                Debug.LogWarning("[CraftManager] -> Craft  With Null Data");
                yield break;
            }
            // Rebinds the data to whichever station is active, so a resumed workbench craft stays
            // on that workbench.
            ActiveCraftingData = data;
            Debug.Log("[CraftManager] -> CraftProgress: " + data.IsInited);
            PanelUiController.SpawnResults(data.CraftingPivots);
            PanelUiController.SetState(CraftPanelUIController.CraftStates.Progress);
            //В тупую while, Time.Time не всегда коррекктен.
            while (data.Progress < 1)
            {
                // Passes the remaining seconds and the full unaccelerated duration; for example,
                // 20 seconds left of a 30-second pivot at multiplier 2 gives (20, 60).
                PanelUiController.craftProgressController.UpdateCraftProgress(data.CurrentDeltaTime.TotalSeconds, data.CraftingPivots.First().Time*data.Multiplier);
                yield return null;
            }
            PanelUiController.SetState(CraftPanelUIController.CraftStates.Take);
            if (OnCraftFinished != null)
            {
                OnCraftFinished();
            }
            // Cleared on completion so that Cancel and Accelerate see no running coroutine; the
            // craft data stays until TakeCrafted.
            _crafting = null;
        }

        /// <summary>
        /// Действия после окончания крафта.
        /// </summary>
        public void TakeCrafted()
        {
            if(ActiveCraftingData == null)
            {
                Debug.LogError("[CraftManager]Try to take null item;");
                return;
            }
            CraftPivot[] pivs = ActiveCraftingData.CraftingPivots;
            // One inventory record per pivot, each holding the pivot's ResultCount times the
            // multiplier.
            InventoryRecord[] records = new InventoryRecord[pivs.Length];
            for (int i = 0; i < records.Length; i++)
            {
                records[i] = new InventoryRecord
                {
                    Count = pivs[i].ResultCount*ActiveCraftingData.Multiplier,
                    Id = pivs[i].ResultId,
                    Name = DataBaseManager.IdToName(pivs[i].ResultId)
                };
                Services.Analytics.AnalyticsService.SendEvent("Craft", "Finished", records[i].Name,
                    Services.Analytics.GA_ContentGroup.None);
            }
            // The returned list is treated as what did not fit: an empty list finishes the craft,
            // and a non-empty one keeps it open with a full-inventory tip.
            List <InventoryRecord> extraRecords = GALMEZA.Patterns.Singleton<DataBaseManager>.Instance.AddInventoryRecords(records.ToList());

            if(extraRecords.Count == 0)
            {
                // Если ничего нету больше, то удаляем крафтовые данные и сетаем UI.
                if(_activeWorkbench)
                {
                    DeleteData(SAVE_DATA_KEY + ActiveWorkbench.InstanceSave.HandlerId);
                }
                else
                {
                    DeleteData(SAVE_DATA_KEY);
                }
                ActiveCraftingData = null;
                if (OnTakeItem != null)
                {
                    OnTakeItem();
                }
                
                PanelUiController.SetState(CraftPanelUIController.CraftStates.Recipie);
            }
            else
            {
                //Если остались крафты, то оставляем только их, и перетворяем UI.
                AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip("Inventory is full!", 3f, 0);
                // Keeps only the pivots whose result id is among the returned records, so the
                // panel shows only what is still waiting.
                ActiveCraftingData.CraftingPivots = ActiveCraftingData.CraftingPivots.Where(x => extraRecords.FirstOrDefault(z => z.Id == x.ResultId) != null).ToArray();
                PanelUiController.SpawnResults(ActiveCraftingData.CraftingPivots);
            }
            // Uses pivs, the pivot array read before any filtering, so the info panel still shows
            // the whole recipe.
            PanelUiController.SetCraftInfo(pivs);
        }

        public void AccelerateCraft()
        {
            // The player's whole SOFT balance is the most that can be spent, at one unit per
            // second removed.
            int cost = Wallet.GetCurrency("SOFT");
            if (cost == 0)
            {
                Shop.ShopManager.SetSoftError();
                return;
            }
            if (_crafting == null)
            {
                Debug.LogError(" AccelerateCraft (_crafting == null) ");
                return;
            }
            StopCoroutine(_crafting);
            _crafting = null;
            Debug.Log("TOTAL SEC: " + ActiveCraftingData.CurrentDeltaTime.TotalSeconds);
            // Two cases, e.g. with a balance of 100: with 250 seconds left, the end moves 100
            // seconds earlier and 100 is spent, leaving 150; with 40 seconds left, 40 is spent and
            // the end is set to now, which finishes the craft.
            if (ActiveCraftingData.CurrentDeltaTime.TotalSeconds > cost)
            {
                Services.Analytics.AnalyticsService.SendEvent("Craft", "Acceleration: ", cost, Services.Analytics.GA_ContentGroup.None);
                ActiveCraftingData.EndTime = ActiveCraftingData.EndTime.AddSeconds(-cost);
                Wallet.Spend("SOFT", cost);
            }
            else
            {
                Services.Analytics.AnalyticsService.SendEvent("Craft", "Acceleration: ", (int)ActiveCraftingData.CurrentDeltaTime.TotalSeconds, Services.Analytics.GA_ContentGroup.None);
                Wallet.Spend("SOFT", Mathf.Abs((int)ActiveCraftingData.CurrentDeltaTime.TotalSeconds));
                ActiveCraftingData.EndTime = ActiveCraftingData.EndTime.AddSeconds(-ActiveCraftingData.CurrentDeltaTime.TotalSeconds);
            }
            // The new end time is saved as the start saved the craft, since a station's craft is
            // written nowhere else.
            SaveData(_activeWorkbench ? _activeWorkbench.SAVE_PATH : SAVE_DATA_KEY, ActiveCraftingData);
            // Restarts Craft directly rather than through StartCraftCoroutine, so the panel is not
            // reset to None first.
            _crafting = Craft(ActiveCraftingData);
            StartCoroutine(_crafting);

        }

        /// <summary>
        /// Данные активного крафта.
        /// </summary>
        public CraftingData ActiveCraftingData
        {
            // Uses Unity's null comparison, so a destroyed workbench also routes to the hand data.
            get { return ActiveWorkbench != null ? ActiveWorkbench.WorkbenchData : _craftingData; }
            set {
                if (ActiveWorkbench != null)
                {
                    ActiveWorkbench.WorkbenchData = value;
                }
                else {
                    _craftingData = value;
                }
            }
        }
        /// <summary>
        /// Существует ли активный крафт.
        /// </summary>
        public bool HasActiveCraft { get { return ActiveCraftingData != null && ActiveCraftingData.IsInited; } }

        #endregion

        #region SAVE AND LOAD

        /// <summary>
        /// Сохраняем.
        /// </summary>
        /// <param name="id"></param>
        void OnSaveHandler(int id)
        {
            // Writes only the hand craft; workbench crafts are saved when they are started or
            // accelerated.
            SaveData(SAVE_DATA_KEY, _craftingData);
        }

        void SaveData(string key, CraftingData data)
        {
            // Null writes nothing, so an existing key is neither overwritten nor removed; only
            // DeleteData removes a key.
            if (data == null)
            {
                return;
            }
            string saveString = GALMEZA.Patterns.Base.XmlSerial.GetXML(data);
            SaveController.WriteKey(key, saveString, SaveController.GlobalSaveId);
        }

        void DeleteData(string key)
        {
            SaveController.DeleteKey(key, SaveController.GlobalSaveId);
        }

        void OnLoadHandler(int id)
        {
            // Restores only the hand craft; each workbench reloads its own craft in Start.
            _craftingData = LoadData(SAVE_DATA_KEY);
        }

        public CraftingData LoadData(string key)
        {
            string saveString = SaveController.GetKey<string>(key, SaveController.GlobalSaveId);
            // A missing or empty key means there is no saved craft.
            if(string.IsNullOrEmpty(saveString))
            {
                return null;
            }
            return GALMEZA.Patterns.Base.XmlSerial.GetObjectFromXML<CraftingData>(saveString);
        }
        #endregion

    }
}
