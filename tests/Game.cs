using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Tests
{
    /// <summary>
    /// Runs the start program as a process of its own on a data folder, with typed input, and
    /// gives back what it shows. A new Game is a fresh data folder; Play again is a restart.
    /// </summary>
    public sealed class Game : IDisposable
    {
        public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        /// <summary>Environment variables of the started program (e.g. GAME_SERVER).</summary>
        public Dictionary<string, string> Variables { get; } = new Dictionary<string, string>();

        public string Play(params string[] lines)
        {
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "start.dll"));
            info.ArgumentList.Add("--data");
            info.ArgumentList.Add(DataFolder);
            foreach (var variable in Variables) info.Environment[variable.Key] = variable.Value;
            using var process = Process.Start(info);
            process.StandardInput.Write(string.Join("\n", lines) + "\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        /// <summary>
        /// Money that an earlier game left in the wallet, saved into the data folder (its
        /// PlayerPrefs) before the next start.
        /// </summary>
        public void SaveWallet(string currency, int value)
        {
            string file = Path.Combine(DataFolder, "PlayerPrefs.json");
            var prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
            prefs[currency] = "i:" + value;
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }

        const string Inventory = "UI/PlayerCanvas/Inventory/Items";

        /// <summary>The tap on the inventory screen's info row's button, which runs the item's action.</summary>
        public const string Action = Inventory + "/Grid/InfoSlot(Clone)/Actions/ActionButton(Clone) SimpleUISlot.Click";

        /// <summary>The inventory screen's tab of a category, and a tap on its n-th slot, which shows the info row.</summary>
        public static string[] Tab(int type, int slot = 1)
            => new[] { $"{Inventory} InventoryUIController.CreateSlots {type}", $"{Inventory}/Grid/InventorySlot(Clone)[{slot}] SimpleUISlot.Click" };

        /// <summary>
        /// The inventory screen's action on an item, as the player taps it: the HUD opens the
        /// screen, the item's tab lists it, a tap on its slot (the n-th of the tab) shows the info
        /// row, the row's button runs the action, and the game's canvas comes back.
        /// </summary>
        public static string[] Use(int id, int slot = 1)
            => Lines("UI/GameCanvas/Hud HudMenuUIContoller.OpenInventoryMenu", Tab(id / 1000000 - 10, slot), Action, "UI GameUIManager.SetActiveController GameCanvasUIController");

        /// <summary>
        /// The player's taming of an animal: feed in the inventory, the animal brought down by the
        /// player's blows and in front of the player, a tap on it opens the feed panel and the feed
        /// chosen there is moved in.
        /// </summary>
        public static string[] Tame(string animal) => new[]
        {
            "Items Items.Drop 14000003 2", animal + " SmartAI.GetDamage 39 -1 @Player", animal + " SmartAI.GetDamage 39 -1 @Player", animal + " Transform.position=(0, 0, 1)",
            "Canvas/ScreenTouch SimpleButton.Touch 960 166 0.1", "wait 1.5", "UI/PlayerCanvas/Inventory/Items/Grid/InventorySlot(Clone) SimpleUISlot.Click",
            "UI/PlayerCanvas/Inventory/Farm FarmUIController.MoveItem"
        };

        /// <summary>Typed lines put together from single lines and runs of lines.</summary>
        public static string[] Lines(params object[] parts) => parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();

        /// <summary>What the game showed after the typed line.</summary>
        public static string After(string output, string line)
        {
            return output.Substring(output.IndexOf("> " + line) + line.Length + 2);
        }

        /// <summary>What the game showed after the typed line, up to the next typed line.</summary>
        public static string Reply(string output, string line)
        {
            string after = After(output, line);
            return after.Substring(0, after.IndexOf("\n> "));
        }

        public void Dispose()
        {
            if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
        }
    }
}
