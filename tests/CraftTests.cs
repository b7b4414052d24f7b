/*
 * Crafts through the HUD's craft menu: a recipe tab is listed, a recipe slot is tapped, the check
 * panel changes the multiplier and the panel starts, cancels, speeds up or takes a craft. The
 * restart begins with a wallet saved by SaveWallet, so speeding up can be paid for. Station
 * recipes are reached by use lines aimed at the Campfire and the Workbench.
 */
using Xunit;

namespace Tests
{
    /// <summary>Crafting by hand and at a station, played from the start.</summary>
    public class CraftTests
    {
        const string Recipes = "UI/PlayerCanvas/Craft/Recipes";
        const string Recipe = Recipes + "/Grid/RecipeSlot(Clone) SimpleUISlot.Click";
        /// <summary>
        /// Ends with a dot so that a panel method name can be appended, as in Panel + "StartCraft".
        /// </summary>
        const string Panel = "UI/PlayerCanvas/Craft/Panel CraftPanelUIController.";
        const string Open = "UI/GameCanvas/Hud HudMenuUIContoller.OpenCraftMenu";
        const string Close = "UI GameUIManager.SetActiveController GameCanvasUIController";
        const string Show = "DataBase DataBaseConsole.Show";

        [Fact]
        public void RecipesAreListedByTabCraftedCancelledSpedUpTakenAndKeptOverARestartAndStationsHaveTheirOwn()
        {
            using var game = new Game();
            // One drop line gives 20 of 12000001 and 2 of 14000002. The multiplier of 2 is added
            // on the check panel before the first start; the second start comes after a change of
            // -2.
            string played = game.Play("Items Items.Drop 12000001 20 14000002 2", Open,
                Recipes + " CraftRecepiesUIController.CreateSlots 6", Recipes + "/Grid/RecipeSlot(Clone)/Icon Image.color",
                Recipes + " CraftRecepiesUIController.CreateSlots 3", Recipe, "UI/PlayerCanvas/Craft/Panel/Check CraftCheckUIController.ChangeMultiplier 2",
                Panel + "StartCraft", "CraftManager CraftManager.ChangeMultiplier 2", Panel + "CancelCraft", Show,
                "UI/PlayerCanvas/Craft/Panel/Check CraftCheckUIController.ChangeMultiplier -2", Panel + "StartCraft", Show, "SaveController SaveController.SaveAll 1");
            Assert.Contains("RecipeSlot(Clone)/Icon Image.color = RGBA(0.500, 0.500, 0.500, 1.000)", played);
            Assert.Contains("[UI] UI/PlayerCanvas/Craft/Panel/Name = Wooden Axe", played);
            // The assertions trace a multiplier of 3 for Wooden Axe, whose recipe takes 12000001
            // x3 in 5s. That gives 9 needed out of 20 owned, 15 seconds and x3 results.
            Assert.Contains("Check/Resources/ResourceSlot(Clone)/Text = 20/9", played);
            Assert.Contains("[UI] UI/PlayerCanvas/Craft/Panel/Check/Time = 15", played);
            Assert.Contains("[UI] UI/PlayerCanvas/Craft/Panel/Results/ResourceSlot(Clone)/Text = x3", played);
            Assert.Contains("[UI] UI/PlayerCanvas/Craft/Panel/Progress/Text = 15", played);
            // After(played, Show) runs from the first Show to the end, so it also covers the
            // second Show. A count of 11 there means 9 were taken from 20 for a craft.
            Assert.Contains("Id = 12000001, Count = 11,", Game.After(played, Show));
            // The count goes back to 20 after the cancel, so the 9 taken are returned.
            Assert.Contains("Id = 12000001, Count = 20,", Game.After(played, Panel + "CancelCraft"));

            // Written into PlayerPrefs before the restart; the accelerations below are paid from
            // these 100 SOFT.
            game.SaveWallet("SOFT", 100);
            string restart = game.Play(Open, "ScreenUseController ScreenUseController.Use @Campfire", "wait 1", Recipe,
                Panel + "AccelerateCraft", Close, Open, Panel + "AccelerateCraft", Panel + "TakeCrafted", Show,
                "ScreenUseController ScreenUseController.Use @Workbench", "wait 1", Recipe, "Player PlayerLevelManager.AddExperience 10",
                "ScreenUseController ScreenUseController.Use @Campfire", "wait 1", Recipe, Panel + "StartCraft", Panel + "AccelerateCraft",
                "Campfire GameWorkbench.OnSetHandler", "ScreenUseController ScreenUseController.Use @Campfire");
            Assert.Contains("[CraftProgressUIController] -> Set State Progress", restart);
            Assert.Contains("[UI] UI/PlayerCanvas/Craft/Panel/Name = Cooked Fish", restart);
            Assert.Contains("AccelerateCraft (_crafting == null)", Game.After(restart, Panel + "AccelerateCraft"));
            // The nested After gives the output after the first Close and then after the next
            // Open, i.e. the reopened screen.
            string resumed = Game.After(Game.After(restart, Close), Open);
            // The pattern accepts 85 to 99, so the speed-up cost between 1 and 15 SOFT without
            // pinning the exact price.
            Assert.Matches(@"OnCurrencyChanged SOFT (8[5-9]|9\d)\n", resumed);
            Assert.Contains("[CraftProgressUIController] -> Set State Take", Game.After(resumed, Panel + "AccelerateCraft"));
            Assert.Contains("Id = 13000001, Count = 3,", Game.After(restart, Show));
            Assert.Contains("[UI] UI/PlayerCanvas/Craft/Panel/Name = Leather Vest", restart);
            Assert.Contains("[GameButtonIndicator] -> Craft: 1", Game.After(restart, "Player PlayerLevelManager.AddExperience 10"));
            Assert.Contains("[CraftProgressUIController] -> Set State Take", Game.After(restart, "Campfire GameWorkbench.OnSetHandler"));
        }
    }
}
