using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The store's connection, purchases and the goods they grant.</summary>
    public class BillingTests
    {
        [Fact]
        public void TheStoreConnectsAndRestoresNothingAFailedPurchaseGrantsNothingAPaidOneGrantsItsGoodsOnce()
        {
            using var game = new Game();
            string played = game.Play("Callers Callers.Buy coins200.50", "Callers Callers.StorePays", "Callers Callers.Buy coins200.50");
            string start = played.Substring(0, played.IndexOf("\n> "));
            Assert.Contains("[BillingManager] Connected", start);
            Assert.DoesNotContain("RestorePurchases: coins", start);
            string failed = Game.Reply(played, "Callers Callers.Buy coins200.50");
            Assert.Contains("Result: False", failed);
            Assert.DoesNotContain("ProcessPurcachedProduct", failed);
            Assert.DoesNotContain("Exception", played);
            string paid = Game.After(played, "Callers Callers.StorePays");
            Assert.Single(Regex.Matches(paid, @"\[ShopManager\] -> Activate: GOLD x200"));
            Assert.Contains("[Callers] -> OnCurrencyChanged GOLD 200", paid);
        }
    }
}
