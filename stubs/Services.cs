// Stand-in for the Unity engine, not Unity itself: the player's application calls, saved
// preferences, bundled resources and the games service (Social), kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        private static string savePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".swipegame", "files");

        /// <summary>A folder under the user's home; the host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(savePath);
                return savePath;
            }
            internal set { savePath = value; }
        }

        public static string dataPath => AppContext.BaseDirectory;

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only Korean and English are recognised; every other UI culture gives Unknown,
                // unlike Unity, which reports the device language from a much longer list.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ko": return SystemLanguage.Korean;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>Switches at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.pendingScene = name;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { sceneName = name };
            Engine.loads.Add(op);
            return op;
        }

        /// <summary>
        /// This prints and sets a flag for the host instead of closing the program, as Unity's
        /// player would.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("Quit");
            Engine.HasQuit = true;
        }

        /// <summary>
        /// This only prints the address, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }

        /// <summary>
        /// This only prints the name and writes no file, unlike Unity, which saves an image of the
        /// screen under that name.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            Console.WriteLine("Screenshot: " + filename);
        }
    }

    /// <summary>Kept in a file under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        internal static void Load()
        {
            values.Clear();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int tab = line.IndexOf('\t');
                    values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
        }

        private static void Set(string key, string value)
        {
            values[key] = value;
            File.WriteAllLines(FilePath, values.Select(v => v.Key + "\t" + v.Value));
        }

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out string v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i:" + value);
        }

        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out string v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, "s:" + value);
        }
    }

    /// <summary>Assets from the Resources folder beside the program.</summary>
    public static class Resources
    {
        /// <summary>A .txt or .bytes file as a TextAsset, else a .png as a Sprite, else null.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string ext in new[] { ".txt", ".bytes" })
            {
                if (File.Exists(file + ext))
                    return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file + ext) };
            }
            return Load<Sprite>(path);
        }

        /// <summary>A Sprite named after Resources/path.png where that file exists.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite) && File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")))
                return (T)(Object)new Sprite { name = Path.GetFileName(path) };
            return null;
        }
    }

    /// <summary>
    /// Stand-in for the games service: it keeps each leaderboard's best score and the unlocked
    /// achievements in memory, and its screens print them.
    /// </summary>
    public static class Social
    {
        private static readonly Dictionary<string, long> boards = new Dictionary<string, long>();
        private static readonly List<string> unlocked = new List<string>();

        internal static void Reset()
        {
            boards.Clear();
            unlocked.Clear();
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!boards.TryGetValue(board, out long best) || score > best)
                boards[board] = score;
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100.0 && !unlocked.Contains(achievementID))
                unlocked.Add(achievementID);
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Leaderboards: " + string.Join(", ", boards.Select(b => b.Key + " " + b.Value)));
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Achievements: " + string.Join(", ", unlocked));
        }
    }
}
