// Stand-in for Unity's static services (log, saved settings, application, screen, input): host-driven state only.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("ERROR: " + message);
        }
    }

    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, int> values = new Dictionary<string, int>();

        // Host side: sets the file the values live in and reads it (a missing file is empty).
        public static void Load(string filePath)
        {
            path = filePath;
            values.Clear();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }
                int value;
                if (int.TryParse(line.Substring(eq + 1), out value))
                {
                    values[line.Substring(0, eq)] = value;
                }
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Each SetInt here rewrites the whole file at once, while Unity writes prefs to disk only
        /// on PlayerPrefs.Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Console.WriteLine("[prefs] " + key + "=" + value);
            if (path == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(path, lines);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }

        public static RuntimePlatform platform => Runner.platform;

        public static void OpenURL(string url)
        {
            Console.WriteLine("[open] " + url);
        }

        /// <summary>
        /// Quit here only prints and sets the host's flag; in a built player Unity closes the
        /// application.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("[quit]");
            Runner.quit = true;
        }
    }

    public static class Screen
    {
        public static int width => Runner.screenWidth;
        public static int height => Runner.screenHeight;
    }

    public enum KeyCode
    {
        Escape
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Runner.keysDown.Contains(key);

        /// <summary>
        /// Any axis but Horizontal reads 0 here; Unity reads every configured axis and throws on an
        /// axis name that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? Runner.horizontal : 0f;

        public static int touchCount => Runner.touches.Count;

        public static Touch GetTouch(int index)
        {
            return new Touch { position = Runner.touches[index] };
        }
    }
}
