using System;
using System.IO;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Does the host's part: sets the data folder, loads the game scene, runs the player loop and
    /// reads typed lines as the player's input (see <see cref="Input"/>).
    /// </summary>
    public static class Program
    {
        /// <summary>Frames that run after each typed line.</summary>
        public const int FramesPerLine = 10;

        public static int Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data") Application.persistentDataPath = Path.GetFullPath(args[i + 1]);
            }
            Run(Console.In);
            return 0;
        }

        /// <summary>Starts the game, plays the input line by line, and ends it as the host would on quit.</summary>
        public static void Run(TextReader input)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            GameScene.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene(GameScene.Name);
            Engine.Frame();
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Debug.Log("> " + line.Trim());
                if (Input.Play(line.Trim()))
                {
                    for (int i = 0; i < FramesPerLine; i++) Engine.Frame();
                }
            }
            foreach (var go in Engine.Objects) go.SendMessage("OnApplicationQuit");
            Engine.Reset();
        }
    }
}
