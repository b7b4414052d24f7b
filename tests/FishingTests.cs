/*
 * Fishes at the pond with the typed-line helpers: the player is moved beside the water, the rod
 * and bait are used through the inventory screen, and an attack casts. Waits then let the bite and
 * the timeout come, and the pull and swipe panels are driven directly. Record lines from
 * Items.Show give the catch and the rod's wear.
 */
using Xunit;

namespace Tests
{
    public class FishingTests
    {
        /// <summary>
        /// The rod 13000706 and two of the bait 16000704, which AtThePond and the tests use.
        /// </summary>
        const string Rod = "Items Items.Drop 13000706 1", Bait = "Items Items.Drop 16000704 2";

        /// <summary>At the pond with the rod: a tap without bait, then bait and a tap that casts.</summary>
        static readonly string[] AtThePond = Game.Lines("Player Transform.position=(-20, 1, 0)", Rod, Game.Use(13000706), "Player PlayerAttack.Attack",
            Bait, Game.Use(16000704), "Player PlayerAttack.Attack");

        [Fact]
        public void CastNeedsBaitAndACatchAfterPullAndSwipeGivesAFishAndWearsTheRod()
        {
            using var game = new Game();
            // After the cast the test waits 21, reads the pull ring's position, pulls, then swipes
            // and waits 3 before showing the fish and rod records.
            string played = game.Play(AtThePond.Concat("wait 21", "UI/Fishing/Pull/Ring Transform.localPosition", "UI/Fishing/Pull FishingPullUIController.Pull",
                "UI/Fishing/Swipe/Touchpad Touchpad.Swipe 0 5 2", "wait 3", "Items Items.Show 14000002", "Items Items.Show 13000706"));
            // Only the output between the rod drop and the bait drop is searched, i.e. the first
            // attack, made without bait.
            Assert.Contains("[UI] Canvas/Tips/Text = Wrong Supply Equiped.", Game.After(played, Rod).Split(Bait)[0]);
            string cast = Game.After(played, Bait);
            Assert.Contains("[ArrowScript] -> Cork(Clone) hit Pond", cast);
            Assert.Contains("[UI] UI/Fishing/Title = Wait for the bite.", cast);
            Assert.Contains("[UI] UI/Fishing/Title = Fishing will end automatically in a minute.", Game.After(cast, "wait 21"));
            // Before the tutorial is done the ring of the pull panel stands at a random offset.
            Assert.DoesNotContain("Ring Transform.localPosition = (0.0, 0.0, 0.0)", cast);
            // The ring's position must be printed, just not at the origin.
            Assert.Contains("Ring Transform.localPosition = (", cast);
            Assert.Contains("SetActiveController Swipe", Game.After(cast, "UI/Fishing/Pull FishingPullUIController.Pull"));
            string caught = Game.After(cast, "UI/Fishing/Swipe/Touchpad Touchpad.Swipe 0 5 2");
            Assert.Contains("Game | Fishing | True", caught);
            Assert.Contains("Id = 14000002, Count = 1,", caught);
            // One catch leaves the rod at durability 8.
            Assert.Contains("Id = 13000706, Count = 1, Durability = 8,", caught);
        }

        [Fact]
        public void ACorkThatLandsOffTheWaterStartsNoFishing()
        {
            using var game = new Game();
            // Skipping the first line of AtThePond leaves the player at the start position, so the
            // cork lands off the water. The later Cancel then finds no fishing screen.
            string played = game.Play(AtThePond[1..].Concat("wait 6", "UI/Fishing FishingUIController.Cancel"));
            Assert.Contains("[ArrowScript] -> Cork(Clone) hit nothing", played);
            Assert.DoesNotContain("Wait for the bite.", played);
            Assert.Contains("[Input] -> No active object UI/Fishing", played);
        }

        [Fact]
        public void CancelOrAMissedPullEndsFishingWithNothing()
        {
            using var game = new Game();
            // The pull comes after the bite wait but without a swipe, so it misses. The 40 wait,
            // the attack and the cancel follow.
            string played = game.Play(AtThePond.Concat("wait 21", "UI/Fishing/Pull FishingPullUIController.Pull", "wait 40",
                "Player PlayerAttack.Attack", "UI/Fishing FishingUIController.Cancel", "Items Items.Show 14000002"));
            string missed = Game.After(played, "UI/Fishing/Pull FishingPullUIController.Pull");
            Assert.Contains("Game | Fishing | False", missed);
            string cancelled = Game.After(missed, "UI/Fishing FishingUIController.Cancel");
            Assert.Contains("SetActiveController GameCanvas", cancelled);
            // Checked over the whole output, so no catch happened at any point.
            Assert.DoesNotContain("Fishing | True", played);
            Assert.Contains("No record 14000002", cancelled);
        }
    }
}
