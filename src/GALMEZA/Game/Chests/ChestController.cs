using System;
using System.Collections.Generic;
using GALMEZA.Game.Chests.UI;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.Chests
{
    /// <summary>
    /// Keeps the chest that the player has open and tells the screens when its contents change.
    /// </summary>
    public class ChestController : SingletonMonoBehaviour<ChestController>
    {
        /// <summary>
        /// Raised with the chest whose contents (or the inventory beside it) have changed.
        /// </summary>
        public static event Action<ChestBase> OnChestUpdate;

        public ChestBase ActiveChest { get; private set; }

        /// <summary>
        /// Shows the chest's screen beside the inventory with its contents.
        /// </summary>
        public void Open(ChestBase chest)
        {
            ActiveChest = chest;
            Debug.Log("[ChestController] -> Open " + chest.name + " " + chest.InstanceSave.HandlerId);
            GameUIManager.Instance.SetActiveController<PlayerCanvasUIController>()
                .SetActiveController<InventoryMenuUIController>()
                .SetActiveController<ChestUIController>();
            OnChestUpdate?.Invoke(chest);
        }

        /// <summary>
        /// The whole record goes into the inventory; it stays in the chest when the inventory has
        /// no free slot for it.
        /// </summary>
        public void MoveToInventory(ChestRecord record)
        {
            if (record == null)
                return;
            var rest = Singleton<DataBaseManager>.Instance.AddInventoryRecords(new List<InventoryRecord> { record.Copy() });
            if (rest.Count == 0)
                DataBaseManager.GameDataBase.RemoveRecord(record);
            Debug.Log("[ChestController] -> MoveToInventory " + record.Id + " " + (rest.Count == 0));
            OnChestUpdate?.Invoke(ActiveChest);
        }

        /// <summary>
        /// The whole record goes into the active chest, onto its stack of the same item or into a
        /// free place; a full chest takes no new item.
        /// </summary>
        public void MoveToChest(InventoryRecord record)
        {
            int handlerId = ActiveChest.InstanceSave.HandlerId;
            var stack = DataBaseManager.GameDataBase.GetRecord<ChestRecord>(x => x.Id == record.Id && x.HandlerId == handlerId);
            var records = DataBaseManager.GameDataBase.GetRecords<ChestRecord, ChestRecord>(x => x.HandlerId == handlerId);
            if (stack == null && records != null && records.Length >= ActiveChest.capacity)
            {
                Debug.Log("[ChestController] -> Chest is full " + handlerId);
                return;
            }
            var chestRecord = ChestRecord.FromInventoryRecord(record, handlerId);
            DataBaseManager.GameDataBase.AddRecord(chestRecord, x => x.Id == chestRecord.Id && x.HandlerId == handlerId, (stored, added) => stored + added);
            Singleton<DataBaseManager>.Instance.RemoveInventoryRecord(record);
            Debug.Log("[ChestController] -> MoveToChest " + record.Id);
            OnChestUpdate?.Invoke(ActiveChest);
        }
    }
}
