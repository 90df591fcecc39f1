// Stand-in for the Unity engine's platform side: Input (one finger, as on a phone, and keys), Camera and
// Screen, Application, Debug, PlayerPrefs (kept in a file) and Resources (files beside the program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Escape, Space, Return, LeftArrow, RightArrow, UpArrow, DownArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Vector3 fingerAt;
        internal static bool fingerDown, pressedThisFrame, releasedThisFrame, movedThisFrame;
        static bool wantDown, wantUp, wantMove;
        static Vector3 wantAt;
        static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static GameObject pressedObject;

        public static Vector3 mousePosition => fingerAt;
        /// <summary>
        /// Only button 0 can be down here, whereas Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && pressedThisFrame;
        public static bool GetMouseButton(int button) => button == 0 && (fingerDown || releasedThisFrame);
        public static int touchCount => fingerDown || releasedThisFrame ? 1 : 0;
        public static Touch GetTouch(int index) => new Touch
        {
            position = fingerAt,
            phase = pressedThisFrame ? TouchPhase.Began : releasedThisFrame ? TouchPhase.Ended : movedThisFrame ? TouchPhase.Moved : TouchPhase.Stationary
        };
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode key) && keysDown.Contains(key);

        internal static void Press(Vector3 screen) { wantDown = true; wantAt = screen; }
        internal static void MoveTo(Vector3 screen) { wantMove = true; wantAt = screen; }
        internal static void Release() { wantUp = true; }
        internal static void QueueKey(KeyCode key) => queuedKeys.Add(key);

        internal static void BeginFrame()
        {
            keysDown.UnionWith(queuedKeys);
            queuedKeys.Clear();
            if (wantDown || wantMove) { movedThisFrame = wantMove && fingerAt != wantAt; fingerAt = wantAt; }
            if (wantDown && !fingerDown) { fingerDown = pressedThisFrame = true; }
            else if (wantUp && fingerDown) { fingerDown = false; releasedThisFrame = true; }
            wantDown = wantUp = wantMove = false;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            pressedThisFrame = releasedThisFrame = movedThisFrame = false;
        }

        /// <summary>OnMouseDown, OnMouseDrag and OnMouseUp, through the colliders under the finger.</summary>
        internal static void MouseEvents()
        {
            if (pressedThisFrame)
            {
                pressedObject = null;
                Camera cam = Camera.main;
                if (cam == null) return;
                Vector3 world = cam.ScreenToWorldPoint(fingerAt);
                foreach (var g in Engine.All().Where(g => g.activeInHierarchy))
                    foreach (var c in g.components.OfType<PolygonCollider2D>())
                        if (c.enabled && c.Contains(world)) pressedObject = g;
                if (pressedObject != null) Send("OnMouseDown");
            }
            else if (fingerDown && pressedObject) Send("OnMouseDrag");
            else if (releasedThisFrame && pressedObject) { Send("OnMouseUp"); pressedObject = null; }
        }

        static void Send(string message)
        {
            foreach (var b in pressedObject.components.OfType<MonoBehaviour>().ToArray())
            {
                var m = Engine.FindMethod(b.GetType(), message);
                if (m != null && b.enabled && pressedObject.activeInHierarchy) Engine.Call(b, m, null);
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 here, whereas Unity reports the real screen or window size. Every
        /// screen-to-world conversion in this stub rests on these two numbers.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Takes the first enabled camera on any active object and ignores tags, whereas Unity's
        /// Camera.main only looks for a camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.All().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>A setting: UNITY_INTERNET=none stands for a device without a connection.</summary>
        public static NetworkReachability internetReachability =>
            Environment.GetEnvironmentVariable("UNITY_INTERNET") == "none" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only writes a log line here, whereas Unity hands the URL to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Debug
    {
        public static readonly List<string> messages = new List<string>();
        static void Write(string line)
        {
            messages.Add(line);
            Console.WriteLine(line);
        }
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => Write("ERROR: " + message);
        public static void LogException(Exception e) => Write("ERROR: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
    }

    /// <summary>Saved in the file that the setting UNITY_PREFS names (player.prefs by default).</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PREFS") ?? "player.prefs";
                if (path != loadedFrom)
                {
                    loadedFrom = path;
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }
        /// <summary>
        /// Each set writes the whole file at once, whereas Unity keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        static string Get(string key) => Values.TryGetValue(key, out var v) ? v : null;

        public static void Save() => File.WriteAllText(loadedFrom, JsonSerializer.Serialize(Values));
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key), out var v) ? v : defaultValue;
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static float GetFloat(string key, float defaultValue = 0) =>
            float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Files under Resources/ beside the program stand for the game's Resources folder.</summary>
    public static class Resources
    {
        /// <summary>
        /// Only ever builds a TextAsset, so any other T gives null through the as cast, whereas
        /// Unity loads any asset type kept under Resources.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? ""))
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            if (file == null) return null;
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
        }
    }
}
