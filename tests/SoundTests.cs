/*
 * Moves the player between sound zones and checks the fades that are logged. Entering a zone fades
 * the old clips out and its own clips in on two sources, A and B. Leaving every zone logs no fade,
 * so the last clips keep playing.
 */
using Xunit;

namespace Tests
{
    /// <summary>The ambient and additive sounds of the sound zones.</summary>
    public class SoundTests
    {
        [Fact]
        public void EnteringAZoneCrossFadesBothSoundsToItsClipsAndOutsideEveryZoneTheyStay()
        {
            using var game = new Game();
            // The start is expected to be in one zone, (10, 1, 10) in another and (100, 1, 100) in
            // none. Two seconds at each point let the fades be logged.
            string played = game.Play("wait 2", "Player Transform.position=(10, 1, 10)", "wait 2", "Player Transform.position=(100, 1, 100)", "wait 2");
            // The text after the first wait holds the starting zone's fades in.
            string cave = Game.After(played, "wait 2");
            Assert.Contains("[FadingAudioEvent] -> Fade Drips on A to 0.8", cave);
            Assert.Contains("[FadingAudioEvent] -> Fade Bats on A to 0.8", cave);
            string beach = Game.After(played, "Player Transform.position=(10, 1, 10)");
            Assert.Contains("[FadingAudioEvent] -> Fade Drips on A to 0", beach);
            Assert.Contains("[FadingAudioEvent] -> Fade Surf on B to 0.8", beach);
            Assert.Contains("[FadingAudioEvent] -> Fade Bats on A to 0", beach);
            Assert.Contains("[FadingAudioEvent] -> Fade Gulls on B to 0.8", beach);
            // Moving outside every zone must log no fade at all.
            Assert.DoesNotContain("FadingAudioEvent", Game.After(played, "Player Transform.position=(100, 1, 100)"));
        }
    }
}
