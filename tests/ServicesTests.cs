/*
 * Checks the analytics, push and store-sale paths from their logged output. The sale tests start a
 * local HTTP listener that serves one JSON config, and point the GAME_SERVER variable of the Game
 * at it for a single Play. A later Play without the variable can then show only what the game kept
 * from the download.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    /// <summary>Analytics, push and the store sale.</summary>
    public class ServicesTests
    {
        const string Timer = "[UI] SaleCanvas/Sale/Timer = ";

        [Fact]
        public void EventsAndPagesReachTheAnalytics()
        {
            using var game = new Game();
            // The event's three words become the DevToDev event name and its key and value. GA
            // receives them padded with zeros and None.
            string output = game.Play("Callers Callers.SendEvent Craft Made Axe", "Callers Callers.SendValue Player LevelUp 3", "Callers Callers.SendPage Island_2 None");
            Assert.Contains("[DevToDev] -> CustomEvent Craft: Made=Axe", output);
            Assert.Contains("[GA] -> Event: Craft | Made | Axe | 0 | 0 | None", output);
            Assert.Contains("[GA] -> Event: Player | LevelUp | 3", output);
            Assert.Contains("[GA] -> Page: Island_2 | None | False", output);
        }

        [Fact]
        public void PushMessagesAndTokensAreLogged()
        {
            using var game = new Game();
            string output = game.Play("Callers Callers.Push Come back", "Callers Callers.PushToken abc123");
            Assert.Contains("[FirebasePushController] -> Notification.Body:  Come back", output);
            Assert.Contains("[FirebasePushController] -> Token:              abc123", output);
        }

        /// <summary>
        /// The format writes the day and month without leading zeros, the way the config's
        /// StartDate and EndDate are written.
        /// </summary>
        static string Date(int days) => DateTime.Now.AddDays(days).ToString("d.M.yyyy");
        /// <summary>
        /// The doubled braces are literal braces in the interpolated string. The JSON carries one
        /// ActionSurvival entry whose window runs from start to end days away from today.
        /// </summary>
        static string Config(string sku, int start, int end)
            => $"{{\"ActionSurvival\":[{{\"SKU\":\"{sku}\",\"Active\":\"1\",\"StartDate\":\"{Date(start)}\",\"EndDate\":\"{Date(end)}\"}}]}}";

        /// <summary>Serves the text on this machine while the game plays.</summary>
        static string PlayServed(Game game, string config, params string[] lines)
        {
            // Port 0 lets the system pick a free port. The listener is stopped again so
            // HttpListener can bind that number.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            int number = ((IPEndPoint)port.LocalEndpoint).Port;
            port.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{number}/");
            listener.Start();
            // This answers a single request: 200 for /actionConfig and 404 for any other path,
            // with the same body either way.
            Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                byte[] body = Encoding.UTF8.GetBytes(config);
                context.Response.StatusCode = context.Request.Url.AbsolutePath == "/actionConfig" ? 200 : 404;
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            });
            // The variable is removed after the Play, so later Plays on the same Game run with no
            // server.
            game.Variables["GAME_SERVER"] = $"http://127.0.0.1:{number}";
            string output = game.Play(lines);
            game.Variables.Remove("GAME_SERVER");
            return output;
        }

        [Fact]
        public void TheDownloadedSaleShowsItsCountdownAndIsUsedFromTheCacheWhenOffline()
        {
            using var game = new Game();
            Assert.Contains(Timer + "2d:", PlayServed(game, Config("coins100.50", -1, 3)));
            // This Play has no server, so the countdown can only come from what the first run
            // kept.
            Assert.Contains(Timer + "2d:", game.Play());
        }

        [Fact]
        public void ASaleOutsideItsWindowOrWithoutAStoreProductStaysHidden()
        {
            // Writing to the timer reports "No active object" while the sale is hidden, so the
            // error itself is the evidence.
            const string Probe = "SaleCanvas/Sale/Timer Text.fontSize=14";
            using var ended = new Game();
            string output = PlayServed(ended, Config("coins100.50", -5, -1), Probe);
            Assert.DoesNotContain(Timer, output);
            Assert.Contains("No active object SaleCanvas/Sale/Timer", output);

            using var unknown = new Game();
            // The window is current, but this SKU is expected to match no store product.
            output = PlayServed(unknown, Config("gems.unknown", -1, 3), Probe);
            Assert.DoesNotContain(Timer, output);
            Assert.Contains("No active object SaleCanvas/Sale/Timer", output);
        }
    }
}
