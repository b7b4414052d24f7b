/*
 * Two tips are queued with different arguments, and the transcript after each step shows which tip
 * text is on screen and when the text turns off.
 */
using Xunit;

namespace Tests
{
    public class TipsTests
    {
        [Fact]
        public void HigherPriorityTipShowsFirstAndTipsGoWhenTheirTimeIsUp()
        {
            using var game = new Game();
            string played = game.Play("TipsManager TipsManager.AddTip Low 5 0", "TipsManager TipsManager.AddTip High 2 5",
                "wait 2.5", "wait 3", "Canvas/Tips/Text Text.enabled");
            Assert.Contains("[UI] Canvas/Tips/Text = High", Game.After(played, "AddTip High"));
            // By 2.5 seconds the High tip has gone and Low takes its place; three seconds later
            // the text is off.
            Assert.Contains("[UI] Canvas/Tips/Text = Low", Game.After(played, "wait 2.5"));
            Assert.Contains("Text.enabled = False", Game.After(played, "wait 3"));
        }
    }
}
