/*
 * Shows the active chest's records as pooled slots under _rootTransform and moves items between
 * the chest and the inventory. ChestController.OnChestUpdate, subscribed while enabled, rebuilds
 * the slots: existing slots are cleared and reused in order, missing ones are spawned, empties are
 * despawned, and empty slots are then added up to the chest's capacity. Clicking a filled slot
 * stores its record in the static ActiveRecord, whose setter raises OnSetActive. MoveToInventory
 * hands that record over and clears the selection, while MoveToChest sends the record of the
 * inventory's active slot.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Interact.Container;
using GALMEZA.Game.UI;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Chests.UI
{
    public class ChestUIController : UIController
    {
        [SerializeField] private Transform _rootTransform;
        [SerializeField] private GameObject _slotPrefab;
        /// <summary>
        /// Static, so the selection is shared by every instance and lasts until ClearSlots or
        /// MoveToInventory resets it.
        /// </summary>
        private static ChestRecord _activeRecord;
        [SerializeField] private GameButtonGroup _buttonGroup;

        public Button toInventory, toChest;

        List<SimpleUISlot> _chestSlots = new List<SimpleUISlot>();
        public static ChestRecord ActiveRecord
        {
            get => _activeRecord;
            set
            {
                _activeRecord = value;
                OnSetActive?.Invoke(value);
            }
        }

        public void UpdateButtons()
        {
            // Moving into the chest needs a selected inventory slot and fewer filled slots than
            // capacity; with capacity 10 and 10 filled slots the button is disabled.
            toChest.interactable =
                SingletonMonoBehaviour<ChestController>.Instance.ActiveChest.capacity > _chestSlots.Count( x => !x.IsEmpty ) &&
                InventoryUIController.ActiveSlot != null;

            // Moving out needs a selected chest record.
            toInventory.interactable = ActiveRecord != null;
        }

        public void OnEnable()
        {
            ChestController.OnChestUpdate += CreateSlots;
        }
        public void OnDisable()
        {
            ChestController.OnChestUpdate -= CreateSlots;
        }

        public void MoveToInventory()
        {
            SingletonMonoBehaviour<ChestController>.Instance.MoveToInventory(ActiveRecord);
            ActiveRecord = null;
        }

        public void MoveToChest()
        {
            SingletonMonoBehaviour<ChestController>.Instance.MoveToChest( InventoryUIController.ActiveSlot.OnClickData as InventoryRecord );
        }

        public static event Action<ChestRecord> OnSetActive;

        public void CreateSlots(ChestBase chestBase)
        {
            UpdateSlots(chestBase);
            ChestRecord[] chestRecords = DataBaseManager.GameDataBase.GetRecords<ChestRecord, ChestRecord>(x => x.HandlerId == chestBase.InstanceSave.HandlerId);
        }

        /// <summary>
        /// Resets the selection, despawns every pooled child of the root and empties the slot list,
        /// so the next UpdateSlots builds from nothing.
        /// </summary>
        public void ClearSlots()
        {
            ActiveRecord = null;
            AutoSingletonMonoBehaviour<SmartPool>.Instance.DespawnAll(_rootTransform);
            _chestSlots.Clear();
            _buttonGroup.Drop();
        }

        public void UpdateSlots(ChestBase chestBase)
        {
            ChestRecord[] chestRecords = DataBaseManager.GameDataBase.GetRecords<ChestRecord, ChestRecord>(x => x.HandlerId == chestBase.InstanceSave.HandlerId);

            // Slots are cleared first, so any slot beyond the new record count ends up empty and
            // is despawned by DespawnEmpty.
            for (int i = 0; i < _chestSlots.Count; i++)
            {
                _chestSlots[i].Clear();
            }

            if (chestRecords != null)
            {
                for (int i = 0; i < chestRecords.Length; i++)
                {
                    SimpleUISlot slot = null;
                    // Slot i is reused when it exists; otherwise a new one is spawned from the
                    // pool and appended.
                    if(i >= _chestSlots.Count)
                    {
                        GameObject go = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(_slotPrefab, _rootTransform, Vector3.one);
                        slot = go.GetComponent<SimpleUISlot>();
                        _chestSlots.Add(slot);
                        slot.Clear();
                    }
                    else
                    {
                        slot = _chestSlots[i];
                    }

                    // The shown count is stock minus equipped, so 5 held with 2 equipped shows 3.
                    slot.Init( ( chestRecords[ i ].Count - chestRecords[ i ].EquipedCount ).ToString(), DataBaseManager.ToSprite( chestRecords[ i ].Name ), Color.white );
                    slot.SetCallback(obj => ActiveRecord = obj as ChestRecord, chestRecords[i]);

                    // A positive value from UltimateDataService.ToItemTir draws the slot border
                    // with that value; zero or less leaves the border unchanged.
                    int tir = UltimateDataService.ToItemTir(chestRecords[i].Id);
                    if (tir > 0)
                    {
                        slot.GetModule<BorderUIModule>().Border(true, tir);
                    }
                }
                // Empty slots are despawned; the loop below then adds fresh empty slots until the
                // chest's capacity is reached, and the button group is set up with them all.
                DespawnEmpty();
            }
            else
            {
                Debug.LogWarning($"There is No ChestRecord. ");
            }

            // Tops the list up with empty slots: 3 records in a chest of capacity 10 give 3 filled
            // and 7 empty slots. When there are more slots than capacity, nothing is removed.
            for (int i = _chestSlots.Count; i < chestBase.capacity; i++)
            {
                GameObject go = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(_slotPrefab, _rootTransform, Vector3.one);
                SimpleUISlot slot = go.GetComponent<SimpleUISlot>();
                _chestSlots.Add(slot);
                slot.Clear();
            }
            // The button group receives each slot's sprite-swap component in slot order.
            _buttonGroup.Init(_chestSlots.Select(x => x.GetComponent<GameButtonSpriteSwap>()).ToArray());
        }

        /// <summary>
        /// Empty entries are set to null during the pass and removed afterwards, so indices stay
        /// valid while looping.
        /// </summary>
        public void DespawnEmpty()
        {
            for(int i = 0; i < _chestSlots.Count; i++)
            {
                if( _chestSlots[i].IsEmpty)
                {
                    AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(_chestSlots[i].gameObject);
                    _chestSlots[i] = null;
                }
            }

            _chestSlots.RemoveAll(x => x == null);
        }
    }
}
