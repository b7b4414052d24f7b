/*
 * Builds storage and money on top of the UI that already exists. BuildStorage reads the
 * GameUIManager's first two controllers as the game canvas and the player canvas, and takes the
 * inventory menu and the shop from the player canvas. It adds saved chests with a chest screen,
 * two quick-slot bars that share one template, the wallet on the HUD and the shop's slots. Finally
 * it registers BuildErrorScene under "ErrorScene" and adds Errors.
 */
using System;
using System.Linq;
using GALMEZA.Game.Chests;
using GALMEZA.Game.Chests.UI;
using GALMEZA.Game.QuickSlots;
using GALMEZA.Game.UI;
using GALMEZA.Game.UI.Shop;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    public static partial class GameScene
    {
        /// <summary>
        /// Storage and money: two chests behind the player with the chest screen among the
        /// inventory menu's screens, the quick-slot bars (the HUD's, which opens and closes, and
        /// the inventory's), the wallet's GOLD label on the HUD whose button opens the shop, the
        /// shop's entry slots, the error dialog's scene and its callers (Errors).
        /// </summary>
        static void BuildStorage(Func<string, GameObject> root, Transform canvas)
        {
            // This hidden parent keeps the chest, quick and shop slot templates inactive.
            var prefabs = new GameObject("StoragePrefabs");
            prefabs.SetActive(false);
            var manager = UI.GetComponent<GameUIManager>();
            // The controller order must be game canvas first and player canvas second, or these
            // casts throw InvalidCastException.
            var game = (GameCanvasUIController)manager.UIControllers[0];
            var player = (PlayerCanvasUIController)manager.UIControllers[1];
            var menu = player.GetController<InventoryMenuUIController>();

            root("ChestController").AddComponent<ChestController>();
            // The two chests mirror each other at x = 0.7 and x = -0.7, both at z = -1.5; each
            // holds 4 items and has its own InstanceSave.
            foreach (var (name, x) in new[] { ("Chest1", 0.7f), ("Chest2", -0.7f) })
            {
                var chest = Interactable(root(name));
                chest.transform.position = new Vector3(x, 0, -1.5f);
                var save = Saved(chest);
                var chestBase = chest.AddComponent<ChestBase>();
                chestBase.capacity = 4;
                Set(chestBase, "_instanceSave", save);
            }
            var panel = Child(menu.transform, "Chest");
            // The chest screen starts hidden inside the inventory menu.
            panel.SetActive(false);
            var chestUI = panel.AddComponent<ChestUIController>();
            var slots = Child(panel.transform, "Slots");
            Set(chestUI, "_rootTransform", slots.transform);
            var chestSlot = SlotObject(prefabs.transform, "ChestSlot");
            // Only the chest slot template also swaps sprites.
            chestSlot.AddComponent<GameButtonSpriteSwap>();
            Set(chestUI, "_slotPrefab", chestSlot);
            Set(chestUI, "_buttonGroup", slots.AddComponent<GameButtonGroup>());
            chestUI.toInventory = Child(panel.transform, "ToInventory").AddComponent<Button>();
            chestUI.toInventory.onClick.AddListener(chestUI.MoveToInventory);
            chestUI.toChest = Child(panel.transform, "ToChest").AddComponent<Button>();
            chestUI.toChest.onClick.AddListener(chestUI.MoveToChest);
            // Append and ToArray build a new array, so it must be assigned back for the menu to
            // list the chest screen.
            menu.UIControllers = menu.UIControllers.Append(chestUI).ToArray();

            // One quick-slot template serves both bars.
            var quickSlot = SlotObject(prefabs.transform, "QuickSlot").GetComponent<SimpleUISlot>();
            var hudBar = Child(game.transform, "QuickSlots").AddComponent<QuickSlotsUIController>();
            // Only the HUD bar gets the Open button and a panel; the inventory bar gets just the
            // template and the root for its slots.
            var open = Child(hudBar.transform, "Open");
            open.AddComponent<Button>().onClick.AddListener(hudBar.Open);
            var hudPanel = Child(hudBar.transform, "Panel");
            Set(hudBar, "_quickSlotPrefab", quickSlot);
            Set(hudBar, "OpenPanelButton", open);
            Set(hudBar, "Panel", hudPanel);
            Set(hudBar, "_rootTransform", Child(hudPanel.transform, "Slots").transform);
            var inventoryBar = Child(menu.transform, "QuickSlots").AddComponent<QuickSlotsUIController>();
            Set(inventoryBar, "_quickSlotPrefab", quickSlot);
            Set(inventoryBar, "_rootTransform", Child(inventoryBar.transform, "Slots").transform);
            var quickSlots = root("QuickSlotsManager").AddComponent<QuickSlotsManager>();
            // The manager is told about both bars: the HUD one and the inventory one.
            Set(quickSlots, "_uiController", hudBar);
            Set(quickSlots, "_inventoryController", inventoryBar);

            var wallet = Child(game.Hud.transform, "Wallet").AddComponent<WalletUIController>();
            Set(wallet, "_currencyText", Child(wallet.transform, "Text").AddComponent<Text>());
            // Tapping the wallet opens the shop.
            wallet.gameObject.AddComponent<Button>().onClick.AddListener(wallet.OpenShop);
            wallet.gameObject.AddComponent<GameButton>();
            var shop = player.GetController<ShopMenuUIController>();
            Set(shop, "_slotsRoot", Child(shop.transform, "Slots").transform);
            Set(shop, "_slotPrefab", SlotObject(prefabs.transform, "ShopSlot"));

            // The method itself is registered, so no dialog is built at this point.
            SceneManager.Register("ErrorScene", BuildErrorScene);
            root("Errors").AddComponent<Errors>();
        }

        /// <summary>
        /// The error dialog's scene: its hidden panel with the title, the message, and the action,
        /// close and store buttons (the store button's tap visits the store).
        /// </summary>
        static void BuildErrorScene()
        {
            var go = new GameObject("ErrorDialog");
            // The dialog object stays inactive while its fields are set by name, and it is
            // activated only at the end.
            go.SetActive(false);
            var dialog = go.AddComponent<ErrorDialog>();
            var panel = Child(go.transform, "Panel");
            // The panel stays hidden even after the dialog becomes active.
            panel.SetActive(false);
            Set(dialog, "panel", panel);
            Set(dialog, "_titleText", Child(panel.transform, "Title").AddComponent<Text>());
            Set(dialog, "_messageText", Child(panel.transform, "Message").AddComponent<Text>());
            // Each name is both the child's name and the dialog field that Set fills.
            foreach (var name in new[] { "ActionButton", "CloseButton", "StoreButton" })
            {
                var button = Child(panel.transform, name);
                button.AddComponent<Button>();
                button.AddComponent<GameButton>();
                Set(dialog, name, button);
            }
            // Find looks only at the panel's direct children; of the three buttons, only the store
            // button gets a listener here.
            panel.transform.Find("StoreButton").GetComponent<Button>().onClick.AddListener(dialog.Btn_visitStore);
            go.SetActive(true);
        }
    }
}
