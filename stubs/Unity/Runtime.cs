// Stand-in for the Unity engine's services that the scripts call: the console, time, the keyboard,
// player prefs, the Resources folder, and plain renderers and animators that keep their state for
// the start to show (nothing is drawn).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        internal static double time, realtime;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Space }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>The host presses a key: GetKeyDown answers true during the next frame.</summary>
        public static void Press(KeyCode key)
        {
            lock (Engine.Lock) pressed.Add(key);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> store = new Dictionary<string, string>();
        public static string GetString(string key) => store.TryGetValue(key, out string value) ? value : "";
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Sprite : Object
    {
        public readonly string name;
        internal Sprite(string name) { this.name = name; }
    }

    public static class Resources
    {
        /// <summary>Loads a sprite from the Resources folder that ships beside the game, or null.</summary>
        public static T Load<T>(string path) where T : Object =>
            File.Exists(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Sprite(path) as T : null;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public float startWidth, endWidth;

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }

        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
    }

    /// <summary>Keeps the state that is played; nothing is animated here.</summary>
    public class Animator : Behaviour
    {
        int state;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { fullPathHash = state };

        public void Play(int stateNameHash, int layer, float normalizedTime) => state = stateNameHash;

        public void Update(float deltaTime) { }
    }
}
