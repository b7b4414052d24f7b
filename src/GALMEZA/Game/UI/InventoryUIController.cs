/*
 * Lists the player's inventory records as pooled slots, filtered by the category in lastType, with
 * a trailing tile that shows used slots against the limit and opens the shop. CreateSlots rebuilds
 * the list from scratch, while UpdateSlots reuses existing slots by index. OnEnable rebuilds and
 * subscribes to database, chest, farm, equip and use events, and OnDisable removes the same
 * handlers. Clicking a slot stores it in the static ActiveSlot, whose setter raises OnSetActive to
 * toggle the destroy button, and inserts a row of five pooled tiles with an item description after
 * the clicked slot's group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Chests;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Farm.UI;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Patterns;
using GALMEZA.Portable;
using GALMEZA.Portable.Ads;
using GALMEZA.Portable.Confirmation;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using GALMEZA.Analitytics;
using GALMEZA.Game.Loader.Bundle;
using GALMEZA.Game.Quests.Tree.Controllers;
using GALMEZA.Game.Tutorials;
using GALMEZA.Patterns.Command;

namespace GALMEZA.Game.UI
{
    public class InventoryUIController : UIController
    {
        // Export Dependencies
        [SerializeField]
        private GameObject _destroyButton;

        [SerializeField]
        private Transform _rootTransform;

        [SerializeField]
        private GameObject _slotPrefab;

        [SerializeField]
        private GameButtonGroup _buttonGroup;

        // Private
        private static SimpleUISlot _activeSlot;

        /// <summary>
        /// Category filter kept between rebuilds; 0 means all categories.
        /// </summary>
        public int lastType;
        private readonly List<SimpleUISlot> _inventorySlots = new List<SimpleUISlot>();
        public Sprite plusSprite;
        /// <summary>
        /// Every tile spawned for the info row, padding included, so DespawnInfoSlot can return
        /// them all; 5 is only the starting capacity.
        /// </summary>
        private readonly List<GameObject> spawnedInfoSlot = new List<GameObject>(5);
        public GameObject infoSlot;
        public GameObject emptySlot;

        public static SimpleUISlot ActiveSlot
        {
            get { return _activeSlot; }
            // Raises OnSetActive on every assignment, even when the value is unchanged or null.
            set
            {
                _activeSlot = value;

                if(OnSetActive != null) OnSetActive(value);
            }
        }

        /// <summary>
        /// Rebuilds with the last category before subscribing, so reopening the panel shows fresh
        /// data.
        /// </summary>
        public void OnEnable()
        {
            CreateSlots(lastType);
            OnSetActive += ListenDestroyButton;
            Chests.ChestController.OnChestUpdate += ListenChestUpdate;
            FarmUIController.OnItemMoved += ListenItemMoved;
            PlayerEquipManager.OnEquipedRecord += UpdateOnUnequip;
            ContextMenuUIController.OnUseFinished += UpdateOnUse;
            DataBaseManager.OnGetDrop += UpdateOnGetDrop;
            DataBaseManager.OnRecordDelete += ListenRecordDelete;
        }

        public void OnDisable()
        {
            OnSetActive -= ListenDestroyButton;
            ChestController.OnChestUpdate -= ListenChestUpdate;
            FarmUIController.OnItemMoved -= ListenItemMoved;
            PlayerEquipManager.OnEquipedRecord -= UpdateOnUnequip;
            ContextMenuUIController.OnUseFinished -= UpdateOnUse;
            DataBaseManager.OnGetDrop -= UpdateOnGetDrop;
            DataBaseManager.OnRecordDelete -= ListenRecordDelete;
        }

        /// <summary>
        /// Shows the destroy button only while a slot is selected; does nothing when no button is
        /// assigned.
        /// </summary>
        public void ListenDestroyButton(SimpleUISlot activeSlot)
        {
            if (!_destroyButton)
                return;

            _destroyButton.SetActive(activeSlot != null);
        }

        /// <summary>
        /// The selection is dropped first, so the info row is despawned before the slots are
        /// refilled.
        /// </summary>
        public void ListenRecordDelete(InventoryRecord armour)
        {
            SetActiveSlot((SimpleUISlot) null);
            UpdateSlots();
        }

        public void UpdateOnGetDrop(List<InventoryRecord> list)
        {
            CreateSlots(lastType);
        }

        /// <summary>
        /// Rebuilds only when the reported record is null; other equip changes leave the list
        /// alone.
        /// </summary>
        public void UpdateOnUnequip(IEquipable armour, InventoryRecord state)
        {
            if (state == null)
                CreateSlots(lastType);
        }

        public void UpdateOnUse(InventoryRecord ir)
        {
            CreateSlots(lastType);
        }

        public void ListenItemMoved()
        {
            UpdateSlots();
            SetActiveSlot((SimpleUISlot) null);
        }

        public void ListenChestUpdate(ChestBase chest)
        {
            UpdateSlots();
            SetActiveSlot((SimpleUISlot) null);
        }

        public static event Action<SimpleUISlot> OnSetActive;

        /// <summary>
        /// Records are grouped by Id / 1000000: type t matches Ids where that equals 10 + t, so
        /// type 2 takes 12,000,000 to 12,999,999, and type 0 takes everything.
        /// </summary>
        public void CreateSlots(int type)
        {
            ClearSlots();
            lastType = type;

            var items =
                DataBaseManager.GameDataBase.GetRecords<InventoryRecord, InventoryRecord>(
                    x => x.Id / 1000000 == (10 + type) || type == 0);

            if (items == null)
            {
                Debug.LogWarning("There is No Inventroy Records. ");
                return;
            }

            foreach (var record in items)
            {
                if (record == null)
                    continue;

                // Only unequipped copies are listed: Count 3 with EquipedCount 1 shows "2", and a
                // record that is fully equipped gets no slot.
                int count = record.Count - record.EquipedCount;
                if (count <= 0)
                    continue;

                var spawned = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(_slotPrefab, _rootTransform, Vector3.one);

                var slot = spawned.GetComponent<SimpleUISlot>();
                _inventorySlots.Add(slot);
                slot.Clear();
                slot.Init($"{count}", DataBaseManager.ToSprite(record.Id), Color.white);
                // slot is declared inside the loop, so each callback selects its own slot.
                slot.SetCallback(
                (obj) =>
                  {
                      ActiveSlot = slot;
                      CreateInfoSlot(slot);
                  }, record);

                // A tier above 0 adds a border drawn for that tier.
                int tir = UltimateDataService.ToItemTir(record.Id);
                if (tir > 0)
                    slot.GetModule<BorderUIModule>()
                        .Border(true, tir);
            }

            // The button group is built from the record slots alone, before the plus tile is
            // appended.
            _buttonGroup.Init(_inventorySlots.Select(x => x.GetComponent<GameButtonSpriteSwap>()).ToArray());

            // Plus tile labelled with used inventory slots over INVENTORY_LIMIT; clicking it opens
            // the player canvas, then the shop menu, and fills the shop with CreateSlots(1).
            var clone = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(_slotPrefab, _rootTransform, Vector3.one);
            var emptySlot = clone.GetComponent<SimpleUISlot>();
            _inventorySlots.Add(emptySlot);
            emptySlot.Clear();
            emptySlot.Init(
                $"{Singleton<DataBaseManager>.Instance.TotalInventorySlots()}/{DataBaseManager.INVENTORY_LIMIT}",
                plusSprite,
                Color.white);

            emptySlot.SetCallback(
                (obj) =>
                {
                    GameUIManager.Instance.
                        SetActiveController<PlayerCanvasUIController>()
                        .SetActiveController<Shop.ShopMenuUIController>()
                        .CreateSlots(1);
                });
        }

        /// <summary>
        /// Refreshes in place, reusing existing slots by index, and spawns new ones only when there
        /// are more records than slots. It keeps lastType, as CreateSlots does.
        /// </summary>
        public void UpdateSlots()
        {
            Debug.Log("[InventoryUIController] UpdateSlots");

            // Same category filter as CreateSlots, with the null and zero-unequipped checks moved
            // into the query.
            var items =
                DataBaseManager.GameDataBase.GetRecords<InventoryRecord, InventoryRecord>(
                    x => x != null && (x.Count - x.EquipedCount) > 0 && (x.Id / 1000000 == (10 + lastType) || lastType == 0));

            // With no records at all, the whole list is torn down, plus tile included.
            if (items == null)
            {
                ClearSlots();
                Debug.LogWarning("There is No Inventroy Records. ");
                return;
            }

            // Every existing slot is wiped first, so slots past the new record count stay cleared,
            // ready for reuse as the plus tile or for removal by DespawnEmpty.
            for (int i = 0; i < _inventorySlots.Count; i++)
                _inventorySlots[i].Clear();

            for (int i = 0; i < items.Length; i++)
            {
                SimpleUISlot slot = null;
                if (i >= _inventorySlots.Count)
                {
                    Debug.Log($"Spawn Slot index {i} ; Count {_inventorySlots.Count}");
                    var spawned = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(_slotPrefab, _rootTransform, Vector3.one);
                    slot = spawned.GetComponent<SimpleUISlot>();
                    _inventorySlots.Add(slot);
                    slot.Clear();
                }
                else
                    slot = _inventorySlots[i];

                slot.Init(
                    $"{items[i].Count - items[i].EquipedCount}",
                    DataBaseManager.ToSprite(items[i].Name),
                    Color.white);

                slot.SetCallback(
                    (obj) =>
                {
                    ActiveSlot = slot;
                    CreateInfoSlot(slot);
                }, items[i]);

                int tir = UltimateDataService.ToItemTir(items[i].Id);
                if (tir > 0)
                    slot.GetModule<BorderUIModule>()
                        .Border(true, tir);
            }

            // Built before the plus tile is set, from every slot in the list at this point, reused
            // cleared ones included.
            _buttonGroup.Init(_inventorySlots.Select(x => x.GetComponent<GameButtonSpriteSwap>()).ToArray());

            // The first slot still reporting IsEmpty becomes the plus tile; a new one is spawned
            // only when none is empty.
            var empty = _inventorySlots.FirstOrDefault(x => x.IsEmpty);
            if (empty == null)
            {
                var clone = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(_slotPrefab, _rootTransform, Vector3.one);
                empty = clone.GetComponent<SimpleUISlot>();
                empty.Clear();
                _inventorySlots.Add(empty);
            }

            empty.Clear();

            empty.Init(
              $"{Singleton<DataBaseManager>.Instance.TotalInventorySlots()}/{DataBaseManager.INVENTORY_LIMIT}",
              plusSprite,
              Color.white);

            empty.SetCallback(
                (obj) =>
                {
                    GameUIManager.Instance.
                        SetActiveController<PlayerCanvasUIController>()
                        .SetActiveController<Shop.ShopMenuUIController>()
                        .CreateSlots(1);
                });

            // Any other slot still reporting IsEmpty is despawned, trimming the list to the
            // records plus the tile.
            DespawnEmpty();
        }

        /// <summary>
        /// Entries are nulled inside the loop and removed afterwards, so indexes don't shift while
        /// iterating.
        /// </summary>
        public void DespawnEmpty()
        {
            for (int i = 0; i < _inventorySlots.Count; i++)
            {
                if (_inventorySlots[i].IsEmpty)
                {
                    AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(_inventorySlots[i].gameObject);
                    _inventorySlots[i] = null;
                }
            }

            _inventorySlots.RemoveAll(x => x == null);
        }

        public SimpleUISlot GetSlot(Func<SimpleUISlot, bool> predicate)
        {
            return _inventorySlots.FirstOrDefault(predicate);
        }

        /// <summary>
        /// Matches by reference on each slot's click data; with no match, the selection and the
        /// info row are cleared.
        /// </summary>
        public void SetActiveSlot(InventoryRecord rec)
        {
            Debug.Log(rec.ToString());

            if (_inventorySlots != null)
            {
                var result =
                    _inventorySlots.FirstOrDefault(x => x.OnClickData as InventoryRecord == rec);

                SetActiveSlot(result);
            }
        }

        public void SetActiveSlot(SimpleUISlot slot)
        {
            ActiveSlot = slot;
            CreateInfoSlot(slot);
        }

        /// <summary>
        /// Setting ActiveSlot to null raises OnSetActive, hiding the destroy button, before every
        /// pooled child of the root is despawned.
        /// </summary>
        public void ClearSlots()
        {
            ActiveSlot = null;
            AutoSingletonMonoBehaviour<SmartPool>.Instance.DespawnAll(_rootTransform);
            _inventorySlots.Clear();
            _buttonGroup.Drop();
        }

        /// <summary>
        /// Removes the selected slot's record from the database and drops the selection; does
        /// nothing when no slot is selected.
        /// </summary>
        public void DeleteRecord()
        {
            if (ActiveSlot == null)
                return;

            Singleton<DataBaseManager>.Instance.RemoveInventoryRecord(ActiveSlot.OnClickData as InventoryRecord);
            ActiveSlot = null;
        }

        /// <summary>
        /// Any earlier info row is removed first, so only one is open at a time; a null slot just
        /// closes it.
        /// </summary>
        public void CreateInfoSlot(SimpleUISlot transform)
        {
            DespawnInfoSlot();

            if (transform == null)
                return;

            int idx = _inventorySlots.FindIndex(x => x == transform);

            // Rounds the slot's index up to the start of the next group of five. For example,
            // index 7 gives (int)1.4 + 1 = 2, so 10; index 10 gives 15; a slot not found, index
            // -1, gives 5.
            idx = Mathf.CeilToInt(5 * ((int)(idx / 5f) + 1));

            // Pads the root with empty tiles until a child exists at idx, so the sibling indexes
            // below are valid. For example, with 7 children and idx 10, four tiles are added.
            while (_rootTransform.childCount <= idx)
            {
                var empty = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(emptySlot, _rootTransform, Vector3.one);
                empty.transform.SetSiblingIndex(idx);
                spawnedInfoSlot.Add(empty);
            }

            // Inserts five tiles at idx to idx+4, with empty tiles around an info tile in the
            // middle, at position 2.
            for (int i = 0; i < 5; i++)
            {
                if (i == 2)
                {
                    var spawned = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(infoSlot, _rootTransform, Vector3.one);
                    spawned.transform.SetSiblingIndex(idx + i);
                    var desSlot = spawned.GetComponent<DesciptedUISlot>();
                    desSlot.Clear();
                    var record = transform.OnClickData as InventoryRecord;
                    desSlot.Init(Localization.GetValueWithinCategory("Item.", record.Name.ClearName()));
                    // Action buttons for the record go under the info tile's child at index 6, so
                    // the prefab must have at least seven children.
                    Singleton<ContextMenuUIController>.Instance.SpawnActionSlots(record, spawned.transform.GetChild(6));
                    // Clicking the info tile closes the whole row.
                    desSlot.SetCallback((obj) =>
                    {
                        DespawnInfoSlot();
                    });
                    desSlot.SetDescription(Localization.GetValueWithinCategory("Description.", record.Name.ClearName()));
                    spawnedInfoSlot.Add(spawned);
                }
                else
                {
                    var empty = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(emptySlot, _rootTransform, Vector3.one);
                    empty.transform.SetSiblingIndex(idx + i);
                    spawnedInfoSlot.Add(empty);
                }
            }
        }

        /// <summary>
        /// Returns every tracked tile, padding and info alike, to the pool.
        /// </summary>
        public void DespawnInfoSlot()
        {
            AutoSingletonMonoBehaviour<SmartPool>.Instance.DespawnAll(spawnedInfoSlot);
            spawnedInfoSlot.Clear();
        }

        public override ControllerNames Name
        {
            get { return ControllerNames.InventoryUIController; }
        }
    }
}
