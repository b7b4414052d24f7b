/*
 * Drives the player's stats, movement, equipment, levelling and attack by sending typed lines to a
 * Game through Play and parsing the console text that comes back. Each line names an object path
 * and a member, with arguments, a trailing "=value" for a write, or "wait n" to let game time
 * pass. Reads print "member = value", and Values collects every number printed after a given
 * prefix, so readings taken before and after a step can be compared. A second Play on the same
 * Game is treated as a restart, which shows whether what SaveAll stored comes back.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class PlayerTests
    {
        /// <summary>
        /// These are read lines. Appending "=n" turns one into a write, as the hunger test does
        /// with Hunger + "=0".
        /// </summary>
        const string Hunger = "Player PlayerStats.Hunger.CurrentValue", Health = "Player PlayerStats.Health.CurrentValue";
        const string Stamina = "Player PlayerStaminaManager._stamina.CurrentValue", Position = "Player Transform.position";
        /// <summary>
        /// Save's argument is the slot to write, so a later Play on the same Game can read slot 1
        /// back.
        /// </summary>
        const string Tap = "Canvas/ScreenTouch SimpleButton.Touch 960 540 0.1", Save = "SaveController SaveController.SaveAll 1";
        /// <summary>
        /// Controlls ends in a dot so a method can be appended, as in Controlls + "SetRun True".
        /// Stick drags the movement joystick along its second axis, which the movement test reads
        /// as motion along z.
        /// </summary>
        const string Stick = "UI/GameCanvas/Controlls/Stick SimpleJoystick.Drag 0 1 1", Controlls = "UI/GameCanvas/Controlls PlayerControllsUIController.";

        /// <summary>The numbers shown right after the text (a typed read's "member = "), in order.</summary>
        static float[] Values(string output, string before)
        {
            // Escaping matters because prefixes contain dots and parentheses. The match takes the
            // run of digits, minus signs, dots and E after the prefix, so 1.5E-05 stays whole. It
            // stops at a comma or ")", so the prefix "(0.0, 1.0, " on "(0.0, 1.0, 2.0)" yields
            // 2.0. Parsing uses the invariant culture so the machine's locale cannot change the
            // decimal point.
            return Regex.Matches(output, Regex.Escape(before) + "([-0-9.E]+)").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
        }

        [Fact]
        public void StatsFallWithTimeHealthWithHungerAtZeroEatingRestoresArmourReducesAndTheyComeBack()
        {
            using var game = new Game();
            string played = game.Play(Game.Lines(Hunger, "wait 3", Hunger, Health, Hunger + "=0", "wait 3", Health,
                "Items Items.Drop 14000002 1 11000001 1", Game.Use(14000002), Hunger,
                Game.Use(11000001), Health, "Player PlayerStats.GetDamage 50 5", Health, "Player PlayerStats.GetDamage 50 5", Save, Hunger));
            // The assertions rely on this print order: hunger[0] at start, [1] after three
            // seconds, [2] after eating and [3] just before saving. For health, [0] is after the
            // first wait, [1] after three seconds at zero hunger, [2] after putting on the armour,
            // and [3] and [4] follow each hit.
            float[] hunger = Values(played, Hunger + " = "), health = Values(played, Health + " = ");
            // Hunger falls two to three units in three seconds.
            Assert.InRange(hunger[0] - hunger[1], 2f, 3f);
            Assert.Contains("[UI] Canvas/Tips/Text = Im so hungry", played);
            // Health is expected to drain only while hunger is held at zero.
            Assert.InRange(health[0] - health[1], 2.5f, 4.5f);
            // Eating from zero leaves hunger between 19 and 20.
            Assert.InRange(hunger[2], 19f, 20f);
            // With the armour on, a hit of 50 costs only about 23 health. The second hit wears the
            // armour out, as the next assertion checks.
            Assert.InRange(health[2] - health[3], 22.5f, 23.1f);
            Assert.Contains("LeatherArmour broken.", played);

            // After the restart, hunger must be within two units below, or one above, the last
            // reading taken before the save.
            Assert.InRange(Values(game.Play(Hunger), Hunger + " = ")[0], hunger.Last() - 2, hunger.Last() + 1);
        }

        [Fact]
        public void StickMovesRunDrainsStaminaCrouchHidesJumpOverridesSensitivityTurnsAndPositionIsKeptPerSlot()
        {
            using var game = new Game();
            string played = game.Play(Stick, "wait 1", Position, Controlls + "SetRun True", Stick, "wait 1", Stamina, Position,
                "SaveController SaveController.SaveAll 2", Controlls + "SetCrouch True", "PostProcessManager PostProcessVolume.enabled",
                "Player PlayerStats.Invisibility", Controlls + "Jump True", "Player PersonInput.ForceState", Stick, "wait 1", Save,
                "SettingsController SettingsController.SetSensitivity 3", "UI/GameCanvas/Controlls/Look SimpleJoystick.Drag 1 0 1", "wait 1",
                "Player Transform.eulerAngles");
            // Only positions printed as (0.0, 1.0, z) match. z[0] is the z after walking for a
            // second, and z[1] is the z after running for a second more.
            float[] z = Values(played, Position + " = (0.0, 1.0, ");
            // Walking covers about two units in a second and running about five.
            Assert.InRange(z[0], 1.8f, 2.1f);
            Assert.InRange(z[1] - z[0], 4.7f, 5.1f);
            Assert.InRange(Values(played, Stamina + " = ")[0], 98f, 99f);
            Assert.Contains("PostProcessVolume.enabled = True", played);
            Assert.Contains("PlayerStats.Invisibility = 1", played);
            Assert.Contains("PersonInput.ForceState = Jump", played);
            // With sensitivity 3, a one-second sideways drag of the look stick must turn the yaw
            // by 12 to 13.5 degrees.
            Assert.InRange(Values(played, "Transform.eulerAngles = (0.0, ")[0], 12f, 13.5f);

            // The restart reads the position it starts at, then chooses slot 2 and connects. Slot
            // 1 was saved after the last stick move, and slot 2 right after the run.
            string restart = game.Play(Position, "Canvas/ServerChoose ServerChooseUIController.SelectServer 2", "Canvas/ServerChoose ServerChooseUIController.Connect", Position);
            float[] slots = Values(restart, Position + " = (0.0, 1.0, ");
            Assert.True(slots[0] > z[1] + 0.5f);
            // Slot 2 must bring back the position saved after the run, to one decimal place.
            Assert.Equal(z[1], slots[1], 1);
        }

        [Fact]
        public void RunningBackwardsAndSwimmingDrainStaminaToo()
        {
            using var game = new Game();
            // Dropping the player to y -20 must put it into the Swim state, where stamina keeps
            // draining.
            string played = game.Play(Controlls + "SetRun True", "UI/GameCanvas/Controlls/Stick SimpleJoystick.Drag 0 -1 1", "wait 1", Stamina,
                "Player Transform.position=(0, -20, 0)", "wait 1", "Player PersonInput.ForceState", Stamina);
            float[] stamina = Values(played, Stamina + " = ");
            Assert.InRange(stamina[0], 98f, 99f);
            Assert.Contains("PersonInput.ForceState = Swim", played);
            Assert.InRange(stamina[0] - stamina[1], 1f, 3f);
        }

        [Fact]
        public void WeaponArmourAndArrowsAreEquippedAndComeBackAndAWornOutWeaponBreaks()
        {
            using var game = new Game();
            string played = game.Play(Game.Lines("Items Items.Drop 13000001 1 11000001 1 16000001 20", Game.Use(13000001), Game.Use(11000001),
                Game.Use(16000001), "Player PlayerEquipManager.EquipedItems.Count", "DataBaseManager DataBaseManager.INVENTORY_LIMIT",
                "Player PlayerEquipManager.UnequipItem Supply", "Player PlayerEquipManager.EquipedItems.Count", Save));
            Assert.Contains("OnWeaponEquiped", played);
            // Weapon, armour and arrows make three equipped items, and unequipping the Supply slot
            // leaves two.
            Assert.Equal(new[] { 3f, 2f }, Values(played, "EquipedItems.Count = "));
            Assert.Contains("INVENTORY_LIMIT = 14", played);

            string restart = game.Play("Player PlayerAttack.EquipedWeapon.Name", "DataBaseManager DataBaseManager.INVENTORY_LIMIT",
                "Player PlayerAttack.EquipedWeaponDurability.Durability=1", Tap, "wait 1", "Player PlayerAttack.EquipedWeapon");
            Assert.Contains("EquipedWeapon.Name = WoodenAxe", restart);
            Assert.Contains("INVENTORY_LIMIT = 14", restart);
            Assert.Contains("[UI] UI/GameCanvas/ItemsLog/LogSlot(Clone)/Text = WoodenAxe broken.", restart);
            // Multiline lets $ match at a line end, so this requires a read that prints
            // "EquipedWeapon = " with nothing after it.
            Assert.Matches(new Regex("EquipedWeapon = $", RegexOptions.Multiline), restart);
        }

        [Fact]
        public void DropsGiveExperienceTheLevelRisesAtItsThresholdAndIsSaved()
        {
            using var game = new Game();
            string played = game.Play("Items Items.Drop 12000001 1 14000001 1 14000002 1 14000003 1 11000001 1 16000001 1 13000001 1",
                "Player PlayerLevelManager.CurrentLevel", "Items Items.Drop 12000001 1", "Player PlayerLevelManager.CurrentLevel",
                "Player PlayerLevelManager.GetExpToNextLevel 8", Save);
            // The whole part of CurrentLevel is the level, so casting to int drops the progress:
            // 2.25 becomes 2.
            float[] level = Values(played, "CurrentLevel = ");
            Assert.Equal(1, (int)level[0]);
            Assert.Equal(2, (int)level[1]);
            // The progress into a level is measured from its start: the fraction of the current level.
            Assert.Equal(level[1] - 2, Values(played, "GetExpToNextLevel 8 = ")[0], 3);
            // A fresh Play must read the same level, fraction included.
            Assert.Equal(level[1], Values(game.Play("Player PlayerLevelManager.CurrentLevel"), "CurrentLevel = ")[0]);
        }

        [Fact]
        public void TapAttacksTheLastTargetAlongTheCrosshairWhichLosesHealthWearsTheWeaponAndCostsStamina()
        {
            using var game = new Game();
            // The bandit stands between the player and the boulder, which the sweep reaches last.
            string played = game.Play(Game.Lines("Bandit Transform.position=(0, 2, 1.2)", "UI/GameCanvas/CrossHair CrossHairUIController.CurrentState", "Items Items.Drop 13000001 1", Game.Use(13000001),
                "UI/GameCanvas/CrossHair CrossHairUIController.CurrentState", Tap, "wait 0.3", Stamina, "wait 0.5",
                "Player PlayerAttack.EquipedWeaponDurability.Durability", "Boulder EnvironmentObject.Health.CurrentValue", "Player Animator.GetBool IsAttack",
                Controlls + "SetRun True", "UI/GameCanvas/Controlls/Stick SimpleJoystick.Drag 0 -1 1", "wait 1", "UI/GameCanvas/CrossHair CrossHairUIController.CurrentState"));
            // The three state reads come before equipping, after equipping the axe, and after
            // running backwards for a second.
            Assert.Equal(new[] { "Empty", "CanAttack", "Empty" }, Regex.Matches(played, @"CurrentState = (\w+)").Select(m => m.Groups[1].Value));
            // The swing must land on the boulder behind the bandit, leaving it at 88%, the same 88
            // the health read shows.
            Assert.Contains("[TargetInfoUIController] -> Rock: 88%", played);
            // Stamina is read 0.3 seconds after the tap, once the swing's cost has been taken.
            Assert.InRange(Values(played, Stamina + " = ")[0], 93f, 93.5f);
            Assert.Contains("Durability = 99", played);
            Assert.Contains("Health.CurrentValue = 88", played);
            Assert.Contains("GetBool IsAttack = False", played);
        }

        [Fact]
        public void TapWithoutAWeaponOrWithTooLittleStaminaDoesNotAttack()
        {
            using var game = new Game();
            // A refillFactor of 0 keeps stamina at 4 for the second tap.
            string played = game.Play(Game.Lines(Tap, "wait 1", "Items Items.Drop 13000001 1", Game.Use(13000001), "Player PlayerStaminaManager.refillFactor=0", Stamina + "=4", Tap, "wait 1",
                "Player PlayerAttack.EquipedWeaponDurability.Durability"));
            Assert.DoesNotContain("OnAttackPeak", played);
            // The blocked tap must leave the new weapon's durability at 100.
            Assert.Contains("Durability = 100", played);
        }
    }
}
