// Stand-in for the Unity engine (UnityEngine): Time (fixed 1/60 s frames), Input, KeyCode, Screen, Application and Debug; no Unity here, it acts as Unity documents for what the game calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 60f;
        static float s_TimeScale = 1;
        internal static double s_UnscaledTime;

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0, value); }
        }

        public static float deltaTime
        {
            get { return Step * s_TimeScale; }
        }
        public static float unscaledDeltaTime
        {
            get { return Step; }
        }
        internal static void Advance()
        {
            s_UnscaledTime += Step;
        }

        internal static void Reset()
        {
            s_UnscaledTime = 0;
            s_TimeScale = 1;
        }
    }

    public static class Input
    {
        internal static Vector3 s_MousePosition;
        internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        // True only in the frame after the press was given (Engine.PressKey).
        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Screen
    {
        public static int width
        {
            // These are a fixed portrait size, while Unity reports the actual window or screen
            // size.
            get { return 1080; }
        }
        public static int height
        {
            get { return 1920; }
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }
        public static bool isEditor
        {
            get { return false; }
        }
        public static string persistentDataPath
        {
            // This is the process's current directory, whereas Unity gives a per-user data folder
            // that stays the same from run to run.
            get { return Directory.GetCurrentDirectory(); }
        }

        // Sends OnApplicationQuit, then the run has ended (Engine.HasQuit).
        public static void Quit()
        {
            Engine.Quit();
        }
    }

    // To the console and Engine.Log; errors and exceptions also to Engine.Errors.
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Write(0, Text(message));
        }
        public static void LogFormat(string format, params object[] args)
        {
            Engine.Write(0, string.Format(format, args));
        }
        public static void LogWarning(object message)
        {
            Engine.Write(1, Text(message));
        }
        public static void LogError(object message)
        {
            Engine.Write(2, Text(message));
        }
        public static void LogErrorFormat(string format, params object[] args)
        {
            Engine.Write(2, string.Format(format, args));
        }
        public static void LogException(Exception exception)
        {
            Engine.Write(2, exception.ToString());
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
