/*
 * Checks start-up behaviour across Plays on the same Game. A slot counts as a new game until it is
 * saved. The server chosen before connecting selects the slot, and is used again at the next
 * start. Typed lines reach only members that a tap or the editor could reach, and values that
 * cannot be parsed are rejected.
 */
using Xunit;

namespace Tests
{
    public class StartUpTests
    {
        const string Select2 = "Canvas/ServerChoose ServerChooseUIController.SelectServer 2";
        const string Connect = "Canvas/ServerChoose ServerChooseUIController.Connect";
        const string ShowServer = "ServerManager ServerManager.ToConsole";

        [Fact]
        public void NewGameUntilTheSlotIsSaved()
        {
            using var game = new Game();
            // The first run is a new game. After SaveAll 1, the next start must no longer be one.
            Assert.Contains("[GlobalGameManager] -> IsNewGame True", game.Play("SaveController SaveController.SaveAll 1"));
            string restart = game.Play();
            Assert.Contains("[GlobalGameManager] -> IsNewGame False", restart);
            Assert.DoesNotContain("IsNewGame True", restart);
        }

        [Fact]
        public void TypedLinesReachOnlyWhatATapOrTheEditorReachesAndAnUnreadableValueIsNotUnderstood()
        {
            using var game = new Game();
            string played = game.Play("PremiumAccount PremiumAccount.IsPremium=True", "PremiumAccount PremiumAccount.IsPremium",
                "DataBaseManager DataBaseManager.SyncDataBaseVersions", "DataBaseManager DataBaseManager.Weapon",
                "Player PlayerStaminaManager.refillFactor=abc", "Player Transform.position=(1, 2)", "Player PlayerStaminaManager.refillFactor");
            // The write to IsPremium is not applied, so the read still gives False.
            Assert.Contains("PremiumAccount.IsPremium = False", played);
            Assert.Contains("[Input] -> DataBaseManager has no SyncDataBaseVersions", played);
            Assert.Contains("Stopwatch", Game.After(played, "DataBaseManager DataBaseManager.Weapon"));
            Assert.Contains("[Input] -> Not understood: Player PlayerStaminaManager.refillFactor=abc", played);
            Assert.Contains("[Input] -> Not understood: Player Transform.position=(1, 2)", played);
            // Neither unreadable write changed refillFactor, which still reads 10.
            Assert.Contains("PlayerStaminaManager.refillFactor = 10", played);
        }

        [Fact]
        public void ChosenServerSetsSlotAndIsClickedAtTheNextStart()
        {
            using var game = new Game();
            game.Play("SaveController SaveController.SaveAll 1");
            // Slot 2 was never saved, so connecting to it starts a new game even though slot 1
            // holds one.
            string connected = Game.After(game.Play(Select2, Connect, ShowServer), Connect);
            Assert.Contains("[GlobalGameManager] -> IsNewGame True", connected);
            Assert.Contains("IsInited True", connected);

            string restart = game.Play(ShowServer);
            // The restart uses slot 2 again, so it still cannot report an existing game.
            Assert.DoesNotContain("IsNewGame False", restart);
            Assert.Contains("IsInited True", restart);
        }

        [Fact]
        public void ConnectWithNothingStoredFallsBackToSlotOne()
        {
            using var game = new Game();
            game.Play("SaveController SaveController.SaveAll 1");
            // With no server chosen, Connect uses slot 1, which the first Play saved.
            string connected = Game.After(game.Play(Connect, ShowServer), Connect);
            Assert.Contains("[GlobalGameManager] -> IsNewGame False", connected);
            Assert.Contains("IsInited True", connected);
        }
    }
}
