/*
 * Checks that each HUD menu button switches the active UI controller to its screen, going back to
 * the game canvas between screens. Each assertion searches only the output after its own command.
 */
using Xunit;

namespace Tests
{
    /// <summary>The HUD's buttons and the screens they open.</summary>
    public class ScreensTests
    {
        const string Hud = "UI/GameCanvas/Hud HudMenuUIContoller.";
        const string Close = "UI GameUIManager.SetActiveController GameCanvasUIController";

        [Fact]
        public void TheHudOpensTheInventoryCraftAndBuildScreens()
        {
            using var game = new Game();
            string played = game.Play(Hud + "OpenInventoryMenu", Close, Hud + "OpenCraftMenu", Close, Hud + "OpenBuildMenu");
            Assert.Contains("[UIControllerParent] -> SetActiveController Inventory", Game.After(played, Hud + "OpenInventoryMenu"));
            Assert.Contains("[UIControllerParent] -> SetActiveController GameCanvas", Game.After(played, Close));
            Assert.Contains("[UIControllerParent] -> SetActiveController Craft", Game.After(played, Hud + "OpenCraftMenu"));
            // The build button's screen is the controller named Recepies.
            Assert.Contains("[UIControllerParent] -> SetActiveController Recepies", Game.After(played, Hud + "OpenBuildMenu"));
        }
    }
}
