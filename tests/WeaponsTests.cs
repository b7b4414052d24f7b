/*
 * Drives a Game through typed command lines and checks the transcript for hits, health readouts,
 * tips, and the inventory's counts and durability after each attack. Game.Lines puts single
 * commands and the Shot array into one script. Game.After narrows the transcript to what follows a
 * command, so a later step is checked on its own. Most tests first clear the boulder and put the
 * bandit in front, so a shot has a free line. LinesExtensions.Concat appends commands to a script
 * array for the world tests.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class WeaponsTests
    {
        /// <summary>A tap to attack; the attack clip runs its events: begin, peak, end.</summary>
        static readonly string[] Shot = { "Player PlayerAttack.Attack", "wait 0.5" };

        /// <summary>The boulder in front of the player moved aside, and the bandit put there.</summary>
        const string Aside = "Boulder Transform.position=(10, 1.5, -10)", InFront = "Bandit Transform.position=(0, 2, 3)";

        [Fact]
        public void BowAndCrossbowNeedTheirAmmunitionAndTheirShotSpendsOneAndHitsTheBanditTheLastOneToo()
        {
            using var game = new Game();
            // Each weapon is first fired with nothing to shoot, so only its tip is expected. Then
            // three arrows are dropped and shot one by one until the last is gone.
            string played = game.Play(Game.Lines(Aside, InFront, "Items Items.Drop 13000701 1", Game.Use(13000701), "Player PlayerAttack.Attack",
                "Items Items.Drop 16000001 3", Game.Use(16000001), Shot, "Items Items.Show 16000001", "Items Items.Show 13000701", Shot, Shot,
                "Items Items.Drop 13000702 1", Game.Use(13000702), "Player PlayerAttack.Attack", "Items Items.Drop 16000702 1", Game.Use(16000702), Shot));
            Assert.Contains("[UI] Canvas/Tips/Text = There is no Arrows equiped.", played);
            string shot = Game.After(played, "Items Items.Drop 16000001 3");
            // 15 of the bow and 5 of the arrow out of the bandit's 100.
            Assert.Contains("[ArrowScript] -> Arrow(Clone) hit Bandit", shot);
            Assert.Contains("[TargetInfoUIController] -> Bandit: 80%", shot);
            Assert.Contains("Id = 16000001, Count = 2,", shot);
            Assert.Contains("Id = 13000701, Count = 1, Durability = 49,", shot);
            Assert.Contains("[UI] Canvas/Tips/Text = There is no Bolts equiped.", Game.After(played, "Items Items.Drop 13000702 1"));
            // The last arrow and the last bolt add their damage too: 25 and 8 of the crossbow and the bolt.
            Assert.Contains("[TargetInfoUIController] -> Bandit: 40%", played);
            // The single bolt does 25 + 8 = 33, taking the bandit from 40% to 7%. The three arrows
            // before it had taken 3 × 20 = 60.
            Assert.Contains("[TargetInfoUIController] -> Bandit: 7%", Game.After(played, "Items Items.Drop 16000702 1"));
        }

        [Fact]
        public void SpearThrustHitsWhatIsInFrontWithinItsReach()
        {
            using var game = new Game();
            // The second thrust comes after the bandit moves from z 3 to z 5, out of the spear's
            // reach.
            string played = game.Play(Game.Lines(Aside, InFront, "Items Items.Drop 13000703 1", Game.Use(13000703), Shot, "Bandit Transform.position=(0, 2, 5)", Shot));
            string first = Game.After(played, "Items Items.Drop 13000703 1");
            Assert.Contains("[TargetInfoUIController] -> Bandit: 82%", first);
            // The search runs inside the first thrust's text, so no health readout may follow the
            // move.
            Assert.DoesNotContain("TargetInfoUIController", Game.After(first, "Bandit Transform.position=(0, 2, 5)"));
        }

        [Fact]
        public void FirearmNeedsItsBulletsAndAShotSpendsOneAndDamages()
        {
            using var game = new Game();
            // As with the bow, the first attack has no ammunition equipped, and this tip is the
            // firearm's own.
            string played = game.Play(Game.Lines(Aside, InFront, "Items Items.Drop 13000704 1", Game.Use(13000704), "Player PlayerAttack.Attack",
                "Items Items.Drop 16000703 5", Game.Use(16000703), Shot, "Items Items.Show 16000703", "Items Items.Show 13000704"));
            Assert.Contains("[UI] Canvas/Tips/Text = Wrong Supply Equiped.", played);
            string shot = Game.After(played, "Items Items.Drop 16000703 5");
            // One bullet takes 40 of the bandit's 100, and the stack of five drops to four.
            Assert.Contains("[TargetInfoUIController] -> Bandit: 60%", shot);
            Assert.Contains("Id = 16000703, Count = 4,", shot);
            Assert.Contains("Id = 13000704, Count = 1, Durability = 99,", shot);
        }

        [Fact]
        public void BucketScoopsWaterAtThePondAndWears()
        {
            using var game = new Game();
            // The player stands at (-20, 1, 0) when the bucket is used, and the scoop is read from
            // the log slot and from the inventory.
            string played = game.Play(Game.Lines(Aside, InFront, "Player Transform.position=(-20, 1, 0)", "Items Items.Drop 13000705 1", Game.Use(13000705), Shot,
                "Items Items.Show 14000001", "Items Items.Show 13000705"));
            string scooped = Game.After(played, "Items Items.Drop 13000705 1");
            Assert.Contains("LogSlot(Clone)/Text = BadWater x1", scooped);
            Assert.Contains("Id = 14000001, Count = 1,", scooped);
            Assert.Contains("Id = 13000705, Count = 1, Durability = 19,", scooped);
        }

        [Fact]
        public void AShotAtNothingSpendsTheArrowButNotTheBullet()
        {
            using var game = new Game();
            // The bandit is moved off to (10, 2, 10) so both shots miss, and wait 5 gives the
            // arrow time to land before the quiver is shown.
            string played = game.Play(Game.Lines(Aside, "Bandit Transform.position=(10, 2, 10)", "Items Items.Drop 13000701 1", Game.Use(13000701),
                "Items Items.Drop 16000001 3", Game.Use(16000001), Shot, "wait 5", "Items Items.Show 16000001",
                "Items Items.Drop 13000704 1", Game.Use(13000704), "Items Items.Drop 16000703 5", Game.Use(16000703), Shot, "Items Items.Show 16000703"));
            Assert.Contains("[ArrowScript] -> Arrow(Clone) hit nothing", played);
            Assert.Contains("Id = 16000001, Count = 2,", played);
            Assert.Contains("Id = 16000703, Count = 5,", played);
            Assert.DoesNotContain("Wrong Supply Equiped", played);
            Assert.DoesNotContain("TargetInfoUIController", played);
        }

        [Fact]
        public void BanditWithPresetEquipmentHoldsAWeaponWithItsBalanceDamage()
        {
            using var game = new Game();
            // Groups 2 and 3 are the weapon's balance damage and range, and groups 4 and 5 what
            // the held weapon carries; each pair must match.
            var held = Regex.Match(game.Play("Items Items.Npc Bandit"), @"Bandit holds (\w+) \(damage (\d+), range ([\d.]+)\): damage (\d+), distance ([\d.]+)");
            Assert.True(held.Success);
            Assert.NotEqual("0", held.Groups[2].Value);
            Assert.Equal(held.Groups[2].Value, held.Groups[4].Value);
            Assert.Equal(held.Groups[3].Value, held.Groups[5].Value);
        }
    }

    /// <summary>Typed lines put together.</summary>
    static class LinesExtensions
    {
        /// <summary>
        /// Returns a new array with the extra lines after the original ones, leaving the original
        /// array as it is.
        /// </summary>
        public static string[] Concat(this string[] lines, params string[] more) => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(lines, more));
    }
}
