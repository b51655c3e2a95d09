using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Host;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A run of the host for one test: its own data folder, and the game's static state as on a new
    /// start of the program.
    /// </summary>
    public sealed class Play : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        readonly StringWriter _log = new StringWriter();

        public Play(int seed = 0) => Start(seed);

        public Session Session { get; private set; }

        /// <summary>Everything printed since the first start.</summary>
        public string Log => _log.ToString();

        /// <summary>Ends the program and starts it again on the same saved data.</summary>
        public void Restart(int seed = 0)
        {
            PlayerPrefs.Save();
            Start(seed);
        }

        void Start(int seed)
        {
            Engine.Reset();
            FreshStatics();
            Session = new Session(seed, Dir, _log);
            Session.Start();
        }

        /// <summary>Runs typed commands; returns what they printed.</summary>
        public string Do(params string[] commands)
        {
            int from = _log.GetStringBuilder().Length;
            foreach (string command in commands) Session.Execute(command);
            return _log.ToString().Substring(from);
        }

        public static Player Me => GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();

        /// <summary>The round's player, alive or not.</summary>
        public static Player Hero => GameManager.Link.player;

        /// <summary>The scene's active components of that type.</summary>
        public static T[] Active<T>() where T : Component => Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        /// <summary>Puts a thing beside the round's player, dx along x.</summary>
        public static void Near(Component what, float dx = 1.5f) => what.transform.position = Hero.transform.position + new Vector3(dx, 0f, 0f);

        /// <summary>Chooses the mode in the menu and plays: the "Game" scene is loaded and started.</summary>
        public void StartRound(string mode = "Classic") => Do("tap MI_MenuGameMode.Show", "tap MI_MenuGameMode.ChooseGameMode " + mode, "tap MI_MenuGameMode.LoadNewGameLevel", "wait 0.02");

        /// <summary>The scene's component of that type, an active one first.</summary>
        public static T Get<T>() where T : Component
        {
            Object[] active = Object.FindObjectsOfType(typeof(T));
            if (active.Length > 0) return (T)active[0];
            foreach (Object o in Resources.FindObjectsOfTypeAll(typeof(T)))
                if (Engine.Roots().Contains(((T)o).transform.root.gameObject)) return (T)o;
            throw new InvalidOperationException("no " + typeof(T).Name + " in the scene");
        }

        public void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
        }

        static Dictionary<FieldInfo, object> _firstStatics;

        /// <summary>The game's static fields back to their first values, as in a new process.</summary>
        static void FreshStatics()
        {
            if (_firstStatics == null)
            {
                _firstStatics = new Dictionary<FieldInfo, object>();
                foreach (Type type in typeof(Player).Assembly.GetTypes())
                {
                    if (type.IsGenericTypeDefinition) continue;
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                    foreach (FieldInfo f in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly) _firstStatics[f] = f.GetValue(null);
                }
            }
            foreach (KeyValuePair<FieldInfo, object> first in _firstStatics) first.Key.SetValue(null, first.Value);
        }
    }
}
