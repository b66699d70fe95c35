// Stand-in for Unity's Application, PlayerPrefs (a small text file under persistentDataPath),
// QualitySettings, RenderSettings, Debug (to standard error) and Gizmos (nothing drawn).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public static class Application
    {
        static string persistentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-game");

        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");

        public static string persistentDataPath
        {
            get { return persistentPath; }
            // Unity's persistentDataPath is read-only; here setting it also makes PlayerPrefs
            // reload from the new folder.
            set { persistentPath = value; PlayerPrefs.DropCache(); }
        }

        public static bool isEditor { get { return false; } }
        /// <summary>
        /// These are fixed values in this stub; Unity reports the real editor state and platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static bool quitRequested { get; set; }

        /// <summary>
        /// Quit only sets quitRequested here, while Unity closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Uri.UnescapeDataString(p[0]), raw = Uri.UnescapeDataString(p[2]);
                    if (p[1] == "i") values[key] = int.Parse(raw, CultureInfo.InvariantCulture);
                    else if (p[1] == "f") values[key] = float.Parse(raw, CultureInfo.InvariantCulture);
                    else values[key] = raw;
                }
                return values;
            }
        }

        internal static void DropCache() { values = null; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        /// <summary>
        /// Each SetInt rewrites the whole file here; Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string raw = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + type + "\t" + Uri.EscapeDataString(raw));
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class QualitySettings
    {
        static int level = 5;

        public static string[] names { get { return new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" }; } }

        public static int GetQualityLevel() { return level; }

        /// <summary>
        /// applyExpensiveChanges is ignored in this stub.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            level = Math.Max(0, Math.Min(index, names.Length - 1));
        }

        internal static void Reset() { level = names.Length - 1; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message ?? "Null"); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + (message ?? "Null")); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
