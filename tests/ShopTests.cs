/*
 * Checks that the wallet label on the HUD tracks one currency, and that its button, like the HUD's
 * shop entry, opens the shop with each pack's amount and price.
 */
using Xunit;

namespace Tests
{
    /// <summary>The wallet's label on the HUD and the shop screen that its button opens.</summary>
    public class ShopTests
    {
        const string Label = "[UI] UI/GameCanvas/Hud/Wallet/Text = ";
        const string Entry = "[UI] UI/PlayerCanvas/Shop/Slots/ShopSlot(Clone)/";

        [Fact]
        public void TheLabelFollowsItsCurrencyAndItsButtonOpensTheShopEntriesWithTheirPrices()
        {
            using var game = new Game();
            game.SaveWallet("GOLD", 10);
            game.SaveWallet("SOFT", 10);
            string played = game.Play("Callers Callers.Spend SOFT 4", "UI/GameCanvas/Hud/Wallet GameButton.OnClick");
            Assert.Contains(Label + "10", played);
            // Both wallets start at 10, so the first label check holds either way. Spending SOFT
            // must print no new label, which shows the label is not tied to SOFT.
            Assert.DoesNotContain(Label, Game.After(played, "Callers Callers.Spend SOFT 4"));
            Assert.Contains("[UIControllerParent] -> SetActiveController Shop", played);
            // Each shop entry prints its Text and then its Description, the price, on the next
            // line.
            Assert.Contains($"{Entry}Text = 100 SOFT\n{Entry}Description = 0.99", played);
            Assert.Contains($"{Entry}Text = 50 GOLD\n{Entry}Description = 4.99", played);
            Assert.Contains($"{Entry}Text = 100 SOFT", game.Play("UI/GameCanvas/Hud HudMenuUIContoller.OpenShopMenu"));
        }
    }
}
