using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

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
