/*
 * Tests of in-app purchases, driven through the game's typed lines and its log. The first test
 * plays scripted lines and checks that the store connects, restores nothing, and grants no goods
 * for an unpaid purchase or an unknown product. The second test sets process-wide statics, runs
 * the start program directly with a store that pays, and puts those statics back in a finally
 * block before it reads the log.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The store's connection, purchases and the goods they grant.</summary>
    public class BillingTests
    {
        [Fact]
        public void TheStoreConnectsAndRestoresNothingAndAnUnpaidPurchaseOrAProductItDoesNotSellGrantsNothing()
        {
            using var game = new Game();
            string played = game.Play("Callers Callers.Buy coins200.50", "Callers Callers.Buy coins999");
            // The start is everything logged before the first echoed "> " prompt, which is what
            // the game prints while starting, before any typed line runs.
            string start = played.Substring(0, played.IndexOf("\n> "));
            Assert.Contains("[BillingManager] Connected", start);
            Assert.DoesNotContain("RestorePurchases: coins", start);
            // Without a paying store the purchase reports False, and the product handler never
            // runs.
            string failed = Game.Reply(played, "Callers Callers.Buy coins200.50");
            Assert.Contains("Result: False", failed);
            Assert.DoesNotContain("ProcessPurcachedProduct", failed);
            string unknown = Game.After(played, "Callers Callers.Buy coins999");
            Assert.Contains("[UM_InAppPurchaseManager] -> Purchase coins999: no such product", unknown);
            Assert.DoesNotContain("InAppListener", unknown);
            Assert.DoesNotContain("Exception", played);
        }

        /// <summary>
        /// In this process: the test's own call makes the store take the payment, then the start
        /// program plays the purchase; no typed line can do that.
        /// </summary>
        [Fact]
        public void APaidPurchaseGrantsItsGoodsOnceAndReachesTheAnalytics()
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            var log = new StringWriter();
            // These statics are shared by every test in the process. A fresh temporary data folder
            // keeps earlier saves out. The finally block resets Pays and the log writer, so later
            // tests neither pay nor write into this log.
            Application.persistentDataPath = folder;
            Debug.Output = log;
            UM_InAppPurchaseManager.Client.Pays = true;
            try
            {
                Start.Program.Run(new StringReader("Callers Callers.Buy coins200.50\n"));
            }
            finally
            {
                UM_InAppPurchaseManager.Client.Pays = false;
                Debug.Output = Console.Out;
                Directory.Delete(folder, true);
            }
            string paid = Game.After(log.ToString(), "Callers Callers.Buy coins200.50");
            // Exactly one Activate line shows that the 200 gold is granted once, not again when
            // the purchase is replayed.
            Assert.Single(Regex.Matches(paid, @"\[ShopManager\] -> Activate: GOLD x200"));
            Assert.Contains("[Callers] -> OnCurrencyChanged GOLD 200", paid);
            Assert.Contains("[DevToDev] -> CustomEvent Shop: Buy InApp=coins200.50", paid);
            Assert.Contains("[GA] -> Item: coins200.50 | coins200.50 | coins200.50 | 0.99 | 1", paid);
        }
    }
}
