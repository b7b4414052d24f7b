/*
 * Checks that an item chosen from the inventory shows on both quick-slot bars, the inventory's and
 * the HUD's, with its count. A tap on the HUD slot uses it through the slot's context menu, and
 * using an armour adds a bonus slot. Each assertion searches only the output after the step it
 * concerns, and a second Play checks that the HUD bar is restored at start.
 */
using Xunit;

namespace Tests
{
    /// <summary>The quick-slot bars of the HUD and the inventory.</summary>
    public class QuickSlotsTests
    {
        const string Connect = "Canvas/ServerChoose ServerChooseUIController.Connect";
        const string Items = "UI/PlayerCanvas/Inventory/Items";
        const string Bar = "UI/PlayerCanvas/Inventory/QuickSlots/Slots/QuickSlot(Clone)";
        const string Hud = "UI/GameCanvas/QuickSlots/Panel/Slots/QuickSlot(Clone)";
        const string Open = "UI/GameCanvas/Hud HudMenuUIContoller.OpenInventoryMenu";

        [Fact]
        public void AChosenItemFillsBothBarsATapUsesItArmourAddsASlotAndTheBarComesBack()
        {
            using var game = new Game();
            string played = game.Play(Connect, "Items Items.Drop 14000002 3", "Items Items.Drop 11000051 1", Open,
                Items + " InventoryUIController.CreateSlots 4", Items + "/Grid/InventorySlot(Clone) SimpleUISlot.Click",
                "UI GameUIManager.SetActiveController GameCanvasUIController", "UI/GameCanvas/QuickSlots QuickSlotsUIController.Open",
                // The first tap closes the menu that the inventory left open on the same item.
                Hud + " SimpleUISlot.Click", Hud + " SimpleUISlot.Click", Hud + "/ContextMenu/Buttons/ActionButton(Clone) SimpleUISlot.Click",
                Open, Items + " InventoryUIController.CreateSlots 1", Items + "/Grid/InventorySlot(Clone) SimpleUISlot.Click",
                Items + "/Grid/InfoSlot(Clone)/Actions/ActionButton(Clone) SimpleUISlot.Click", "SaveController SaveController.SaveAll 1");
            // Once the inventory has made its slots, the inventory bar must show the three food
            // items.
            Assert.Contains($"[UI] {Bar}/Text = 3", Game.After(played, Items + " InventoryUIController.CreateSlots 4"));
            Assert.Contains("Use Consumable 14000002", played);
            // After one is eaten through the context menu, the HUD slot must read 2.
            Assert.Contains($"[UI] {Hud}/Text = 2", Game.After(played, Hud + "/ContextMenu"));
            Assert.Contains("[QuickSlotsManager] QS BONUS SLOTS : 1", Game.After(played, "Use Armour 11000051"));
            Assert.Contains("[QS UIContoller] SpawnAll 3", Game.After(played, "Use Armour 11000051"));

            string restart = game.Play(Connect);
            // Splitting on the echoed "> " + Connect keeps only what printed before connecting.
            // The saved HUD bar must therefore show before any connect, with slots reading 2 and
            // then 1.
            Assert.Contains($"[UI] {Hud}/Text = 2\n[UI] {Hud}/Text = 1", restart.Split("> " + Connect)[0]);
        }
    }
}
