/*
 * Keeps the array of quick-slot inventory records and mirrors each change into two slot UIs, the
 * bar and the inventory view. The array length is QS_LIMIT: a base of two plus bonus slots from
 * equipped armour. A resize keeps existing entries up to the new length and respawns both UIs.
 * Records are added from the context menu and removed when the database deletes them or
 * RemoveQuickSlot(int) is called. The array is saved as record ids, with -1 for empty, and rebuilt
 * from the database on load. Event subscriptions exist only while the component is enabled.
 */
using System.Linq;

using UnityEngine;

using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Singletons;
using static GALMEZA.Patterns.Base;

namespace GALMEZA.Game.QuickSlots
{
    public class QuickSlotsManager : AutoSingletonMonoBehaviour<QuickSlotsManager>
    {
        [SerializeField]
        QuickSlotsUIController _uiController;
        [SerializeField]
        QuickSlotsUIController _inventoryController;

        /// <summary>
        /// Null entries are empty slots. The array stays null until Start or a load creates it.
        /// </summary>
        InventoryRecord[] _awalibleSlots;

        public const int QS_LIMIT_BASE = 2;
        public static int QS_LIMIT
        {
            get { return QS_LIMIT_BASE + QSBonusSlots; }
        }
        /// <summary>
        /// Static, raised and lowered by armour equip events, and reset to 0 in OnDisable.
        /// </summary>
        public static int QSBonusSlots;

        /// <summary>
        /// A record already present is ignored. Otherwise it goes into the first null entry, e.g.
        /// [A, null, B] plus C gives [A, C, B]. When no entry is null, nothing changes.
        /// </summary>
        public void AddQuickSlot(InventoryRecord record)
        {
            if (_awalibleSlots.Contains(record))
                return;

            for (int i = 0; i < _awalibleSlots.Length; i++)
            {
                if (_awalibleSlots[i] == null)
                {
                    _awalibleSlots[i] = record;
                    _uiController.SetRecord(i, record);
                    _inventoryController.SetRecord(i, record);
                    break;
                }
            }
        }

        /// <summary>
        /// Clears every entry holding the record and tells both UIs to clear their matching slot
        /// for each one found.
        /// </summary>
        public void RemoveQuickSlot(InventoryRecord record)
        {
            for (int i = 0; i < _awalibleSlots.Length; i++)
            {
                if (_awalibleSlots[i] == record)
                {
                    _awalibleSlots[i] = null;
                    _uiController.RemoveSlot(record);
                    _inventoryController.RemoveSlot(record);
                }
            }
        }

        /// <summary>
        /// recordIndex must be within the array; otherwise the array access throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void RemoveQuickSlot(int recordIndex)
        {
            Debug.Log(_awalibleSlots.Length + "  " + recordIndex);
            _awalibleSlots[recordIndex] = null;
            _uiController.RemoveSlot(recordIndex);
            _inventoryController.RemoveSlot(recordIndex);
        }

        void Start()
        {
            ResizeAwalibleSlots();
        }

        /// <summary>
        /// Both UIs are despawned before the array is replaced, so they respawn at the new length.
        /// Entries are copied by index up to the shorter length. For example, [A, B, C] shrunk to 2
        /// gives [A, B], and [A, B] grown to 4 gives [A, B, null, null].
        /// </summary>
        public void ResizeAwalibleSlots(InventoryRecord record = null)
        {
            _uiController.DespawnAll();
            _inventoryController.DespawnAll();
            if (_awalibleSlots == null)
            {
                _awalibleSlots = new InventoryRecord[QS_LIMIT];
            }
            else
            {
                var tmp = new InventoryRecord[QS_LIMIT];
                for (int i = 0; i < tmp.Length && i < _awalibleSlots.Length; i++)
                {
                    tmp[i] = _awalibleSlots[i];
                }
                _awalibleSlots = tmp;
            }
            _uiController.SpawnAll(_awalibleSlots);
            _inventoryController.SpawnAll(_awalibleSlots);
        }

        /// <summary>
        /// A null argument clears both UIs and returns without respawning, so they stay empty.
        /// </summary>
        public void SetSlots(InventoryRecord[] records = null)
        {
            _uiController.DespawnAll();
            _inventoryController.DespawnAll();
            if (records == null)
                return;
            // When there is none yet (a load before Start) or the lengths differ, the array is
            // rebuilt at the current limit, so saved slots beyond that limit are cut off.
            if (_awalibleSlots == null || _awalibleSlots.Length != records.Length)
            {
                _awalibleSlots = new InventoryRecord[QS_LIMIT];
            }
            // Saved arrays shorter than the current array leave the remaining entries null, e.g.
            // two saved records with a limit of 3 give [r0, r1, null].
            for (int i = 0; i < records.Length && i < _awalibleSlots.Length; i++)
            {
                _awalibleSlots[i] = records[i];
            }
            _uiController.SpawnAll(_awalibleSlots);
            _inventoryController.SpawnAll(_awalibleSlots);
        }

        /// <summary>
        /// Equipping adds the armour's bonus and unequipping subtracts it. A resize happens only
        /// when that bonus is non-zero; for example, armour with 2 bonus slots raises QS_LIMIT from
        /// 2 to 4.
        /// </summary>
        void OnArmourEquipedHandler(Armour armour, bool state)
        {
            QSBonusSlots += armour.BonusQuickSlots * (state ? 1 : -1);
            if (armour.BonusQuickSlots != 0)
                ResizeAwalibleSlots();
            Debug.LogWarning("[QuickSlotsManager] QS BONUS SLOTS : " + QSBonusSlots);
        }

        void OnEnable()
        {
            SaveController.OnLoad += OnLoadHandler;
            SaveController.OnSave += OnSaveHandler;
            PlayerEquipManager.OnArmourEquiped += OnArmourEquipedHandler;
            ContextMenuUIController.OnChooseItemHandler += AddQuickSlot;
            ContextMenuUIController.OnUseFinished += ResizeAwalibleSlots;
            DataBaseManager.OnRecordDelete += RemoveQuickSlot;
        }

        void OnDisable()
        {
            SaveController.OnLoad -= OnLoadHandler;
            SaveController.OnSave -= OnSaveHandler;
            PlayerEquipManager.OnArmourEquiped -= OnArmourEquipedHandler;
            ContextMenuUIController.OnChooseItemHandler -= AddQuickSlot;
            ContextMenuUIController.OnUseFinished -= ResizeAwalibleSlots;
            DataBaseManager.OnRecordDelete -= RemoveQuickSlot;
            // A later enable starts again from the base limit of two until armour events add
            // bonuses.
            QSBonusSlots = 0;
        }

        const string SAVE_DATA_KEY = "QuickSlots";

        [System.Serializable]
        public sealed class SavedData
        {
            public int[] SaveId;
        }

        /// <summary>
        /// Each entry becomes its record's Id or -1 when empty, e.g. [A (Id 5), null] saves as [5,
        /// -1].
        /// </summary>
        void OnSaveHandler(int id)
        {
            var data = new SavedData
            {
                SaveId = _awalibleSlots.Select(x => x == null ? -1 : x.Id).ToArray()
            };
            var str = XmlSerial.GetXML(data);
            SaveController.WriteKey(SAVE_DATA_KEY, str, id);
        }

        /// <summary>
        /// An empty string or a failed parse logs and returns, leaving the current slots unchanged.
        /// </summary>
        void OnLoadHandler(int id)
        {
            var str = SaveController.GetKey<string>(SAVE_DATA_KEY);
            if (string.IsNullOrEmpty(str))
            {
                Debug.Log($"[QuickSlotsManager] Load : empty str");
                return;
            }
            var loadedData = XmlSerial.GetObjectFromXML<SavedData>(str);
            if (loadedData == null)
            {
                Debug.LogError("[QuickSlotsManager]  loadedData == null");
                return;
            }
            var records = new InventoryRecord[loadedData.SaveId.Length];
            for (int i = 0; i < loadedData.SaveId.Length; i++)
            {
                // -1 marks an empty slot, so that entry stays null in the rebuilt array.
                if (loadedData.SaveId[i] == -1)
                    continue;
                records[i] = DataBaseManager.GameDataBase.GetRecord<InventoryRecord>((x) => x.Id == loadedData.SaveId[i]);
            }
            SetSlots(records);
        }
    }
}
