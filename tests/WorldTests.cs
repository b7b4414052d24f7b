/*
 * Plays scripts of object commands, waits and screen taps against a Game and checks the world's
 * reactions in its transcript: grass under a rock, zone bounds, herd hunting, taming and feeding,
 * loot with a full inventory, farming over time, and island streaming. Game.After cuts the
 * transcript at a command's first match. A repeated command such as wait 1.5 is reached by cutting
 * the already cut text again. Waits let timed behaviour run between commands, and Vector reads a
 * printed position.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class WorldTests
    {
        [Fact]
        public void GrassHidesWhileARockOnTheGroundLayerOverlapsItAndShowsWhenItLeaves()
        {
            using var game = new Game();
            string played = game.Play("Rock Transform.position=(0, 0.5, 0)", "wait 1.5", "Spot CheckCollider.Count", "Spot/Grass Transform.position",
                "Rock Transform.position=(0, 5, 0)", "wait 1.5", "Spot CheckCollider.Count", "Spot/Grass Transform.name");
            // shown starts after the second wait, so its Count = 0 and grass name are checked only
            // once the rock has risen to y 5.
            string hidden = Game.After(played, "wait 1.5"), shown = Game.After(hidden, "wait 1.5");
            Assert.Contains("Spot CheckCollider.Count = 1", hidden);
            Assert.Contains("[Input] -> No active object Spot/Grass", hidden);
            Assert.Contains("Spot CheckCollider.Count = 0", shown);
            Assert.Contains("Spot/Grass Transform.name = Grass", shown);
        }

        [Fact]
        public void ZoneHoldsPointsInsideItsBoundsAndGivesRandomPositionsInside()
        {
            using var game = new Game();
            string played = game.Play("Zone GameZone.Check (20, 1, 20)", "Zone GameZone.Check (0, 0, 0)", "Zone GameZone.GetRandomPosition");
            Assert.Contains("GameZone.Check (20, 1, 20) = True", played);
            Assert.Contains("GameZone.Check (0, 0, 0) = False", played);
            // The position is the text inside the first parentheses after the command, parsed with
            // the invariant culture so the decimal point reads the same on any locale.
            string position = Game.After(played, "Zone GameZone.GetRandomPosition").Split('(', ')')[1];
            float[] p = position.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            // Random points must lie within 2 units of 20 on x and z, and between 0 and 2 on y.
            Assert.InRange(p[0], 18f, 22f);
            Assert.InRange(p[1], 0f, 2f);
            Assert.InRange(p[2], 18f, 22f);
        }

        /// <summary>
        /// Short 0.1 s taps at the screen points that reach the crate and the farm plot.
        /// </summary>
        const string TapCrate = "Canvas/ScreenTouch SimpleButton.Touch 1397 166 0.1", TapPlot = "Canvas/ScreenTouch SimpleButton.Touch 523 166 0.1";

        [Fact]
        public void AHerdWithALeaderHuntsTheWeakerByTheFoodChainWandersAndTurnsOnWhoeverHitsIt()
        {
            using var game = new Game();
            // After the 30 seconds in which the herd hunts, 10 damage from the player must turn
            // the wolf's target to Player.
            string hit = "WolfHerd/Wolf(Clone) SmartAI.GetDamage 10 -1 @Player";
            string played = game.Play("WolfHerd SmartAIGroup.Leader", "wait 30", hit, "wait 1", "WolfHerd/Wolf(Clone) SmartAITargetModule.TargetObject",
                "WolfHerd/Wolf(Clone) SmartAI.GetDamage 1000 -1 @Player", "WolfHerd SmartAIGroup.LeaderAI.Health.CurrentValue");
            Assert.Contains("WolfHerd SmartAIGroup.Leader = Wolf(Clone)", played);
            Assert.Contains("Wolf(Clone) Chase", played);
            Assert.Contains("Deer(Clone) Flee", played);
            Assert.Contains("Wolf(Clone) attacks Deer(Clone)", played);
            Assert.Contains("EnvironmentDestroy | Deer", played);
            Assert.Contains("Wolf(Clone) Patrol", played);
            Assert.Contains("TargetObject = Player", Game.After(played, hit));
            // The dead leader gives way to a living member, or to none when it was alone.
            Assert.Matches("LeaderAI.Health.CurrentValue = [1-9]|has no LeaderAI", Game.After(played, "GetDamage 1000"));
        }

        [Fact]
        public void AWeakenedAnimalTappedOpensTheFeedPanelAndFeedMovedThereTamesIt()
        {
            using var game = new Game();
            // Game.Tame supplies the taming script for the deer, and Concat appends a query that
            // checks its tame canvas afterwards.
            string played = game.Play(Game.Tame("DeerHerd/Deer(Clone)").Concat("DeerHerd/Deer(Clone)/TameCanvas(Clone) Transform.name"));
            Assert.Contains("TameEnabled", played);
            Assert.Contains("[UI] UI/PlayerCanvas/Inventory/Farm/Title = Place Animal Feed here.", played);
            // The feed chosen in the inventory and moved into the panel tames the animal.
            string tamed = Game.After(played, "UI/PlayerCanvas/Inventory/Farm FarmUIController.MoveItem");
            Assert.Contains("AnimalTamed=Deer", tamed);
            Assert.Contains("[GA] -> Event: Game | AnimalTamed | Deer", tamed);
            Assert.Contains("TameCanvas(Clone) Transform.name = TameCanvas(Clone)", played);
        }

        [Fact]
        public void ATamedAnimalStaysOnOrderGetsHungryEatsWhenFedAndFollowsThePlayer()
        {
            using var game = new Game();
            // Boulder and bandit are moved 30 units off first, and Place puts the deer at (0, 0,
            // 1) before each Tap at (960, 166).
            const string Deer = "DeerHerd/Deer(Clone)", Place = Deer + " Transform.position=(0, 0, 1)", Tap = "Canvas/ScreenTouch SimpleButton.Touch 960 166 0.1";
            string played = game.Play(Game.Lines("Boulder Transform.position=(30, 1.5, -30)", "Bandit Transform.position=(-30, 2, 30)", Game.Tame(Deer),
                "UI GameUIManager.SetActiveController GameCanvasUIController", Place, Tap, "Player Transform.position=(15, 1, -15)", "wait 20", Deer + " Transform.position",
                "Player Transform.position=(0, 1, 0)", Deer + " SmartAITame.Hunger.CurrentValue", Place, Tap, "wait 1", Place, Tap, "wait 3",
                Deer + " SmartAITame.Hunger.CurrentValue", "Player Transform.position=(15, 1, -15)", "wait 12", Deer + " Transform.position"));
            // stayed begins after 20 s with the player away, so the deer's position there must
            // still be (0, 0, 1); fed begins after the last feeding.
            string stayed = Game.After(played, "wait 20"), fed = Game.After(played, "wait 3");
            Assert.Contains("Deer(Clone) Stay", played);
            Assert.Contains("Transform.position = (0.0, 0.0, 1.0)", stayed);
            Assert.Contains("Hunger.CurrentValue = 7", stayed);
            Assert.Contains("Event: Game | AnimalFeed", stayed);
            // Hunger is read from the first reading after feeding and must have risen from 7 to
            // between 95 and 100.
            Assert.InRange(float.Parse(fed.Split("Hunger.CurrentValue = ")[1].Split('\n')[0], CultureInfo.InvariantCulture), 95f, 100f);
            float[] followed = Vector(Game.After(fed, "wait 12").Split("position = (")[1].Split(')')[0]);
            // After 12 s with the player at (15, 1, -15), the deer must be within 5 units of it on
            // x and z.
            Assert.InRange(followed[0], 10f, 20f);
            Assert.InRange(followed[2], -20f, -10f);
        }

        /// <summary>
        /// Splits on commas and parses each part with the invariant culture, so "0.0, 0.0, 1.0"
        /// gives 0, 0 and 1.
        /// </summary>
        static float[] Vector(string text) => text.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();

        [Fact]
        public void ALootDropGivesItsItemsPutsWhatDoesNotFitIntoASackAndComesBack()
        {
            using var game = new Game();
            // The crate's name query first answers no active object, and after 30 s the respawned
            // crate answers again.
            string taken = game.Play(TapCrate, "wait 1", "Crate Transform.name", "wait 30", "Crate Transform.name");
            Assert.Contains("Text = Stone x5", taken);
            Assert.Contains("Text = Fish x2", taken);
            Assert.Contains("[Input] -> No active object Crate", taken);
            Assert.Contains("[RespawnModule] -> Respawn Crate", taken);
            Assert.Contains("Crate Transform.name = Crate", Game.After(taken, "wait 30"));

            using var full = new Game();
            // Range(101, 12) drops items 120001101 to 120001112, one of each, and SaveAll 1 runs
            // before the crate is tapped in this second game.
            full.Play(Enumerable.Range(101, 12).Select(i => "Items Items.Drop 120001" + i + " 1").Append("SaveController SaveController.SaveAll 1").ToArray());
            string overflow = full.Play(TapCrate, "wait 1", "Sack(Clone) DropBase.IsPickupAble");
            // What the full inventory can't take goes into a sack that can be picked up.
            Assert.Contains("Text = Fish x2 dropped.", overflow);
            Assert.Contains("Text = Inventory is full!", overflow);
            Assert.Contains("Sack(Clone) DropBase.IsPickupAble = True", overflow);
        }

        [Fact]
        public void APlantedPlotGrowsThroughARestartAndIsHarvestedAndPlantedAgain()
        {
            using var game = new Game();
            // Tapping the plot opens the seeds panel, and after InitializeFarm and 5 s the plot's
            // timer reads 00:00:55.
            string planted = game.Play(TapPlot, "wait 1", "FarmPlot FarmInteractable.InitializeFarm", "wait 5");
            Assert.Contains("[UI] UI/PlayerCanvas/Inventory/Farm/Title = Place Seeds here.", planted);
            Assert.Contains("[UI] FarmPlot/WorldTimeCanvas(Clone)/Text = 00:00:55", planted);

            // The same game plays on: 61 more seconds bring the timer to Grown!, the first tap
            // harvests three carrots, and the next tap meets the plot in its Plant state.
            string grown = game.Play("wait 1", "wait 60", TapPlot, "wait 1", TapPlot);
            Assert.Contains("[UI] FarmPlot/WorldTimeCanvas(Clone)/Text = 00:00:", grown);
            Assert.Contains("[UI] FarmPlot/WorldTimeCanvas(Clone)/Text = Grown!", grown);
            Assert.Contains("Text = Carrot x3", grown);
            Assert.Contains("Farm | Pickuped", grown);
            Assert.Contains("Interact FarmPlot (InteractableStateMachine)Plant", Game.After(grown, "Pickuped"));
        }

        [Fact]
        public void IslandsNearThePlayerLoadAndFarOnesUnloadAsItMoves()
        {
            using var game = new Game();
            // Moving the player 500 units along x brings Island2 in and takes Island1 out.
            string played = game.Play("Island1 Transform.name", "Player Transform.position=(500, 1, 0)", "Island2 Transform.name", "Island1 Transform.name", "Player CharacterController.enabled");
            Assert.Contains("Island1 Transform.name = Island1", played);
            // The first load around the spawn point is made once, though the player starts after the manager.
            Assert.Single(Regex.Matches(played.Substring(0, played.IndexOf("\n> ")), "OnLoadingStateChanged True"));
            // The character is held from the island's request until it has loaded.
            Assert.Matches(@"OnLoadingStateChanged True\n(.*\n)*\[SceneLoader\] -> LoadSceneAsync Island2 Additive\n(.*\n)*\[Callers\] -> OnLoadingStateChanged False", Game.After(played, "Player Transform.position=(500, 1, 0)"));
            Assert.Contains("Island2 Transform.name = Island2", played);
            Assert.Contains("[Input] -> No active object Island1", played);
            Assert.Contains("Player CharacterController.enabled = True", played);
        }
    }
}
