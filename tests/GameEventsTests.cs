/*
 * Drives level gain, equipping, a language change and a boat trip, then looks for each one's
 * events in the DevToDev and GA log lines. Game.Use(13000001) opens inventory tab 13 - 10 = 3 to
 * equip the axe. The map touch and SwimButton start the trip, and the final wait lets it finish.
 */
using Xunit;

namespace Tests
{
    /// <summary>The game's events that the analytics listener sends on.</summary>
    public class GameEventsTests
    {
        [Fact]
        public void LevelEquipSceneVersionsLanguageAndTravelReachTheAnalytics()
        {
            using var game = new Game();
            string played = game.Play(Game.Lines("Player PlayerLevelManager.AddExperience 100", "Items Items.Drop 13000001 1", Game.Use(13000001),
                "Callers Callers.SetLanguage ru", "Boat BoatController.Board", "UI/GameCanvas GameCanvasUIController.OpenMap", "UI/GlobalMap/Panel/Touch SimpleButton.Touch 960 540 0.1",
                "UI/GlobalMap/Panel/Info InfoPanelUIController.SwimButton False", "wait 12"));
            Assert.Contains("[DevToDev] -> CustomEvent Level: Load=GameScene", played);
            Assert.Contains("[GA] -> Screen: Level_GameScene", played);
            Assert.Contains("[GA] -> Event: Server | Balance | 1.0.3 | 0 | 2 | Statistics", played);
            Assert.Contains("[GA] -> Event: Server | Bundles | 1.0 | 0 | 2 | Statistics", played);
            // Adding 100 experience at the start is expected to report a level-up to 8.
            Assert.Contains("[DevToDev] -> CustomEvent Player: AverageExp/Min=0, LevelUp=8", played);
            Assert.Contains("[GA] -> Event: Player | LevelUp | 8 | 0 | 1 | Player", played);
            Assert.Contains("[DevToDev] -> CustomEvent Player: Equip=WoodenAxe", played);
            Assert.Contains("[DevToDev] -> CustomEvent Language: SetLanguage=ru", played);
            Assert.Contains("[DevToDev] -> CustomEvent Map: TravelFinished=North Island", played);
            Assert.Contains("[GA] -> Event: Game | MapTravelFinish | To: North Island", played);
        }
    }
}
