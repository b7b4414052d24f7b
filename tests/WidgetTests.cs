/*
 * Each test plays a short script against a fresh Game and matches the transcript's UI and log
 * lines, by Contains or by a regular expression.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The FPS counter, taps, the question list and the admin panel.</summary>
    public class WidgetTests
    {
        [Fact]
        public void TheCounterShowsTheFramesCounted()
        {
            using var game = new Game();
            // After one second of play either 20 or 23 frames is accepted, and \b keeps a longer
            // number such as 230 from matching.
            Assert.Matches(new Regex(@"\[UI\] Canvas/Fps = FPS (20|23)\b"), game.Play("wait 1"));
        }

        [Fact]
        public void AShortTapClicksWhereItTouchesAndALongPressDoesNot()
        {
            using var game = new Game();
            // The last Touch argument is the hold time. A 0.1 s hold is a click at (120, 300), and
            // a 1 s hold is a long click at (50, 60) with no click.
            string output = game.Play("Canvas/ScreenTouch SimpleButton.Touch 120 300 0.1", "Canvas/ScreenTouch SimpleButton.Touch 50 60 1", "wait 1");
            Assert.Contains("[Callers] -> OnClicked (120.0, 300.0, 0.0)", output);
            Assert.Contains("[Callers] -> OnLongClick (50.0, 60.0, 0.0)", output);
            Assert.DoesNotContain("OnClicked (50.0", output);
        }

        [Fact]
        public void QuestionsAreLaidOutByCost()
        {
            using var game = new Game();
            string output = game.Play("Callers Callers.Questions Why:3 How:1 What:2", "Callers Callers.Questions Who:5");
            // Each name:cost pair becomes a line, and the regex requires ascending cost whatever
            // the given order, accepting either line ending.
            Assert.Matches(new Regex(@"How \(1\)\r?\n.*What \(2\)\r?\n.*Why \(3\)"), output);
            Assert.Contains("[UI] Canvas/Questions/Question(Clone) = Who (5)", output);
        }

        [Fact]
        public void TheAdminPanelListsItsPanelsAndItsHandlersWork()
        {
            using var game = new Game();
            const string Panel = "Canvas/AdminPanel AdminPanelUIContoller.";
            // The @ prefix passes the slider object to SetTime as its argument, after the slider's
            // value is set to 0.5.
            string output = game.Play("Canvas/AdminButton GameButton.OnClick", Panel + "Initialize",
                "Canvas/AdminPanel/Buttons/AdminSlot(Clone) SimpleUISlot.Click",
                "Canvas/AdminPanel/TimeSlider Slider.value=0.5", Panel + "SetTime @Canvas/AdminPanel/TimeSlider",
                "SettingsController SettingsController.Save", Panel + "SaveControllerSave", Panel + "CloudSaveData", Panel + "CloudLoadData");
            Assert.Contains("[UI] Canvas/AdminPanel/Buttons/AdminSlot(Clone)/Text = ServiciesAdminUIController", output);
            Assert.Contains("[UIControllerParent] -> SetActiveController Services", output);
            Assert.Contains("[SaveLoadSetting] -> Save Quality 2,", output);
            Assert.Contains("[SaveController] -> SaveAll 1", output);
            Assert.Contains("[GooglePlaySavedGamesManager] -> Saved TEST_DATA: 5 bytes", output);
            Assert.Contains("[GooglePlaySavedGamesManager] -> Load TEST_DATA: found", output);
            // Only SetTime's own reply is checked for an exception.
            Assert.DoesNotContain("Exception", Game.Reply(output, Panel + "SetTime"));
        }
    }
}
