/*
 * Runs a placement panel for a farm or tamed animal. The action button is interactable only while
 * the inventory's active slot holds the item named by currentItemName, the active farm is not
 * growing and the current tame is not tamed. MoveItem takes one unit from the selected record,
 * redraws the panel's single pooled slot through SpawnSlot and raises OnItemMoved. Closing the
 * panel clears the static ActiveFarm and CurrentTame references, which CheckFarm and CheckAnimal
 * read.
 */
using System;
using System.Collections.Generic;
using GALMEZA.Game.AI;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Interact.Farm;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace GALMEZA.Game.Farm.UI {
	public class FarmUIController : UIController {

		/// <summary>
		/// Starts with a logging handler, so invoking the event logs even when nothing else has
		/// subscribed.
		/// </summary>
		public static event Action OnItemMoved = () => {
			Debug.Log("Move Item");
		};

		[SerializeField]
		Transform _rootTransform;

		[SerializeField]
		List<SimpleUISlot> inventorySlots = new List<SimpleUISlot>();

		[SerializeField]
		GameObject _slotPrefab;

		public Button ActionButton;
		public Text titleText;
		public string currentItemName = "Seeds";

		static ChestRecord _activeRecord;

		private void OnEnable() {
			UpdateButtons();
			InventoryUIController.OnSetActive += UpdateButtons;
		}

		private void OnDisable() {
			InventoryUIController.OnSetActive -= UpdateButtons;
		}

		public override void OnActivate(bool state) {
			if (!state) {
				// With both cleared, CheckFarm and CheckAnimal return true until a new farm or
				// tame is set.
				FarmInteractable.ActiveFarm = null;
				SmartAITame.CurrentTame = null;
			}
		}

		public void UpdateButtons(SimpleUISlot slot) {
			UpdateButtons();
		}

		public void UpdateButtons() {
			var curRecord = InventoryUIController.ActiveSlot ? InventoryUIController.ActiveSlot.OnClickData as InventoryRecord : null;
			if (curRecord == null) {
				Debug.Log("[Farm UI Controller] -> UpdateButtons Null");
			}
			// A null record or a different item id both give false, and that alone disables the
			// button.
			var itemSelected = curRecord != null && curRecord.Id == DataBaseManager.NameToId(currentItemName);
			ActionButton.interactable = /**Is Item Selected*/itemSelected && CheckFarm() && CheckAnimal();
		}

		public void Initialize(string itemName = "Seeds") {
			// Sets the item that UpdateButtons matches against and that SpawnSlot takes its sprite
			// from.
			currentItemName = itemName;
			titleText.text = $"Place { itemName.InsertSymbol(' ')} here.";
		}

		public bool CheckFarm() {
			return FarmInteractable.ActiveFarm == null
				|| !FarmInteractable.ActiveFarm.IsGrowing;
		}

		public bool CheckAnimal() {
			return SmartAITame.CurrentTame == null
				|| !SmartAITame.CurrentTame.IsTamed;
		}

		/// <summary>
		/// Clears any existing slot first, so the panel shows one slot after each call.
		/// </summary>
		public void SpawnSlot(bool def = false) {
			Debug.LogWarning("ListenChestUpdate chestBase. ");
			ClearSlots();

			GameObject obj = SmartPool.Instance.Spawn
				(_slotPrefab, _rootTransform, Vector3.one);

			SimpleUISlot slot = obj.GetComponent<SimpleUISlot>();
			inventorySlots.Add(slot);
			slot.Clear();
			if (def) {
				// The def variant has no label and a tint of Color.black / 2, which is rgb 0 with
				// alpha 0.5, so the item sprite appears as a dimmed silhouette.
				slot.Init(string.Empty,
					DataBaseManager.ToSprite(currentItemName), Color.black / 2);
			}
			else {
				slot.Init("1",
					DataBaseManager.ToSprite(currentItemName), Color.white);
			}
			UpdateButtons();
		}

		public void MoveItem() {
			var curRecord = InventoryUIController.ActiveSlot.OnClickData as InventoryRecord;
			if (curRecord == null) {
				Debug.LogError("Cant Add Null Record.");
				return;
			}

			// The count is reduced before the slot is redrawn, and SpawnSlot then re-evaluates the
			// button.
			curRecord.Count--;
			SpawnSlot();
			OnItemMoved?.Invoke();
		}

		/// <summary>
		/// Despawns the slots, which SpawnSlot keeps to a single one; none at the first opening.
		/// </summary>
		public void ClearSlots() {
			// The game objects are copied into a new list before inventorySlots is cleared on the
			// next line.
			SmartPool.Instance.DespawnAll(inventorySlots.Select(x => x.gameObject).ToList());
			inventorySlots.Clear();
		}
	}
}
