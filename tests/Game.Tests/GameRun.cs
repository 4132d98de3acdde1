using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // One clean run of the game through the host: its own prefs file, LANG and UNITY_ADS_RESULT
    // cleared unless given, test switches off, Console.Out captured until disposed.
    internal sealed class GameRun : IDisposable
    {
        public const string Play = "Canvas/MenuSlider/map_01/levels/PlayButton";

        private readonly TextWriter _console = Console.Out;
        private readonly StringWriter _text = new StringWriter();
        private readonly TextWriter _output;
        private readonly string _prefs = Path.Combine(Path.GetTempPath(), $"game-tests-{Guid.NewGuid():N}.json");
        private HostSession _session;

        public GameRun(string lang = null)
        {
            File.Delete(_prefs);
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", _prefs);
            Environment.SetEnvironmentVariable("LANG", lang);
            Environment.SetEnvironmentVariable("UNITY_ADS_RESULT", null);
            PlayGamesPlatform.SignInFails = false;
            _output = TextWriter.Synchronized(_text);
            Console.SetOut(_output);
            Restart();
        }

        // FirebaseControllerDD.UpdateUserProperty prints from a pool thread.
        public string Output
        {
            get
            {
                lock (_output)
                {
                    return _text.ToString();
                }
            }
        }

        public static string Scene => SceneManager.GetActiveScene().name;

        // A new start of the game on the same prefs file (what the last run saved).
        public void Restart()
        {
            _session = new HostSession();
            _session.Start();
            UnityPurchasing.TestPurchasesSucceed = false;
        }

        // Runs the commands; returns what they printed.
        public string Do(params string[] commands)
        {
            var start = Output.Length;
            foreach (var command in commands)
            {
                _session.Execute(command);
            }

            return Output.Substring(start);
        }

        // From StartScene to the map, then the map's Play button (the next level) until its welcome screen closed.
        public string PlayNext(float wait = 5f)
        {
            return Do("click Canvas/ButtonStart", "wait 2", "click " + Play, "wait " + wait);
        }

        public static GameObject Find(string path)
        {
            return HostSession.Find(path) ?? throw new Xunit.Sdk.XunitException("no object at " + path);
        }

        public static string Text(string path)
        {
            return Find(path).GetComponent<Text>().text;
        }

        public static bool Shown(string path)
        {
            return Find(path).activeInHierarchy;
        }

        public static T Get<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        // The host path of an object, "#N" picking among same-named siblings.
        public static string PathOf(GameObject go)
        {
            var t = go.transform;
            var siblings = t.parent == null
                ? EngineHost.RootObjects.Select(x => x.transform)
                : t.parent.Cast<Transform>();
            var index = siblings.Where(x => x.name == t.name).ToList().IndexOf(t);
            var part = index > 0 ? $"{t.name}#{index}" : t.name;
            return t.parent == null ? part : PathOf(t.parent.gameObject) + "/" + part;
        }

        public void Dispose()
        {
            Console.SetOut(_console);
            PlayGamesPlatform.SignInFails = false;
            File.Delete(_prefs);
        }
    }
}
