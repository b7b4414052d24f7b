/*
 * Walks through the tutorial helper's steps in order: move the stick, look around, open the
 * inventory with an item to equip, then the game menu. Waits give each step time to complete, and
 * the highlight and slot positions are read. The Block button closes the helper at the end.
 */
using Xunit;

namespace Tests
{
    /// <summary>The tutorial helper's steps.</summary>
    public class HelperTests
    {
        const string Close = "UI GameUIManager.SetActiveController GameCanvasUIController";

        [Fact]
        public void TheTutorialStepsShowTheirMessagesAndMoveOnWhenTheirConditionsAreMet()
        {
            using var game = new Game();
            string played = game.Play("UI/Helper/Highlight Transform.position", "wait 3", "UI/GameCanvas/Controlls/Stick SimpleJoystick.Drag 0 1 1", "wait 8",
                "UI/GameCanvas/Controlls/Look SimpleJoystick.Drag 1 1 6", "wait 6", "UI/GameCanvas/Hud HudMenuUIContoller.OpenInventoryMenu",
                Close, "Items Items.Drop 13000001 1", "UI/GameCanvas/Hud HudMenuUIContoller.OpenInventoryMenu", "wait 1", "UI/Helper/Highlight Transform.position",
                "UI/PlayerCanvas/Inventory/Items/Grid/InventorySlot(Clone) Transform.position", Close,
                "UI/GameCanvas/Hud HudMenuUIContoller.SetActive True", "UI/Helper/Panel/Block GameButton.OnClick", "UI/Helper/Panel Transform.name");
            Assert.Contains("[UI] UI/Helper/Panel/Message = Hold the stick to walk", played);
            // Reply stops at the next typed line, so nothing may complete during the first 3
            // seconds without input.
            Assert.DoesNotContain("Complete", Game.Reply(played, "wait 3"));
            Assert.Contains("Complete TutorialPhase1", Game.After(played, "wait 8"));
            Assert.Contains("[UI] UI/Helper/Panel/Message = Swipe the screen to look around", Game.After(played, "wait 8"));
            Assert.Contains("Complete TutorialPhase2", Game.After(played, "Look SimpleJoystick.Drag 1 1 6"));
            string empty = Game.After(played, "wait 6");
            // The output from the 6-second wait up to the item drop: without an item, the equip
            // step must not start.
            Assert.DoesNotContain("Step PlayerHasItemToEquip", empty.Substring(0, empty.IndexOf("\n> Items")));
            Assert.Contains("[UI] UI/Helper/Panel/Message = Tap the item to equip it", Game.After(played, "Items Items.Drop 13000001 1"));
            // The first position read, before any step moves the highlight.
            Assert.Contains("Highlight Transform.position = (960.0, 540.0, 0.0)", played);
            // After the inventory opens, the highlight and the inventory slot are read at the same
            // position.
            Assert.Contains("Highlight Transform.position = (0.0, 0.0, 0.0)", Game.After(played, "wait 1"));
            Assert.Contains("InventorySlot(Clone) Transform.position = (0.0, 0.0, 0.0)", Game.After(played, "wait 1"));
            // Between the wait and the HUD being made active again, the game-menu step must not
            // start yet.
            Assert.DoesNotContain("Step OpenGameMenu", Game.After(played, "wait 1").Substring(0, Game.After(played, "wait 1").IndexOf("HudMenuUIContoller.SetActive")));
            Assert.Contains("[UI] UI/Helper/Panel/Message = Craft, build and sail from the menu", Game.After(played, "HudMenuUIContoller.SetActive True"));
            // Tapping Block hides the helper panel, so the read of its name finds no target.
            Assert.Contains("No active object UI/Helper/Panel", Game.After(played, "Block GameButton.OnClick"));
        }
    }
}
