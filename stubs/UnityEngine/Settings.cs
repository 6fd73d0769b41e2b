// Stand-in for the Unity engine's PlayerPrefs (kept in persistentDataPath/playerprefs.txt), Screen, QualitySettings and Cursor.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedPath;

        static Dictionary<string, object> Prefs
        {
            get
            {
                string dir = Application.persistentDataPath;
                if (prefs != null && dir == loadedPath) return prefs;
                prefs = new Dictionary<string, object>();
                loadedPath = dir;
                string file = FilePath(dir);
                if (file == null || !File.Exists(file)) return prefs;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]);
                    if (p[0] == "int" && int.TryParse(p[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) prefs[key] = i;
                    else if (p[0] == "float" && float.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) prefs[key] = f;
                    else if (p[0] == "string") prefs[key] = Unescape(p[2]);
                }
                return prefs;
            }
        }

        static string FilePath(string dir) => string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, "playerprefs.txt");

        static void Write()
        {
            string file = FilePath(loadedPath);
            if (file == null) return;
            var lines = new List<string>();
            foreach (var kv in prefs)
            {
                string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                string val = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : Escape((string)kv.Value);
                lines.Add(type + "\t" + Escape(kv.Key) + "\t" + val);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, lines);
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each change is written to the file at once, unlike Unity, which keeps changes in memory
        /// until PlayerPrefs.Save or quit; this stub has no Save.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = value; Write(); }

        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static void SetInt(string key, int value) => Set(key, value);
        public static float GetFloat(string key, float defaultValue) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Write(); }
        public static void DeleteAll() { Prefs.Clear(); Write(); }

        internal static void Forget() { prefs = null; loadedPath = null; }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }
        /// <summary>
        /// A fixed list of three modes, unlike Unity, which lists the modes the display supports.
        /// </summary>
        public static Resolution[] resolutions => new[] { Res(640, 480), Res(1280, 720), Res(1920, 1080) };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        static Resolution Res(int w, int h) => new Resolution { width = w, height = h, refreshRate = 60 };
    }

    public static class QualitySettings
    {
        public static string[] names => new[] { "Low", "Medium", "High" };
        /// <summary>
        /// Does nothing here, and names is a fixed list, unlike Unity, where the levels come from
        /// the project's quality settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
        public static int vSyncCount { get; set; } = 1;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13 }
}
