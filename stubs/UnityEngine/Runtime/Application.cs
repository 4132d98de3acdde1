// Stand-in for the Unity engine: Application, Resources/TextAsset, Debug, Screen and engine exceptions.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Russian = 30
    }

    public static class Application
    {
        // From env var LANG: "ru..." is Russian, anything else English.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("ru", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Russian : SystemLanguage.English;
            }
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            EngineHost.QuitRequested = true;
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string name, string text)
        {
            this.name = name;
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        // The file Resources/<path>.* beside the running assembly, or null.
        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            string directory = Path.GetDirectoryName(full);
            string fileName = Path.GetFileName(full);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            string match = Directory.GetFiles(directory, fileName + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            // Only a TextAsset can come back here, and any other T gives null; Unity loads any
            // asset type from its Resources folders.
            return match == null ? null : new TextAsset(fileName, File.ReadAllText(match)) as T;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(Format(message));
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + Format(message));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + Format(message));
        }

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine("Error: " + exception);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        private static string Format(object message) => message?.ToString() ?? "Null";
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed here; Unity reports the current screen or window height in pixels.
        /// </summary>
        public static int height => 1920;
    }

    public class UnityException : Exception
    {
        public UnityException(string message)
            : base(message)
        {
        }
    }
}
