/*
 * Helper action that shows its message through ActionBasic. After a short real-time delay, it
 * moves the helper highlight and gesture onto the first inventory slot holding an item the player
 * can equip.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.HelperSystem.Data;
using GALMEZA.Game.HelperSystem.Utils;
using GALMEZA.Game.UI;
using GALMEZA.Game.UI.Helper;
using PG.Portable.Singletons;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GALMEZA.Game.HelperSystem.Actions
{
    public class ActionPlayerHasItemToEquip : ActionBasic
    {
        private SimpleUISlot _inventorySlot;

        public ActionPlayerHasItemToEquip(Action<HelperMessageType> callback, HelperMessageType messageType) : base(callback, messageType)
        {
        }

        public override void Execute()
        {
            base.Execute();
            // The coroutine is hosted on HelperController because this action is not a
            // MonoBehaviour.
            AutoSingletonMonoBehaviour<HelperController>.Instance.StartCoroutine(SetupCoroutine());
        }

        private IEnumerator SetupCoroutine()
        {
            // Uses a realtime wait, so a zero time scale does not hold the highlight back.
            yield return new WaitForSecondsRealtime(0.1f);
            SetupHighlight();
        }

        private void SetupHighlight()
        {
            var helperController = AutoSingletonMonoBehaviour<HelperController>.Instance.UIController;
            var itemsToEquipID = HelperUtils.GetCanEquipItemsID();

            var inventory = GameUIManager.Instance.GetControllerRecursive<InventoryUIController>();

            if (inventory)
            {

                // A slot matches when its click data, taken as an InventoryRecord, maps through
                // IdToTypeId to an id in the equippable list. Without an inventory controller, the
                // highlight stays where it was.
                _inventorySlot = inventory.GetSlot(x =>
                {
                    return itemsToEquipID.Contains(DataBaseManager.IdToTypeId((x.OnClickData as InventoryRecord).Id));
                });

                helperController.HighlightBG.position = _inventorySlot.transform.position;
                helperController.GestureRoot.position = _inventorySlot.transform.position;
            }

        }
    }
}
