// A stand-in for the Unity engine: the application, the saved preferences (kept in a file), the log
// and the inspector's attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        // no browser here: the address is written out
        public static void OpenURL(string url) => Debug.Log("Open URL: " + url);

        /// <summary>
        /// Any language but Russian reads as English in this stub, unlike Unity, which reports the
        /// device's own language.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;
    }

    // Kept in the file that UNITY_PLAYERPREFS names, else in PlayerPrefs.txt of the user's application data.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string path => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") is string file && file != ""
            ? file
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CreamInTheFace", "PlayerPrefs.txt");

        static Dictionary<string, string> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('\t', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string value) ? value : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// Each change is written to disk at once here, unlike Unity, which saves on
        /// PlayerPrefs.Save or on quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, Values.Select(pair => pair.Key + "\t" + pair.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }
}
