// Stand-in for the engine: time, input, saved prefs, screen, logging, gizmos, waits and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class Time
    {
        // Kept across scene loads.
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape, Return, Space, LeftShift, LeftControl, Alpha1, Alpha2, C, F, L, M, P, R
    }

    // Set by the host: keys held, keys pressed this frame, and the axes.
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// There is no smoothing, so GetAxis gives the raw value, whereas Unity eases keyboard axes
        /// toward it. An axis that was never set gives 0 here, unlike Unity, which throws for an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
        public static float GetAxisRaw(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

        public static void Press(KeyCode key)
        {
            if (held.Add(key)) { down.Add(key); }
        }
        public static void Release(KeyCode key) { held.Remove(key); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        internal static void EndOfFrame() { down.Clear(); }
        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            axes.Clear();
        }
    }

    // In memory for the run.
    public static class PlayerPrefs
    {
        static SortedDictionary<string, object> saved = new SortedDictionary<string, object>();
        public static IEnumerable<KeyValuePair<string, object>> all { get { return saved; } }

        public static bool HasKey(string key) { return saved.ContainsKey(key); }
        public static void SetInt(string key, int value) { saved[key] = value; }
        public static void SetFloat(string key, float value) { saved[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return saved.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return saved.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void DeleteAll() { saved.Clear(); }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; private set; }
        /// <summary>
        /// The change takes effect at once here, while in Unity the switch happens when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        // Host side: the program ends once this is set.
        public static bool quit;
        public static void Quit() { quit = true; }
        // The host only plays scenes; it has no edit mode.
        public static bool isPlaying { get { return true; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(Convert.ToString(message, CultureInfo.InvariantCulture)); }
        /// <summary>
        /// This draws nothing, while Unity shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    // Records what the editor's gizmo pass draws.
    public static class Gizmos
    {
        public static Color color;
        public static List<string> drawn = new List<string>();
        public static void DrawLine(Vector3 from, Vector3 to) { drawn.Add("line " + from + " " + to); }
        public static void DrawWireSphere(Vector3 center, float radius)
        {
            drawn.Add("sphere " + center + " radius " + radius.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal Func<bool> ready;
        internal bool done;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header is dropped, while Unity's attribute keeps it in its header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    public class Texture2D : Object
    {
    }
}

namespace UnityEngine.SceneManagement
{
    // The switch happens at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.pendingScene = sceneName;
            Engine.pendingLoad = new AsyncOperation();
            return Engine.pendingLoad;
        }
    }
}
