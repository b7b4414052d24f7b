/*
 * Saves 10 GOLD, then spends 4 (succeeds, leaving 6), 7 (refused, more than the 6 left) and 0
 * (refused). Each change is expected on the HUD, in both analytics events and in a cloud save. The
 * last Play restarts and spends exactly 6, which works only if the balance of 6 was kept.
 */
using Xunit;

namespace Tests
{
    /// <summary>The wallet.</summary>
    public class EconomyTests
    {
        [Fact]
        public void SpendingFollowsTheBalanceWhichSurvivesARestartAndEachChangeIsReported()
        {
            using var game = new Game();
            game.SaveWallet("GOLD", 10);
            string output = game.Play("Callers Callers.Spend GOLD 4", "Callers Callers.Spend GOLD 7", "Callers Callers.Spend GOLD 0");
            Assert.Contains("[Callers] -> Spend GOLD 4: True", output);
            string spent = Game.After(output, "Callers Callers.Spend GOLD 4");
            Assert.Contains("[UI] UI/GameCanvas/Hud/Wallet/Text = 6", spent);
            Assert.Contains("[DevToDev] -> CustomEvent Wallet: GoldValue=6", spent);
            Assert.Contains("[GA] -> Event: Wallet | GoldValue | 6", spent);
            Assert.Contains("[GooglePlaySavedGamesManager] -> Saved GOLD: 4 bytes", spent);
            Assert.Contains("[Callers] -> Spend GOLD 7: False", output);
            Assert.Contains("Wallet Spend <= 0 0", output);
            Assert.Contains("[Callers] -> Spend GOLD 0: False", output);

            // A new start on the same data folder, so the 6 left must have been saved.
            Assert.Contains("[Callers] -> Spend GOLD 6: True", game.Play("Callers Callers.Spend GOLD 6"));
        }
    }
}
