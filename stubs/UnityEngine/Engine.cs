// Stand-in for the Unity engine's services: time, input, prefs, application, screen, log, the
// camera and the phone's Java side. Only what the game calls; EngineHost drives the clock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled seconds since the program started.</summary>
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    /// <summary>Escape is the phone's back button.</summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) { return EngineHost.keysUp.Contains(key); }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
    }

    public static class Application
    {
        public static int loadedLevel { get { return EngineHost.scene.buildIndex; } }

        /// <summary>The named scene replaces the loaded one a few frames later.</summary>
        public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.LoadAsync(name); }

        public static void LoadLevel(int index) { EngineHost.LoadAsync(EngineHost.SceneName(index)); }

        public static void Quit() { EngineHost.quit = true; }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    /// <summary>
    /// The saved prefs, kept in the file PlayerPrefs.txt in the working directory, one
    /// "key=int:value" or "key=float:value" a line, so they outlive the program as on a phone.
    /// </summary>
    public static class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FileName))
                    foreach (var line in File.ReadAllLines(FileName))
                    {
                        int eq = line.LastIndexOf('='), colon = line.LastIndexOf(':');
                        string value = line.Substring(colon + 1);
                        prefs[line.Substring(0, eq)] = line.Substring(eq + 1, colon - eq - 1) == "int"
                            ? (object)int.Parse(value, CultureInfo.InvariantCulture) : float.Parse(value, CultureInfo.InvariantCulture);
                    }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Prefs[key] = value; Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }

        public static void Save()
        {
            File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + (p.Value is int ? "int:" : "float:")
                + ((IFormattable)p.Value).ToString(null, CultureInfo.InvariantCulture)));
        }
    }

    /// <summary>An orthographic camera; what it renders isn't drawn.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            var p = transform.position;
            return new Vector3((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
    }

    /// <summary>
    /// The phone's Java side: there is no Java here. An object keeps what is set on it, the
    /// Android constants that the game reads are known by name, and startActivity prints the
    /// intent that it would start.
    /// </summary>
    public class AndroidJavaObject
    {
        static readonly Dictionary<string, string> constants = new Dictionary<string, string>
        {
            { "ACTION_SEND", "android.intent.action.SEND" },
            { "EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
            { "EXTRA_TEXT", "android.intent.extra.TEXT" },
        };
        readonly string className;
        readonly List<string> settings = new List<string>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(string) ? (T)(object)constants[fieldName] : (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            settings.Add(methodName + "(" + string.Join(", ", args) + ")");
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine(className + "." + methodName + ": " + string.Join("; ", args.Select(a => a is AndroidJavaObject o ? o.className + " " + string.Join(" ", o.settings) : a)));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
