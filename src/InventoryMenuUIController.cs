/*
 * Opens the inventory menu on the equipment tab each time it is activated. Closing it clears
 * InventoryUIController.ActiveSlot, so code that reads the selection afterwards sees no item
 * selected.
 */
using GALMEZA.Game.Person.Equip.UI;
using GALMEZA.Game.UI;
using GALMEZA.Portable.UI;
using UnityEngine;

public class InventoryMenuUIController : UIControllerParent {

	public InventoryUIController _InventoryUiController;
	public GameButtonIndicator ButtonIndicator;

	public override void Initialize() {
        Debug.Log("[InventoryMenuUIController] -> SetDefaultInventoryTabs");
        SetActiveController<EquipSystemUIController>(true);
	}

	public override void OnActivate(bool state) {
		base.OnActivate(state);
		if (state) Initialize();
		else InventoryUIController.ActiveSlot = null;
	}

	public override ControllerNames Name => ControllerNames.GameInventory;

	public void OnEnable() {
		ButtonIndicator.Indicate(null);
	}
}
