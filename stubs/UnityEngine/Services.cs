// Stands in for the Unity engine, which cannot be had here: time, input, scene loading, logging,
// saved preferences and the inspector's attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Game time: each step is one frame of 0.02 s.
    /// </summary>
    public static class Time
    {
        public const float fixedDeltaTime = 0.02f;

        public const float deltaTime = fixedDeltaTime;

        public static float time { get; internal set; }
    }

    /// <summary>
    /// The mouse: a press by the host counts as down for the next step only.
    /// </summary>
    public static class Input
    {
        private static bool pressed;

        private static bool down;

        public static void Press()
        {
            pressed = true;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        internal static void BeginStep()
        {
            down = pressed;
            pressed = false;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>
        /// Loads the level at the end of the step: every object not kept leaves, and the host's
        /// builder for that level runs again.
        /// </summary>
        public static void LoadLevel(int level)
        {
            Engine.pendingLevel = level;
        }

        /// <summary>
        /// There is no browser here: prints the address.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("[open url] " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
        }
    }

    /// <summary>
    /// Saved values, kept in one text file that is written on each change.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string file = "PlayerPrefs.txt";

        private static Dictionary<string, string> values;

        public static string path
        {
            get { return file; }
            set
            {
                file = value;
                values = null;
            }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && v.StartsWith("i") ? int.Parse(v.Substring(1)) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out string v) && v.StartsWith("f") ? float.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Save(key, "i" + value);
        }

        public static void SetFloat(string key, float value)
        {
            Save(key, "f" + value.ToString(CultureInfo.InvariantCulture));
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Save(key, null);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save(null, null);
        }

        private static void Save(string key, string value)
        {
            if (value != null)
            {
                Values[key] = value;
            }
            else if (key != null)
            {
                Values.Remove(key);
            }
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    /// <summary>
    /// Yielded by a coroutine to wait that many seconds of game time.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }
}
