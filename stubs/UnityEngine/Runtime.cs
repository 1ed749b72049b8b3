// Stands in for UnityEngine.Time, Input, KeyCode, Screen, Application, SystemLanguage and Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        internal static float time { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += dt;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            time = 0f;
            realtimeSinceStartup = 0f;
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }

        internal static void Press(KeyCode key)
        {
            _pressed.Add(key);
        }

        internal static void BeginFrame()
        {
            _down.UnionWith(_pressed);
            _pressed.Clear();
        }

        internal static void EndFrame()
        {
            _down.Clear();
        }

        internal static void Reset()
        {
            _pressed.Clear();
            _down.Clear();
            multiTouchEnabled = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values, unlike Unity, which reports the real screen's width and density.
        /// </summary>
        public static int width { get { return 1080; } }
        public static float dpi { get { return 320f; } }
    }

    public enum SystemLanguage
    {
        English = 10,
        Russian = 30
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "Game");
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static bool IsQuitRequested { get; set; }

        public static void OpenURL(string url)
        {
            // The URL is only recorded and logged; unlike Unity, nothing is opened.
            OpenedUrls.Add(url);
            if (Engine.Log != null)
            {
                Engine.Log("OpenURL " + url);
            }
        }

        public static void Quit()
        {
            // The application keeps running and only sets this flag, unlike Unity, which quits the
            // player.
            IsQuitRequested = true;
            Debug.Log("Quit");
        }
    }

    public static class Debug
    {
        static void Write(string line)
        {
            if (Engine.Log != null)
            {
                Engine.Log(line);
            }
        }

        public static void Log(object message)
        {
            Write(Convert.ToString(message));
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        internal static void LogException(Exception exception)
        {
            Write("Exception: " + exception);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(string.Format(format, args));
        }
    }
}
