// Stand-in for the Unity engine's services (UnityEngine): Time, Input, Screen, Application, Debug,
// Resources, PlayerPrefs, IMGUI, assets, audio and attributes. Not Unity: only the members that the
// project calls, plus the host's setters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        internal static float unscaledTime { get; private set; }
        /// <summary>
        /// This is fixed at 0.02 and read-only, whereas Unity's fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale = 1;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
        }
        internal static void Reset() { time = deltaTime = unscaledDeltaTime = unscaledTime = 0; timeScale = 1; frameCount = 0; }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        static bool held, down, up;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get; set; }

        /// <summary>
        /// Only button 0 is tracked and any other button reads false, while Unity also reports the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>Host: moves the pointer to screen pixels and presses (true), releases (false) or keeps the button.</summary>
        public static void SetPointer(float x, float y, bool? press = null)
        {
            mousePosition = new Vector3(x, y, 0);
            if (press == true && !held) { held = true; down = true; }
            if (press == false && held) { held = false; up = true; }
        }

        /// <summary>Host: a key goes down for the next frame.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame() { down = up = false; keysDown.Clear(); }
        internal static void Reset() { EndFrame(); held = false; touchCount = 0; mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }

    public enum SystemLanguage { Chinese, English, French }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        /// <summary>Host: set once Quit has been called; the host then stops.</summary>
        public static bool quitRequested;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Player.Broadcast("OnApplicationQuit");
            quitRequested = true;
        }
    }

    public static class Debug
    {
        /// <summary>Host: every message logged since the last reset.</summary>
        public static readonly List<string> Logs = new List<string>();

        public static void Log(object message)
        {
            Logs.Add(message + "");
            Console.WriteLine(message);
        }
        public static void LogException(Exception e) => Console.Error.WriteLine(e);
    }

    /// <summary>Loads text, sprites and sounds from the Resources folder beside the program, and prefabs that the host registered.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        public static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            // A GameObject comes only from prefabs registered by the host, never from a file,
            // whereas Unity loads prefab assets from the Resources folder.
            if (typeof(T) == typeof(GameObject)) return prefabs.TryGetValue(path, out GameObject go) ? (T)(Object)go : null;
            string key = typeof(T).Name + ":" + path;
            if (loaded.TryGetValue(key, out Object cached)) return (T)cached;
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            string file = path.Length == 0 || !Directory.Exists(dir) ? null
                : Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            if (file == null) return null;
            // A Sprite or AudioClip is an empty object with only its name set and no image or
            // sound, unlike Unity, which loads the file's data.
            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset(File.ReadAllText(file)) : (Object)Activator.CreateInstance(typeof(T), true);
            asset.name = Path.GetFileName(path);
            loaded[key] = asset;
            return (T)asset;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: it only keeps what it was told.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) ? (int)v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) ? (string)v : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    /// <summary>A curve through its keys, straight between them.</summary>
    public class AnimationCurve
    {
        readonly float t0, v0, t1, v1;
        AnimationCurve(float t0, float v0, float t1, float v1) { this.t0 = t0; this.v0 = v0; this.t1 = t1; this.v1 = v1; }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(timeStart, valueStart, timeEnd, valueEnd);
        public float Evaluate(float time) => Mathf.Lerp(v0, v1, (time - t0) / (t1 - t0));
    }

    public class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    /// <summary>Immediate-mode GUI: a button reports the click that the host queued for its label.</summary>
    public static class GUI
    {
        static readonly List<string> clicks = new List<string>();
        static readonly Queue<string> typed = new Queue<string>();

        /// <summary>Host: the next button with this label returns true.</summary>
        public static void QueueClick(string label) => clicks.Add(label);
        /// <summary>Host: the next text field returns this text.</summary>
        public static void QueueText(string text) => typed.Enqueue(text);

        /// <summary>
        /// The position is ignored and nothing is drawn. The call consumes one queued click with
        /// this label, unlike Unity, which reports a real click inside the rectangle.
        /// </summary>
        public static bool Button(Rect position, string text) => clicks.Remove(text);
        internal static string TextField(string text) => typed.Count > 0 ? typed.Dequeue() : text;
        internal static void Reset() { clicks.Clear(); typed.Clear(); }
    }

    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.Button(default, text);
        public static string TextField(string text, params GUILayoutOption[] options) => GUI.TextField(text);
        /// <summary>
        /// These draw and lay out nothing, unlike Unity.
        /// </summary>
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Space(float pixels) { }
    }

    /// <summary>The Java side is a device bridge: each call is only logged.</summary>
    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("AndroidJavaObject new " + className);
        }
        public void Call(string methodName, params object[] args) =>
            Debug.Log("AndroidJavaObject " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
    }
}
