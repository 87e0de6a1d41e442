// A stand-in for the Unity engine, not the engine itself: preferences, the log, resources, and the
// games sign-in service (Social), which here signs in a local player with no server behind it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Kept in one small file, so the values outlast the program.
    /// </summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('\t', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        internal static void Open(string path)
        {
            file = path;
            values = null;
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out var value) ? value : "";
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, Values.Select(pair => pair.Key + "\t" + pair.Value));
        }
    }

    public class LocalUser
    {
        public bool authenticated { get; private set; }

        /// <summary>
        /// Signs in a local player and answers true.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public static class Social
    {
        public static LocalUser localUser { get; private set; } = new LocalUser();

        /// <summary>
        /// What ReportScore and ReportProgress were given this run.
        /// </summary>
        public static readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
        public static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        internal static void Reset()
        {
            localUser = new LocalUser();
            scores.Clear();
            achievements.Clear();
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.ContainsKey(board)) scores[board] = new List<long>();
            scores[board].Add(score);
            callback(true);
        }

        /// <summary>
        /// Lists, as the service's screen would, the scores that ReportScore was given this run.
        /// </summary>
        public static void ShowLeaderboardUI()
        {
            foreach (var board in scores) Console.WriteLine($"Leaderboard {board.Key}: {string.Join(", ", board.Value)}");
        }

        public static void ReportProgress(string achievement, double progress, Action<bool> callback)
        {
            achievements[achievement] = progress;
            callback(true);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// Reads a text file under the Resources folder, named as the engine names it: without its
        /// extension; null when there is none.
        /// </summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine("Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file != null ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
