/*
 * Checks death, respawn, sleep, the Christmas tree, tamed animals and the admin panel through
 * typed lines and their output. Many tests span several Plays on one Game, so a countdown, respawn
 * point or tamed animal must survive a restart. SaveWallet funds the soft currency before a Play
 * where paying is tested. Number reads one printed value after a given prefix.
 */
using System.Globalization;
using System.Linq;
using Xunit;

namespace Tests
{
    public class SurvivalTests
    {
        /// <summary>
        /// Die sets health to zero. Pay presses the respawn-now button on the game-over screen.
        /// </summary>
        const string Die = "Player PlayerStats.Health.CurrentValue=0", Pay = "UI/GameOver GameOverUIConroller.RespawnNow";

        [Fact]
        public void DeathShowsTheCountdownAndItsPriceAndPayingRespawnsAtTheSpawnPointWithAQuarterOfEachStat()
        {
            using var game = new Game();
            game.SaveWallet("SOFT", 100);
            string played = game.Play("Player Transform.position=(10, 1, 10)", Die, "wait 1", Pay, "Player Transform.position", "Player PlayerStats.Health.CurrentValue");
            // One second into the three-minute countdown, the timer reads 00:02:59.
            Assert.Contains("[UI] UI/GameOver/Timer = Respanw in: 00:02:59", played);
            Assert.Contains("[UI] UI/GameOver/Price = 89", played);
            string paid = Game.After(played, Pay);
            // Paying 89 from 100 leaves 11 SOFT.
            Assert.Contains("OnCurrencyChanged SOFT 11", paid);
            Assert.Contains("Event: Game | GameOver | false", paid);
            Assert.Contains("Player Transform.position = (0.0, 1.0, 0.0)", paid);
            // Respawning restores a quarter of each stat, which shows here as health between 150
            // and 152.
            Assert.InRange(Number(paid, "Health.CurrentValue = "), 150f, 152f);
        }

        [Fact]
        public void ARestartDuringTheCountdownShowsItAgainPayingWithoutMoneyDoesNothingAndItsEndRespawnsThePlayer()
        {
            using var game = new Game();
            game.Play(Die, "wait 1");
            // No wallet was funded, so the Pay press must fail. Then 180 seconds outlast the rest
            // of the countdown.
            string resumed = game.Play("wait 1", Pay, "wait 180", "Player Transform.position");
            Assert.Contains("[UI] UI/GameOver/Timer = Respanw in: 00:02:", Game.After(resumed, "wait 1"));
            // Reply limits the check to the Pay line's own output.
            Assert.DoesNotContain("GameOver | false", Game.Reply(resumed, Pay));
            Assert.Contains("[UI] UI/GameOver/Timer = Respanw in: 00:00:00", resumed);
            Assert.Contains("Event: Game | GameOver | false", resumed);
            Assert.Contains("Player Transform.position = (0.0, 1.0, 0.0)", resumed);
        }

        [Fact]
        public void SleepingInABedFadesSkipsAQuarterOfTheDayMovesTheStatsAndMakesItTheRespawnPoint()
        {
            using var game = new Game();
            game.SaveWallet("SOFT", 100);
            string played = game.Play("Player Transform.position=(-1.5, 1, -2)", "ScreenUseController ScreenUseController.Use @Bed", "wait 1", "Canvas/Fade Transform.name",
                "wait 2", "Canvas/Fade Transform.name", "DayCycleManager DayCycleManager.DayCycle.CurrentValue", "Player PlayerStats.Hunger.CurrentValue",
                "Player Transform.position=(10, 1, 10)", Die, Pay, "Player Transform.position");
            // One second after using the bed, the fade overlay is active.
            Assert.Contains("Canvas/Fade Transform.name = Fade", played);
            string slept = Game.After(played, "wait 2");
            Assert.Contains("No active object Canvas/Fade", slept);
            // Sleeping must leave the day cycle at 720 and move hunger to about 500.
            Assert.Contains("DayCycle.CurrentValue = 720", slept);
            Assert.InRange(Number(slept, "Hunger.CurrentValue = "), 490f, 510f);
            // The later respawn must put the player at the bed's position instead of the origin.
            Assert.Contains("Player Transform.position = (-1.5, 1.0, -2.0)", Game.After(played, Pay));
        }

        [Fact]
        public void TheChristmasTreePlaysItsMusicCountsADayDownThroughARestartAndThenGivesItsGift()
        {
            using var game = new Game();
            string used = game.Play("ScreenUseController ScreenUseController.Use @XMassTree", "wait 1", "XMassTree AudioSource.isPlaying");
            // Using the tree starts a countdown just under a day.
            Assert.Contains("[UI] XMassTree/TreeTimeCanvas(Clone)/Text = 23:59:59", used);
            Assert.Contains("XMassTree AudioSource.isPlaying = True", used);
            // A day of game time passed is played by moving the saved end of the countdown back.
            string grown = game.Play("wait 1", "XMassTree XMassInteractable._growTime=2020-01-01", "wait 1", "XMassTree/Gift DropBase.IsPickupAble",
                "ScreenUseController ScreenUseController.Use @XMassTree/Gift", "wait 2", "DataBase DataBaseConsole.Show");
            // After the restart, the countdown must resume below a day instead of starting over.
            Assert.Contains("[UI] XMassTree/TreeTimeCanvas(Clone)/Text = 23:59:", Game.After(grown, "wait 1"));
            Assert.Contains("Gift DropBase.IsPickupAble = True", grown);
            // The gift must put one Crystal into the database.
            Assert.Contains("Count = 1, Durability = 100, Name = Crystal", grown);
            Assert.Contains("XMassTree XMassInteractable.IsGrowing = False", game.Play("XMassTree XMassInteractable.IsGrowing"));
        }

        [Fact]
        public void ATamedAnimalIsSavedWithItsIslandAndComesBackWhenItLoadsAndAReleasedOneDoesNot()
        {
            using var game = new Game();
            const string Deer = "Island1/Deer/Deer(Clone)", Save = "SaveController SaveController.SaveAll 1", Count = "Player/TamedAnimals SmartAIGroup.ActiveAIs.Count";
            // tame holds the taming lines, a wait and a save to slot 1.
            string[] tame = Game.Tame(Deer).Concat("wait 1", Save);
            game.Play(tame.Append("Player/TamedAnimals SmartAITameManager.RemoveTame @" + Deer).Append(Save).ToArray());
            // Count is read before taming again, so it shows the release that was saved: no animal
            // comes back. The tame lines that follow save the deer again for the next Play.
            string released = game.Play(tame.Prepend(Count).ToArray());
            Assert.DoesNotContain("[SmartAITameManager] Load", released);
            Assert.Contains("ActiveAIs.Count = 0", released);
            string loaded = game.Play("wait 1", Count, "Player/TamedAnimals SmartAIGroup.Leader", "Player Transform.position=(500, 1, 0)", "wait 1", Save);
            Assert.Contains("[SmartAITameManager] Load: Deer(Clone) Island1", loaded);
            Assert.Contains("ActiveAIs.Count = 1", loaded);
            Assert.Contains("SmartAIGroup.Leader = Player", loaded);
            // Saved while its island was unloaded, it comes back with the island.
            string back = game.Play("Player Transform.position=(0, 1, 0)", "wait 1", Count);
            Assert.Contains("[SmartAITameManager] Load: Deer(Clone) Island1", back);
            Assert.Contains("ActiveAIs.Count = 1", back);
        }

        [Fact]
        public void TheAdminAndStatisticsPanelsSetFogTimeShaderLodFrameRateFlyAndImmortal()
        {
            using var game = new Game();
            const string Panel = "Canvas/AdminPanel/Game/";
            string played = game.Play("Canvas/AdminButton GameButton.OnClick", "Canvas/AdminPanel AdminPanelUIContoller.Initialize",
                "Canvas/AdminPanel/Buttons/AdminSlot(Clone)[2] SimpleUISlot.Click", Panel + "Fog Toggle.isOn=True", Panel + "Lod Slider.value=150.7",
                Panel + "FrameRate Slider.value=70", Panel + "Fly Toggle.isOn=True", Panel + "Immortal Toggle.isOn=True", "Render Render.Show", "Player PersonController.flying.Enabled",
                Die, "wait 1", "Canvas/AdminPanel/Buttons/AdminSlot(Clone)[3] SimpleUISlot.Click", "Canvas/AdminPanel/Statistics/Time Slider.value=0.5",
                "DayCycleManager DayCycleManager.DayCycle.Percents");
            // The Lod slider's 150.7 is logged as 150, and the frame-rate slider's 70 as 60.
            Assert.Contains("[Render] -> fog True, shader LOD 150, frame rate 60", played);
            Assert.Contains("flying.Enabled = True", played);
            // Immortal is on, so setting health to zero must not open the game-over screen.
            Assert.DoesNotContain("SetActiveController GameOver", played);
            Assert.Contains("SetActiveController Statistics", played);
            Assert.Contains("DayCycle.Percents = 0.5", played);
        }

        /// <summary>
        /// This parses the text between the first occurrence of before and the end of that line.
        /// "Health.CurrentValue = 151.2\n" gives 151.2. With no occurrence, the index into Split
        /// throws.
        /// </summary>
        static float Number(string output, string before) => float.Parse(output.Split(before)[1].Split('\n')[0], CultureInfo.InvariantCulture);
    }
}
