/*
 * Checks that settings, gender, player name and the sign-in icon persist across Plays on the same
 * Game, or respond to them. The second Play acts as the next start, so each test saves or chooses
 * something in the first Play and reads the result in the next. Writes to hidden objects report
 * "No active object", which several tests use as their probe.
 */
using Xunit;

namespace Tests
{
    /// <summary>Settings, gender choice, player name and the sign-in indicator.</summary>
    public class SettingsTests
    {
        const string NameInput = "Canvas/PlayerName/Input";
        const string CheckName = "Canvas/PlayerName PlayerNameManager.Check @" + NameInput;

        [Fact]
        public void NewGameSavesTheDefaultsAndAChangedSettingComesBack()
        {
            using var game = new Game();
            // Saving slot 1 on a new game also saves the default settings, with sensitivity 7.
            // SetSensitivity then changes it and Save stores the change.
            string first = game.Play("SaveController SaveController.SaveAll 1",
                "SettingsController SettingsController.SetSensitivity 3", "SettingsController SettingsController.Save");
            Assert.Contains("[Callers] -> OnSensitivityChange 7", first);
            Assert.Contains("[SaveLoadSetting] -> Save Quality 2, ShaderLod 200, Sensitivity 7, Sound True, AutosavePeriod 60", first);
            Assert.Contains("[SaveLoadSetting] -> Save Quality 2, ShaderLod 200, Sensitivity 3", first);

            // At the next start the settings are loaded, not saved again.
            string restart = game.Play();
            Assert.Contains("[SaveLoadSetting] -> Load Quality 2, ShaderLod 200, Sensitivity 3", restart);
            Assert.Contains("[Callers] -> OnSensitivityChange 3", restart);
            Assert.DoesNotContain("[SaveLoadSetting] -> Save", restart);
        }

        [Fact]
        public void GenderIsChosenOnceAndThePanelIsNotShownAgain()
        {
            using var game = new Game();
            Assert.Contains("[Callers] -> OnSetGender Female", game.Play("Canvas/GenderChoose/Panel/Female GameButton.OnClick"));
            // In the second Play the panel is already gone, so the click finds no active object.
            Assert.Contains("[Input] -> No active object Canvas/GenderChoose/Panel", game.Play("Canvas/GenderChoose/Panel/Male GameButton.OnClick"));
        }

        [Fact]
        public void AValidNameIsSavedAndShownAtTheNextStartAndAWrongOneIsRefused()
        {
            using var game = new Game();
            // Bob12 passes the check, and the field reads BAD CONNECTION. The name is still kept,
            // as the restart shows.
            Assert.Contains($"[UI] {NameInput}/Text = BAD CONNECTION", game.Play($"{NameInput} InputField.text=Bob12", CheckName));

            // A name with a space is refused. The field shows WRONG INPUT and then returns to the
            // saved Bob12, without saving.
            string restart = game.Play($"{NameInput} InputField.text=Bob 12", CheckName);
            Assert.Contains($"[UI] {NameInput}/Text = Bob12", restart);
            string wrong = Game.After(restart, CheckName);
            Assert.Contains($"[UI] {NameInput}/Text = WRONG INPUT", wrong);
            Assert.Contains($"[UI] {NameInput}/Text = Bob12", wrong);
            Assert.DoesNotContain("Saved PLAYER_NAME", wrong);
        }

        [Fact]
        public void TheIconShowsWhileSignedIn()
        {
            using var game = new Game();
            const string Probe = "Canvas/SignIn/IconPanel/Icon Image.enabled=true";
            // The probe fails while signed out. After the admin panel connects, the same write
            // finds the icon.
            string output = game.Play(Probe, "Canvas/AdminButton GameButton.OnClick", "Canvas/AdminPanel AdminPanelUIContoller.Connect", Probe);
            Assert.Contains("No active object Canvas/SignIn/IconPanel/Icon", output);
            Assert.DoesNotContain("No active object", Game.After(output, "Canvas/AdminPanel AdminPanelUIContoller.Connect"));
        }
    }
}
