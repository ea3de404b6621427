// Stand-in for Unity's static engine services the game calls: Application, Time, Input, Screen,
// PlayerPrefs (kept in a file whose path the host sets), Resources (registered by the host),
// Debug (printed lines), SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, WindowsEditor, OSXPlayer, LinuxPlayer, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum KeyCode { None, Escape, Return, Space }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string loadedLevelName { get; internal set; }
        public static int targetFrameRate;
        public static bool runInBackground;
        public static string persistentDataPath = Path.GetTempPath();

        public static void LoadLevel(string name) { Host.Load(name); }

        public static void Quit()
        {
            foreach (var b in Host.AllObjects(true).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList())
                if (b.awoken) Host.Send(b, "OnApplicationQuit");
            Host.QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void CaptureScreenshot(string file) { Debug.Log("CaptureScreenshot " + file); }
    }

    public static class Time
    {
        /// <summary>The host's fixed step.</summary>
        public static float deltaTime = 0.02f;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        /// <summary>Keys pressed in this frame, set by the host.</summary>
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class Screen
    {
        public static int sleepTimeout;
        public static int width = 1280;
        public static int height = 720;
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
    }

    public static class PlayerPrefs
    {
        /// <summary>The file the preferences live in; the host sets it.</summary>
        public static string path = "PlayerPrefs.prefs";
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static Dictionary<string, string> Values
        {
            get
            {
                // A change of path makes the next access reload from the new file, so a host can
                // switch preference files between runs.
                if (values == null || loadedFrom != path)
                {
                    values = new Dictionary<string, string>();
                    loadedFrom = path;
                    if (File.Exists(path))
                        foreach (var line in File.ReadAllLines(path))
                        {
                            int i = line.IndexOf('=');
                            // Lines with no '=' or with an empty key are skipped, and keys and
                            // values are percent-unescaped, so "a%20b=1" gives key "a b".
                            if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                        }
                }
                return values;
            }
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
        /// <summary>
        /// Every SetString writes the whole file at once, unlike Unity, which writes to disk only
        /// on Save or on quitting.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }

        public static void Save()
        {
            File.WriteAllLines(path, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { Object o; return Host.resources.TryGetValue(path, out o) ? o : null; }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which frees unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Debug
    {
        /// <summary>Where the log lines go; the host may replace it.</summary>
        public static Action<string> output = s => Console.WriteLine(s);
        public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { output("Warning: " + message); }
        public static void LogError(object message) { output("Error: " + message); }
        public static void LogException(Exception e) { output("Exception: " + e); }
    }
}
