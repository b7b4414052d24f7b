using Xunit;

namespace Tests
{
    /// <summary>The wallet and the premium flag.</summary>
    public class EconomyTests
    {
        [Fact]
        public void SpendingFollowsTheBalanceWhichSurvivesARestartAndEachChangeIsReported()
        {
            using var game = new Game();
            string output = game.Play("Callers Callers.AddCurrency GOLD 10", "Callers Callers.Spend GOLD 4",
                "Callers Callers.Spend GOLD 7", "Callers Callers.Spend GOLD 0");
            Assert.Contains("[Callers] -> OnCurrencyChanged GOLD 10", output);
            Assert.Contains("[Callers] -> Spend GOLD 4: True", output);
            string spent = Game.After(output, "Callers Callers.Spend GOLD 4");
            Assert.Contains("[DevToDev] -> CustomEvent Wallet: GoldValue=6", spent);
            Assert.Contains("[GA] -> Event: Wallet | GoldValue | 6", spent);
            Assert.Contains("[GooglePlaySavedGamesManager] -> Saved GOLD: 4 bytes", spent);
            Assert.Contains("[Callers] -> Spend GOLD 7: False", output);
            Assert.Contains("Wallet Spend <= 0 0", output);
            Assert.Contains("[Callers] -> Spend GOLD 0: False", output);

            Assert.Contains("[Callers] -> Spend GOLD 6: True", game.Play("Callers Callers.Spend GOLD 6"));
        }

        [Fact]
        public void PremiumStaysOffWithNothingStored()
        {
            using var game = new Game();
            Assert.Contains("[TimeEvent] -> Load cca_muimerp: False", game.Play("PremiumAccount PremiumAccount.Initialize"));
        }
    }
}
