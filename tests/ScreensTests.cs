using Xunit;

namespace Tests
{
    /// <summary>The HUD's buttons and the screens they open.</summary>
    public class ScreensTests
    {
        const string Hud = "UI/GameCanvas/Hud HudMenuUIContoller.";
        const string Close = "UI GameUIManager.SetActiveController GameCanvasUIController";
        const string Build = "UI/GameCanvas/BuildMenu/Recepies/List/BuildSlot(Clone) SimpleUISlot.Click";

        [Fact]
        public void TheHudOpensTheInventoryCraftAndBuildScreens()
        {
            using var game = new Game();
            string played = game.Play(Hud + "OpenInventoryMenu", Close, Hud + "OpenCraftMenu", Close, Hud + "OpenBuildMenu", Build,
                "DataBase DataBaseConsole.Add 12000001 10", Build);
            Assert.Contains("[UIControllerParent] -> SetActiveController Inventory", Game.After(played, Hud + "OpenInventoryMenu"));
            Assert.Contains("[UIControllerParent] -> SetActiveController GameCanvas", Game.After(played, Close));
            Assert.Contains("[UIControllerParent] -> SetActiveController Craft", Game.After(played, Hud + "OpenCraftMenu"));
            Assert.Contains("[UI] UI/GameCanvas/BuildMenu/Recepies/List/BuildSlot(Clone)/Resources/ResourceSlot(Clone)/Text = 0/4", played);
            Assert.Contains("[UI] Canvas/Tips/Text = Not enought resources!", Game.After(played, Build));
            Assert.Contains("[BuildController] -> BuildResources Foundation", Game.After(played, "DataBase DataBaseConsole.Add 12000001 10"));
        }
    }
}
