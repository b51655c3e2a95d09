using System;
using System.Globalization;
using System.IO;
using StandIn;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// One run of the game: the Unity player's part. It registers the build list, loads "Menu" and
    /// turns each typed command into taps, joystick moves, key presses or waiting frames.
    /// </summary>
    public class Session
    {
        readonly TextWriter _out;

        public Session(int seed, string dataDir, TextWriter output)
        {
            _out = output;
            Debug.Out = output;
            Engine.Reset();
            UnityEngine.Random.InitState(seed);
            if (dataDir != null) Application.persistentDataPath = Path.GetFullPath(dataDir);
            Application.identifier = VersionControl.F2PBundleID;
            Engine.AddScene("Menu", Scenes.BuildMenu);
            Engine.AddScene("Game", Scenes.BuildGame);
        }

        public void Start()
        {
            Engine.Boot("Menu");
            Engine.Step();
        }

        /// <summary>Reads commands until quit or the end of input.</summary>
        public void Run(TextReader input)
        {
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
                if (!Execute(line)) break;
            PlayerPrefs.Save();
        }

        /// <summary>Runs one command; false when it ends the session.</summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            string rest = words.Length > 1 ? words[1] : string.Empty;
            try
            {
                switch (words[0])
                {
                    case "quit":
                        return false;
                    case "wait":
                        Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    default:
                        _out.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidOperationException)
            {
                _out.WriteLine("error: " + e.Message);
            }
            PlayerPrefs.Save();
            return !Engine.QuitRequested;
        }

        /// <summary>Lets the frames of that many seconds run.</summary>
        public void Wait(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step();
        }
    }
}
