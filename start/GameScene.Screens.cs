/*
 * Fills in the screens once the UI root exists. It reads the game canvas and the player canvas
 * from the GameUIManager's first and second controllers, takes the HUD's buttons from the game
 * canvas, and hangs the inventory, craft and shop screens under the player canvas. Slot templates
 * go under an inactive holder. The player canvas's controller list is replaced outright, so
 * BuildListeners must run afterwards: its list holder would otherwise be dropped, and it looks up
 * the InventoryUIController made here. The CraftManager object must already exist.
 */
using System;
using System.Linq;
using GALMEZA.Game.Build;
using GALMEZA.Game.Craft;
using GALMEZA.Game.Craft.UI;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Packs;
using GALMEZA.Game.Person.Equip.UI;
using GALMEZA.Game.UI;
using GALMEZA.Game.UI.Shop;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public static partial class GameScene
    {
        /// <summary>
        /// The screens of the UI root: the inventory (equipment tab, item grid with its info row),
        /// the craft screen (recipes and the craft panel) and the shop on the player canvas, wired
        /// to the HUD's inventory and craft buttons; the pack opening, the context menu, the admin
        /// panel's inventory tool, and a workbench and a campfire with their own recipes.
        /// </summary>
        static void BuildScreens(Func<string, GameObject> root, Transform canvas)
        {
            var prefabs = new GameObject("ScreenPrefabs");
            // Inactive, so the slot templates under it stay hidden and their components don't run
            // until copies are spawned.
            prefabs.SetActive(false);
            var manager = UI.GetComponent<GameUIManager>();
            // Both casts depend on BuildUI's order, game canvas first and player canvas second; a
            // different order throws here.
            var game = (GameCanvasUIController)manager.UIControllers[0];
            var player = (PlayerCanvasUIController)manager.UIControllers[1];
            var hud = game.Hud.GetComponent<HudMenuUIContoller>();
            // One resource template is shared by the craft panel's results and the check panel's
            // resource list.
            var resource = SlotObject(prefabs.transform, "ResourceSlot");

            var inventory = Child(player.transform, "Inventory").AddComponent<InventoryMenuUIController>();
            inventory.ButtonIndicator = hud.Inventory;
            // The equipment tab is the inventory menu's only child controller; the item grid is
            // wired separately through _InventoryUiController.
            inventory.UIControllers = new UIController[] { Child(inventory.transform, "Equip").AddComponent<EquipSystemUIController>() };
            var items = Child(inventory.transform, "Items").AddComponent<InventoryUIController>();
            inventory._InventoryUiController = items;
            Set(items, "_buttonGroup", Child(items.transform, "Tabs").AddComponent<GameButtonGroup>());
            Set(items, "_rootTransform", Child(items.transform, "Grid").transform);
            var slot = SlotObject(prefabs.transform, "InventorySlot");
            slot.AddComponent<GameButtonSpriteSwap>();
            Set(items, "_slotPrefab", slot);
            var destroy = Child(items.transform, "Destroy");
            // The destroy button starts hidden.
            destroy.SetActive(false);
            Set(items, "_destroyButton", destroy);
            // The empty-slot template sits with the other templates, so it is inactive like them.
            items.emptySlot = Child(prefabs.transform, "EmptySlot");
            items.infoSlot = InfoSlot(prefabs.transform);

            var craft = Child(player.transform, "Craft").AddComponent<CraftingMenuUIController>();
            craft.ButtonIndicator = hud.Craft;
            var recipes = Child(craft.transform, "Recipes").AddComponent<CraftRecepiesUIController>();
            Set(recipes, "_tabsGroup", Child(recipes.transform, "Tabs").AddComponent<GameButtonGroup>());
            Set(recipes, "_rootTransform", Child(recipes.transform, "Grid").transform);
            Set(recipes, "_craftPrefab", SlotObject(prefabs.transform, "RecipeSlot"));
            var panel = Child(craft.transform, "Panel").AddComponent<CraftPanelUIController>();
            Set(panel, "PanelName", Child(panel.transform, "Name").AddComponent<Text>());
            Set(panel, "_resultsRoot", Child(panel.transform, "Results").transform);
            Set(panel, "_resourcePrefab", resource);
            var check = Child(panel.transform, "Check").AddComponent<CraftCheckUIController>();
            Set(check, "_resourcesRoot", Child(check.transform, "Resources").transform);
            Set(check, "_resourcePrefab", resource);
            Set(check, "ActivateButton", Child(check.transform, "Start"));
            Set(check, "NotEnoughtText", Child(check.transform, "NotEnough").AddComponent<Text>());
            Set(check, "TimerText", Child(check.transform, "Time").AddComponent<Text>());
            Set(check, "DescriptionText", Child(check.transform, "Description").AddComponent<Text>());
            var progress = Child(panel.transform, "Progress").AddComponent<CraftProgressUIConroller>();
            progress.ProgressText = Child(progress.transform, "Text").AddComponent<Text>();
            progress.ProgressFill = Child(progress.transform, "Fill").AddComponent<Image>();
            panel.TakePanel = Child(panel.transform, "Take");
            panel.TakePanel.AddComponent<CraftTakeUIController>();
            Set(panel, "checkPanelController", check);
            panel.craftProgressController = progress;
            panel.UIControllers = new UIController[] { check, progress };
            Set(craft, "_uiControllers", new UIController[] { recipes, panel });
            // First throws if no scene object is named CraftManager, so BuildCore's managers must
            // be built before this.
            var craftManager = Engine.Objects.First(go => go.name == "CraftManager").GetComponent<CraftManager>();
            // The craft manager is handed the recipe list and the panel, linking the manager to
            // this screen's parts.
            craftManager.RecepiesUiController = recipes;
            craftManager.PanelUiController = panel;

            var shop = Child(player.transform, "Shop").AddComponent<ShopMenuUIController>();
            Set(shop, "_content", Child(shop.transform, "Content").AddComponent<RectTransform>());
            // A fresh array replaces the canvas's earlier list rather than appending to it.
            player.UIControllers = new UIController[] { inventory, craft, shop };
            // Every screen starts closed, so nothing covers the game canvas until a HUD button
            // opens one.
            foreach (var screen in player.UIControllers) screen.gameObject.SetActive(false);

            // Transform.Find looks only among the canvas's direct children, so AdminPanel must
            // already be one of them under that exact name.
            var admin = Child(canvas.Find("AdminPanel"), "Inventory").AddComponent<InventoryAdminUIController>();
            admin.Name = Child(admin.transform, "Name").AddComponent<InputField>();
            admin.Count = Child(admin.transform, "Count").AddComponent<InputField>();

            BuildPack(prefabs.transform);
            var menu = root("ContextMenu").AddComponent<ContextMenuUIController>();
            Set(menu, "_buttonPrefab", SlotObject(prefabs.transform, "ActionButton"));
            Set(menu, "_root", Child(menu.transform, "Buttons").transform);
            // The listed Image is the one component the context menu gets for disabling.
            Set(menu, "_disableComponents", new Behaviour[] { menu.gameObject.AddComponent<Image>() });
            // Workbench at x = 1 and campfire at x = -1, both at (x, 1, 1), one unit either side
            // of the player's line toward the boulder.
            foreach (var (name, x) in new[] { ("Workbench", 1f), ("Campfire", -1f) })
            {
                var station = root(name);
                station.transform.position = new Vector3(x, 1, 1);
                // The collider makes each station something physics queries can hit, and
                // OutlineEffector sits alongside GameWorkbench.
                station.AddComponent<BoxCollider>();
                station.AddComponent<OutlineEffector>();
                station.AddComponent<GameWorkbench>();
            }
        }

        /// <summary>
        /// The info row's middle cell: title, description, and the context menu's actions under its
        /// seventh child.
        /// </summary>
        static GameObject InfoSlot(Transform parent)
        {
            var go = Child(parent, "InfoSlot");
            var slot = go.AddComponent<DesciptedUISlot>();
            slot._button = go.AddComponent<Button>();
            slot.SlotImage = Child(go.transform, "Icon").AddComponent<Image>();
            Set(slot, "SlotText", Child(go.transform, "Title").AddComponent<Text>());
            Set(slot, "BackgroundImage", Child(go.transform, "Background").AddComponent<Image>());
            Set(slot, "_descriptionText", Child(go.transform, "Description").AddComponent<Text>());
            // An empty array rather than null, so code walking the modules finds none.
            slot.Modules = new SimpleUIModule[0];
            // The order of these Child calls sets the sibling order: Icon, Title, Background,
            // Description, Close, Frame, Actions. Actions ends up seventh, so inserting or
            // reordering a child before it moves the actions off that position.
            Child(go.transform, "Close");
            Child(go.transform, "Frame");
            Child(go.transform, "Actions");
            return go;
        }

        /// <summary>
        /// The pack opening over the screens: its panel with the pack's name, icon and count, and the
        /// reel of rewards laid out in a row, which slides past the marker in the middle.
        /// </summary>
        static void BuildPack(Transform prefabs)
        {
            // Placed directly under the UI root, outside the player canvas and in no controller
            // list.
            var pack = Child(UI.transform, "Pack").AddComponent<OpenPackUIController>();
            pack.panel = Child(pack.transform, "Panel");
            // The panel stays hidden until a pack is opened.
            pack.panel.SetActive(false);
            pack.name = Child(pack.panel.transform, "Name").AddComponent<Text>();
            pack.icon = Child(pack.panel.transform, "Icon").AddComponent<Image>();
            pack.CountText = Child(pack.panel.transform, "Count").AddComponent<Text>();
            pack.text = Child(pack.panel.transform, "Text").AddComponent<Text>();
            pack.targetDot = Child(pack.panel.transform, "Dot").transform;
            pack.takeButton = Child(pack.panel.transform, "Take");
            // The Animation component sits on the panel itself, so it drives the panel and its
            // children.
            pack.anim = pack.panel.AddComponent<Animation>();
            var reel = Child(pack.panel.transform, "Reel");
            pack.root = reel.AddComponent<RectTransform>();
            // The reel gets a fixed 1200 by 100 rectangle; the layout group then sets its reward
            // slots side by side in a row.
            pack.root.sizeDelta = new Vector2(1200, 100);
            reel.AddComponent<HorizontalLayoutGroup>();
            // The ScrollRect on the reel is what the controller gets as ScrollRect.
            pack.ScrollRect = reel.AddComponent<ScrollRect>();
            // Reward slots are copied from this inactive template.
            pack.simpleUiSlot = SlotObject(prefabs, "PackSlot");
        }
    }
}
