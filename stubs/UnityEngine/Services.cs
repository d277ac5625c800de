// Stand-in for the Unity engine (not Unity's code): time, input, application and screen settings,
// saved preferences, resources, logging, the inspector attributes and Ping, written for this build.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime => time;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            deltaTime = frame * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            unscaledTime += frame;
            realtimeSinceStartup += frame;
        }

        internal static void ResetClock()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = timeSinceLevelLoad = 0;
            timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304, Mouse0 = 323, Mouse1, Mouse2
    }

    /// <summary>Input as the host sets it: keys, buttons and axes. A key's or button's Down/Up is true only in
    /// the frame after the host changed it.</summary>
    public static class Input
    {
        static readonly Dictionary<string, (bool down, int frame)> states = new Dictionary<string, (bool, int)>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetKey(KeyCode key, bool down) => Set("key:" + key, down);
        public static void SetButton(string button, bool down) => Set("button:" + button, down);
        public static void SetAxis(string axis, float value) => axes[axis] = value;
        static void Set(string id, bool down)
        {
            if (states.TryGetValue(id, out var s) && s.down == down) return;
            states[id] = (down, Time.frameCount + 1);
        }
        internal static void ResetAll() { states.Clear(); axes.Clear(); }

        static bool Held(string id) => states.TryGetValue(id, out var s) && s.down;
        static bool Changed(string id, bool to) => states.TryGetValue(id, out var s) && s.down == to && s.frame == Time.frameCount;

        public static bool GetKey(KeyCode key) => Held("key:" + key);
        public static bool GetKeyDown(KeyCode key) => Changed("key:" + key, true);
        public static bool GetKeyUp(KeyCode key) => Changed("key:" + key, false);
        public static bool GetButton(string b) => Held("button:" + b);
        public static bool GetButtonDown(string b) => Changed("button:" + b, true);
        public static bool GetButtonUp(string b) => Changed("button:" + b, false);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        public static float GetAxisRaw(string axis) => axes.TryGetValue(axis, out var v) ? Math.Sign(v) : 0f;
        public static float GetAxis(string axis) => axes.TryGetValue(axis, out var v) ? v : 0f;
        public static Vector3 mousePosition { get; set; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Not a phone: the game runs here as a desktop player.</summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        /// <summary>Host setting: where PlayerPrefs and saved games are kept. The environment variable
        /// GAME_DATA_PATH sets the default; tests point it at a temporary folder.</summary>
        public static string persistentDataPath
        {
            get => dataPath;
            set { dataPath = value; PlayerPrefs.Reload(); }
        }
        static string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "platformer-save");
        public static void Quit() { }
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Screen
    {
        /// <summary>Host settings: the screen's size in pixels (a 16:9 phone held sideways by default).</summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    /// <summary>Preferences kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Reload() => values = null;
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return values;
            }
        }
        static void Put(string key, string value) { Values[key] = value; Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }

        public static void SetInt(string key, int value) => Put(key, value.ToString());
        public static void SetFloat(string key, float value) => Put(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Put(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out int r) ? r : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float r) ? r : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        /// <summary>Host: registers what Resources.Load finds under a name.</summary>
        public static void Register(string name, Object asset) => registry[name] = asset;
        public static Object Load(string path) => registry.TryGetValue(path, out var o) ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        /// <summary>Every loaded object of the type, inactive ones included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            Host.Scene.SelectMany(g => g.components).OfType<T>().Where(c => c != null).ToArray();
    }

    public static class Debug
    {
        static void Write(string kind, object message)
        {
            string line = kind + message;
            Host.Log.Add(line);
            if (kind.StartsWith("Error") || kind.StartsWith("Exception")) Host.Errors.Add(line);
            if (Host.EchoLog) Console.WriteLine(line);
        }
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception e) => Write("Exception: ", e);
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0) { }
        public static void Break() { }
    }

    /// <summary>Editor drawing: does nothing here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    /// <summary>Network reachability. Host setting <see cref="Address"/> names the address that is pinged
    /// instead of the one the code names (default this machine; empty means no network), so the address
    /// written in the game is never contacted. As with a real network, a reply is seen no sooner than the
    /// frame after the ping was sent.</summary>
    public sealed class Ping
    {
        public static string Address = "127.0.0.1";
        volatile bool done;
        volatile int ms = -1;
        static readonly List<System.Threading.Tasks.Task> sent = new List<System.Threading.Tasks.Task>();
        public Ping(string address)
        {
            string target = Address;
            if (string.IsNullOrEmpty(target)) return;
            var task = System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    using var p = new System.Net.NetworkInformation.Ping();
                    var reply = await p.SendPingAsync(target, 2000);
                    if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) { ms = (int)reply.RoundtripTime; done = true; }
                }
                catch (Exception) { }
            });
            lock (sent) { sent.RemoveAll(t => t.IsCompleted); sent.Add(task); }
        }
        readonly int sentFrame = Time.frameCount;
        public bool isDone => done && Time.frameCount > sentFrame;
        public int time => ms;
        public string ip => Address;
        /// <summary>Host: waits (real time) for the reply, so a test can step frames after it came.</summary>
        public bool WaitForReply(int milliseconds)
        {
            var until = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (!done && DateTime.UtcNow < until) System.Threading.Thread.Sleep(5);
            return done;
        }
        /// <summary>Host: waits (real time) until every ping sent so far has its reply or has failed, so
        /// frames stepped after it see the outcome at once.</summary>
        public static bool WaitForReplies(int milliseconds)
        {
            System.Threading.Tasks.Task[] all;
            lock (sent) { all = sent.ToArray(); sent.Clear(); }
            return System.Threading.Tasks.Task.WaitAll(all, milliseconds);
        }
    }

    // --- inspector attributes: no behaviour here ---
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class MinAttribute : PropertyAttribute { public MinAttribute(float min) { } }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type t, Type t2) { } }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class DisallowMultipleComponent : Attribute { }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public sealed class ContextMenuItemAttribute : PropertyAttribute { public ContextMenuItemAttribute(string name, string function) { } }
    public sealed class SelectionBaseAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool IsValid() => buildIndex >= 0;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Host.ActiveSceneName, buildIndex = Host.ActiveSceneIndex };
        /// <summary>Loads the scene at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (Host.SceneIndex(sceneName) < 0) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings"); return; }
            Host.RequestScene(sceneName);
        }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            string name = Host.SceneName(sceneBuildIndex);
            if (name == null) { Debug.LogError("Cannot load scene: Invalid scene with build index " + sceneBuildIndex); return; }
            Host.RequestScene(name);
        }
        public static int sceneCountInBuildSettings => Host.SceneCount;
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null) { if (!condition) throw new AssertionException(message ?? "Assertion failed"); }
        public static void IsFalse(bool condition, string message = null) => IsTrue(!condition, message);
        public static void IsNotNull(object value, string message = null) => IsTrue(value != null && !(value is Object o && o == null), message);
        public static void IsNull(object value, string message = null) => IsTrue(value == null || value is Object o && o == null, message);
        public static void AreEqual<T>(T expected, T actual, string message = null) => IsTrue(Equals(expected, actual), message);
    }
    public class AssertionException : Exception { public AssertionException(string message) : base(message) { } }
}
