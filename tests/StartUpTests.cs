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
            Assert.Contains("[GlobalGameManager] -> IsNewGame True", game.Play("SaveController SaveController.SaveAll 1"));
            string restart = game.Play();
            Assert.Contains("[GlobalGameManager] -> IsNewGame False", restart);
            Assert.DoesNotContain("IsNewGame True", restart);
        }

        [Fact]
        public void ChosenServerSetsSlotAndIsClickedAtTheNextStart()
        {
            using var game = new Game();
            game.Play("SaveController SaveController.SaveAll 1");
            string connected = Game.After(game.Play(Select2, Connect, ShowServer), Connect);
            Assert.Contains("[GlobalGameManager] -> IsNewGame True", connected);
            Assert.Contains("IsInited True", connected);

            string restart = game.Play(ShowServer);
            Assert.DoesNotContain("IsNewGame False", restart);
            Assert.Contains("IsInited True", restart);
        }

        [Fact]
        public void ConnectWithNothingStoredFallsBackToSlotOne()
        {
            using var game = new Game();
            game.Play("SaveController SaveController.SaveAll 1");
            string connected = Game.After(game.Play(Connect, ShowServer), Connect);
            Assert.Contains("[GlobalGameManager] -> IsNewGame False", connected);
            Assert.Contains("IsInited True", connected);
        }
    }
}
