/*
 * HUD menu controller whose public methods switch the game UI to the inventory, crafting, shop or
 * build screens. Inventory, crafting and shop each first clear their button's indicator if one is
 * assigned. They then activate the player canvas and, through the controller it returns, the
 * target menu.
 */
using UnityEngine;
using GALMEZA.Portable.UI;
using GALMEZA.Game.UI.Windows.InventoryWindow;
using GALMEZA.Game.UI;
using GALMEZA.Game.Craft.UI;
using GALMEZA.Game.UI.Shop;
using GALMEZA.Game.HelperSystem;
using GALMEZA.Portable.Singletons;
public class HudMenuUIContoller : UIController
{
    public GameObject[] buttons;
    public GameButtonIndicator Inventory;
    public GameButtonIndicator Craft;
    public GameButtonIndicator Map;
    public GameButtonIndicator Shop;
    public override void OnActivate(bool state)
    {
        base.OnActivate(state);
        if (state)
        {
            // Runs only when the HUD is activated, after the base activation handling.
            AutoSingletonMonoBehaviour<HelperController>.Instance.EventListener.ReportEvent(HelperEventType.OpenGameMenu);
        }
    }
    public void OpenInventoryMenu()
    {
        // Unity's overloaded bool test skips an indicator that is unassigned or destroyed.
        if (Inventory) { Inventory.Indicate(null); }
        GameUIManager.Instance.SetActiveController<PlayerCanvasUIController>(true).SetActiveController<InventoryMenuUIController>(true);
    }
    public void OpenCraftMenu()
    {
        if (Craft) { Craft.Indicate(null); }
        GameUIManager.Instance.SetActiveController<PlayerCanvasUIController>(true).SetActiveController<CraftingMenuUIController>(true);
    }
    public void OpenShopMenu()
    {
        if (Shop) { Shop.Indicate(null); }
        GameUIManager.Instance.SetActiveController<PlayerCanvasUIController>(true).SetActiveController<ShopMenuUIController>(true);
    }
    public void OpenBuildMenu()
    {
        // The build menu is reached through the game canvas, fetched with GetController rather
        // than activated, and its recipe list is then activated under it.
        GameUIManager.Instance.GetController<GameCanvasUIController>()
       .SetActiveController<BuildMenuUIController>(true)
       .SetActiveController<BuildRecepiesUIController>(true);
    }
}
