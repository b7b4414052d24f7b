/*
 * Tests of the boat, the world map, travel, wrecks, the map event flag and the compass, written as
 * typed lines. A line such as "path Component.member" is read back, "=value" sets the member,
 * trailing words are arguments to a call, and "wait n" lets time run. Asserts then search the
 * echoed log. A later Play on the same Game runs the game again over the data the earlier Play
 * saved, which the restart checks rely on. ShiftWreckStarts edits that saved data between two runs
 * to fake time passing while the game is closed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class BoatingTests
    {
        const string Board = "Boat BoatController.Board";
        const string OpenMap = "UI/GameCanvas GameCanvasUIController.OpenMap";
        const string TapCentre = "UI/GlobalMap/Panel/Touch SimpleButton.Touch 960 540 0.1";
        /// <summary>
        /// Sail and Drift call the same button handler and differ only in its flag. The drift test
        /// shows that True, unlike False, costs no energy.
        /// </summary>
        const string Sail = "UI/GlobalMap/Panel/Info InfoPanelUIController.SwimButton False";
        const string Drift = "UI/GlobalMap/Panel/Info InfoPanelUIController.SwimButton True";
        const string Durability = "UI/GlobalMap/Panel/Boat/Panel/Durability Slider.value";

        [Fact]
        public void BoardingMakesTheBoatInUseAndPointsTheMapAtItLeavingClearsIt()
        {
            using var game = new Game();
            string output = game.Play(Board, "BoatManager BoatManager.boatController", "GlobalMap/Pointer Transform.position",
                "Boat BoatController.Leave", "BoatManager BoatManager.boatController");
            Assert.Contains("boatController = Boat (BoatController)", output);
            Assert.Contains("Pointer Transform.position = (100.0, 0.0, 100.0)", output);
            // After leaving, the second read prints nothing after "boatController = ". The \r?
            // accepts either line ending.
            Assert.Matches(@"boatController = \r?\n", Game.After(output, "Boat BoatController.Leave"));
        }

        [Fact]
        public void HudOpensTheMapWhosePanAndZoomMoveItsCameraAndBackReturnsToTheGame()
        {
            using var game = new Game();
            string output = game.Play(OpenMap, "Player/Camera Camera.enabled", "UI/GlobalMap/Panel/Scale Slider.value=0.5",
                "GlobalMap/Camera Transform.position", "GlobalMap/Islands/NorthIsland/Pointer Transform.localScale",
                "UI/GlobalMap/Panel/Drag SimpleJoystick.Drag -1 0 5", "wait 6", "GlobalMap/Camera Transform.position",
                "UI/GlobalMap GlobalMapUIController.BackToGame", "GlobalMap/Camera Camera.enabled", "Player/Camera Camera.enabled");
            Assert.Contains("SetActiveController GlobalMap", output);
            // While the map is open, the player's camera object is inactive, so reading it gives
            // "No active object" rather than a value.
            Assert.Contains("No active object Player/Camera", output);
            Assert.Contains("Camera Transform.position = (500.0, 700.0, 500.0)", output);
            Assert.Contains("Pointer Transform.localScale = (55.0, 55.0, 55.0)", output);
            // After the drag and the wait, the map camera has moved from x 500 to x 1500, with y
            // and z unchanged.
            Assert.Contains("Camera Transform.position = (1500.0, 700.0, 500.0)", output);
            string back = Game.After(output, "UI/GlobalMap GlobalMapUIController.BackToGame");
            Assert.Contains("No active object GlobalMap/Camera", back);
            Assert.Contains("Player/Camera Camera.enabled = True", back);
        }

        [Fact]
        public void TappedIslandShowsItsBalanceRowsAndAMissHidesThePanel()
        {
            using var game = new Game();
            string output = game.Play(OpenMap, TapCentre, "UI/GlobalMap/Panel/Info/Resources/ResourceSlot(Clone)/Icon Image.sprite",
                "UI/GlobalMap/Panel/Info/Tip Transform.position", "UI/GlobalMap/Panel/Touch SimpleButton.Touch 0 0 0.1",
                "UI/GlobalMap/Panel/Info Transform.position", TapCentre, Sail);
            Assert.Contains("Info/Name = North Island", output);
            Assert.Contains("Info/Pvp = Disabled", output);
            Assert.Contains("Icon Image.sprite = Stone (Sprite)", output);
            Assert.Contains("Tip Transform.position = ", output);
            // The tap and Sail come without boarding first, so sailing fails with this error, and
            // the later miss hides the info panel.
            Assert.Contains("Error: !BoatManager.Instance BoatController", output);
            Assert.Contains("No active object UI/GlobalMap/Panel/Info", output);
        }

        [Fact]
        public void SailingDrawsTheRouteCountsDownAndASavedTripGoesOnAfterARestartToItsEnd()
        {
            using var game = new Game();
            string sailing = game.Play(Board, OpenMap, TapCentre, Sail, "PathManager LineRenderer.positionCount", "wait 1");
            Assert.Contains("[PathManager] -> SetActive.", sailing);
            Assert.Contains("positionCount = 2", sailing);
            // One second into the trip the countdown reads 10 s, and the trip has not yet
            // finished.
            Assert.Contains("Timer = 00:00:10", sailing);
            Assert.DoesNotContain("Finish!", sailing);

            // The restarted game resumes the saved trip. It reads 5 s left at some point and
            // reaches Finish within the 11 s waited.
            string resumed = game.Play(OpenMap, "wait 11");
            Assert.Contains("[PathManager] -> Resume to NorthIsland", resumed);
            Assert.Contains("Timer = 00:00:05", resumed);
            Assert.Contains("[PathManager] -> Finish!", resumed);
            Assert.Contains("[Callers] -> OnTravelFinished North Island", resumed);
            // One more run logs no Resume, so a finished trip is not kept.
            Assert.DoesNotContain("Resume", game.Play());
        }

        [Fact]
        public void BoatBarsFollowDurabilityAndEnergyWhileSailingAndDriftingCostsNoEnergy()
        {
            using var game = new Game();
            // The durability bar is read three times: before sailing, after 3 s of sailing, and
            // after 3 s of drifting.
            string output = game.Play(Board, OpenMap, Durability, TapCentre, Sail, "wait 3", Durability, TapCentre, Drift, "wait 3", Durability);
            Assert.Contains("Energy = 100/100", output);
            Assert.Contains("Durability Slider.value = 1", output);
            string sailed = Game.After(output, "wait 3");
            Assert.Contains("Energy = 97/100", sailed);
            // Three seconds of sailing take energy from 100 to 97 and durability from 1 to 0.82.
            Assert.Contains("Durability Slider.value = 0.82", sailed);
            string drifted = Game.After(output, Drift);
            Assert.DoesNotContain("Energy = ", drifted);
            Assert.Contains("Timer = 00:05:20", drifted);
            // Drifting prints no energy line at all, yet durability still falls from 0.82 to 0.77.
            Assert.Contains("Durability Slider.value = 0.77", drifted);
        }

        [Fact]
        public void WrecksShowForTheirTimeWhichSurvivesARestartAndGoWhenItEnds()
        {
            using var game = new Game();
            string first = game.Play(OpenMap);
            Assert.Contains("SetActive trueFIRST_WRECK", first);
            Assert.Contains("SetActive trueGAME_DELAYED_WRECK", first);
            Assert.DoesNotContain("OFFLINE_DELAYED_WRECK", first);
            Assert.Contains("Pointer/Title = 00:59:5", first);
            Assert.Contains("SetActive trueGAME_DELAYED_WRECK", game.Play(OpenMap));

            // A day and 59.5 minutes pass while the game is closed: the offline wreck has 30 s left.
            ShiftWreckStarts(game, TimeSpan.FromMinutes(24 * 60 + 59.5));
            string later = game.Play("wait 35", OpenMap);
            // Only the part logged before "> wait 35" is kept, which is what the restarted game
            // shows while starting.
            string start = later.Split("> wait 35")[0];
            Assert.Contains("SetActive trueOFFLINE_DELAYED_WRECK", start);
            Assert.Contains("Pointer/Title = 00:00:", start);
            Assert.DoesNotContain("SetActive trueFIRST_WRECK", start);
            Assert.DoesNotContain("SetActive trueGAME_DELAYED_WRECK", start);
            string opened = Game.After(later, OpenMap);
            // The 35 s waited outlast the offline wreck's remaining 30 s, so opening the map now
            // turns it off. The game logs that through its error output.
            Assert.Contains("Error: SetActive falseOFFLINE_DELAYED_WRECK", opened);
            Assert.Contains("SetActive trueFIRST_WRECK", opened);
        }

        [Fact]
        public void MapEventFlagIsSetReadAndKeptOverARestart()
        {
            using var game = new Game();
            const string Event = "GlobalMap/GameEvents GlobalMapGameEvent.";
            string output = game.Play(Event + "InCondition", Event + "IsDemoted=True", Event + "InCondition");
            Assert.Contains("InCondition = True", output);
            // Setting IsDemoted to True makes InCondition read False.
            Assert.Contains("InCondition = False", Game.After(output, "IsDemoted=True"));
            string restart = game.Play(Event + "IsDemoted", Event + "IsDemoted=False", Event + "InCondition");
            // The True set in the previous run is read back after the restart. Setting it False
            // then makes InCondition True again.
            Assert.Contains("IsDemoted = True", restart);
            Assert.Contains("InCondition = True", restart);
        }

        [Fact]
        public void CompassStripFollowsTheHeadingWrappedToHalfATurn()
        {
            using var game = new Game();
            const string Strip = "UI/GameCanvas/Hud/Compass RectTransform.localPosition";
            string output = game.Play("Player Transform.eulerAngles=(0, 90, 0)", Strip, "Player Transform.eulerAngles=(0, 270, 0)", Strip);
            // A heading of 90 puts the strip at -144. A heading of 270 wraps to -90 and puts it at
            // +144, so the sign follows the wrapped angle.
            Assert.Contains("localPosition = (-144.0, 0.0, 0.0)", output);
            Assert.Contains("localPosition = (144.0, 0.0, 0.0)", output);
        }

        /// <summary>Moves the stored starts of the wreck events back, as if that time had passed.</summary>
        static void ShiftWreckStarts(Game game, TimeSpan passed)
        {
            string file = Path.Combine(game.DataFolder, "PlayerPrefs.json");
            // The pattern matches every stored value whose key ends in _WRECK and whose text is
            // "s:" followed by a timestamp. Group 1 keeps the key end and prefix, and group 2 is
            // the timestamp. For example, a start of 12:00:00 moved back by a day and 59.5 minutes
            // becomes 11:00:30 on the day before.
            string json = Regex.Replace(File.ReadAllText(file), "(_WRECK\":\"s:)([^\"]+)\"", m =>
            {
                // The escaped plus sign is turned back into '+' so that a positive UTC offset
                // parses. RoundtripKind keeps the offset or kind the value was saved with.
                var start = DateTime.Parse(m.Groups[2].Value.Replace("\\u002B", "+"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                // The shifted start is written in round-trip "o" form with a plain '+', which the
                // next run reads back.
                return m.Groups[1].Value + (start - passed).ToString("o", CultureInfo.InvariantCulture) + "\"";
            });
            File.WriteAllText(file, json);
        }
    }
}
