// Stand-in for Unity's engine: time, input, scene loading, saved preferences, and the script runtime's parseFloat.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A fixed frame of 1/60 s.</summary>
    public static class Time
    {
        internal static long frame, levelFrame;

        /// <summary>
        /// Each frame lasts exactly 1/60 s here, while Unity measures deltaTime from the real frame
        /// time.
        /// </summary>
        public static float deltaTime => 1 / 60f;

        public static float time => frame / 60f;

        public static float timeSinceLevelLoad => (frame - levelFrame) / 60f;
    }

    /// <summary>Fed from the input lines, one frame at a time.</summary>
    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static (float, float)? click;

        /// <summary>
        /// An axis that was never fed reads 0 here, and an unknown button gives false, whereas
        /// Unity throws for an axis or button that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;

        public static bool GetButton(string buttonName) => held.Contains(buttonName);

        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !heldBefore.Contains(buttonName);

        public static bool GetKeyDown(string key) => GetButtonDown("key:" + key);
    }

    public static class Application
    {
        internal static string levelToLoad;
        internal static bool quitting;

        public static string loadedLevelName { get; internal set; }

        /// <summary>Takes effect after the frame.</summary>
        public static void LoadLevel(string name) => levelToLoad = name;

        public static void Quit()
        {
            Engine.Out.WriteLine("quit");
            quitting = true;
        }
    }

    /// <summary>Kept in a text file of key=value lines, as a device keeps them between runs.</summary>
    public static class PlayerPrefs
    {
        static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> values;

        public static string FilePath
        {
            get => path;
            set { path = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(path))
                {
                    foreach (var line in File.ReadAllLines(path))
                    {
                        var i = line.IndexOf('=');
                        values[line.Substring(0, i)] = line.Substring(i + 1);
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;

        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);

        public static void SetString(string key, string value) => Values[key] = value;

        /// <summary>
        /// Only this call writes the file here; Unity also writes preferences to disk when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
    }
}

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        public static float parseFloat(string value) =>
            float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : float.NaN;
    }
}
