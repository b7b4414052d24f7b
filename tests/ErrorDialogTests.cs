/*
 * Shows CantSleep and then NotEnoughtMoney, reads the dialog's title and message and taps both of
 * its buttons each time. CantSleep has no store button to tap, and its close button runs its
 * cancel. The money error's store button opens the shop with 8 slots, after which the close button
 * is no longer active.
 */
using Xunit;

namespace Tests
{
    /// <summary>The error dialog in its own scene, shown by the error's type.</summary>
    public class ErrorDialogTests
    {
        const string Panel = "ErrorDialog/Panel";

        [Fact]
        public void AnErrorShowsItsTextsTheMoneyErrorsOfferTheShopAndCloseRunsTheCancel()
        {
            using var game = new Game();
            string played = game.Play("Errors Errors.Show CantSleep", Panel + "/Title Text.text", Panel + "/Message Text.text",
                Panel + "/StoreButton GameButton.OnClick", Panel + "/CloseButton GameButton.OnClick",
                "Errors Errors.Show NotEnoughtMoney", Panel + "/StoreButton GameButton.OnClick", Panel + "/CloseButton GameButton.OnClick");
            Assert.Contains($"{Panel}/Title Text.text = CantSleep", played);
            Assert.Contains($"{Panel}/Message Text.text = You can sleep only at night.", played);
            // The store button is not active for CantSleep, so the harness reports the tap as
            // having no target.
            Assert.Contains($"No active object {Panel}/StoreButton", played);
            Assert.Contains("[Errors] -> Cancel CantSleep", Game.After(played, Panel + "/CloseButton"));
            Assert.Contains("[ShopMenuUIController] -> CreateShopSlots 8", Game.After(played, "Errors Errors.Show NotEnoughtMoney"));
            Assert.Contains($"No active object {Panel}/CloseButton", Game.After(played, "Errors Errors.Show NotEnoughtMoney"));
        }
    }
}
