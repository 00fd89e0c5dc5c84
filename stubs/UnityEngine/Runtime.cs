// Stand-in for Unity's runtime services (UnityEngine): time, screen, input, camera, logging,
// PlayerPrefs kept in a file, application info, resources beside the build, JSON, renderers,
// particles, 2D colliders and audio sources. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1;
        /// <summary>
        /// Fixed here, while Unity lets scripts set Time.fixedDeltaTime.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;

        internal static void Reset() { deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0; timeScale = 1; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1920 by 1080 in this stub, unlike Unity, which reports the real screen or window
        /// size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Input
    {
        static bool held, down, up;
        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only the left button (0) is tracked, so any other button gives false, where Unity
        /// reports each button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// <summary>The host's mouse: a press at a screen point, a move, a release.</summary>
        public static void Press(Vector3 screen) { mousePosition = screen; held = down = true; }
        public static void Move(Vector3 screen) => mousePosition = screen;
        public static void Release() { if (held) up = true; held = false; }

        internal static void EndFrame() => down = up = false;
        internal static void Reset() { held = down = up = false; mousePosition = Vector3.zero; }
    }

    /// <summary>An orthographic camera looking along +z; the screen is Screen.width by Screen.height.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Engine.Main();

        public Vector3 WorldToScreenPoint(Vector3 w) => Screen(w, transform.position, orthographicSize);
        public Vector3 ScreenToWorldPoint(Vector3 s) => World(s, transform.position, orthographicSize);

        static float Unit(float size) => UnityEngine.Screen.height / 2f / size;

        static Vector3 Screen(Vector3 w, Vector3 cam, float size) => new Vector3(
            (w.x - cam.x) * Unit(size) + UnityEngine.Screen.width / 2f, (w.y - cam.y) * Unit(size) + UnityEngine.Screen.height / 2f, w.z - cam.z);

        static Vector3 World(Vector3 s, Vector3 cam, float size) => new Vector3(
            (s.x - UnityEngine.Screen.width / 2f) / Unit(size) + cam.x, (s.y - UnityEngine.Screen.height / 2f) / Unit(size) + cam.y, s.z + cam.z);

    }

    public static class Debug
    {
        static void Write(string kind, object message)
        {
            // Each message also goes into Engine.Log with its prefix and to standard error, rather
            // than to Unity's console.
            Engine.Log.Add(kind + message);
            Console.Error.WriteLine(kind + message);
        }

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
    }

    /// <summary>Kept in a JSON file; Save writes it, so values last from one run to the next.</summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

        internal static void Open(string file)
        {
            path = file ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.json");
            values = File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                : new Dictionary<string, JsonElement>();
        }

        /// <summary>
        /// A stored value is deserialized as T, so one saved by another setter, such as a float
        /// read by GetInt, can throw, where Unity returns the default.
        /// </summary>
        static T Get<T>(string key, T fallback) =>
            values.TryGetValue(key, out var v) ? v.Deserialize<T>() : fallback;

        static void Set<T>(string key, T value) => values[key] = JsonSerializer.SerializeToElement(value);

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(values));
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static string version => "1.0";
        public static string unityVersion => "stand-in";
        public static string identifier => "com.example.game";
        /// <summary>The scripts are an Android game; the stand-in plays that device.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static void OpenURL(string url) => Engine.OpenedUrls.Add(url);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>A silent clip: every clip lasts a second.</summary>
    public sealed class AudioClip : Object
    {
        public float length => 1f;
    }

    /// <summary>Reads the files under Resources/ beside the build.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir)
                ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            if (file == null) return null;
            // Only AudioClip and TextAsset come back: for any other T a TextAsset is built and the
            // cast gives null, while Unity loads an asset of that type.
            Object asset = typeof(T) == typeof(AudioClip) ? new AudioClip() : new TextAsset { text = File.ReadAllText(file) };
            asset.name = Path.GetFileName(path);
            return asset as T;
        }
    }

    /// <summary>Reads public fields; enums from their names or numbers.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() },
        };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public sealed class Sprite : Object { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        internal override string Describe() =>
            (enabled ? "sprite " : "hidden sprite ") + (sprite?.name ?? "none") + (color != Color.white ? " " + color : "");
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isEmitting => isPlaying && emission;
        bool emission = true;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void EnableEmission(bool enable) { emission = enable; if (enable) isPlaying = true; }

        internal override string Describe() => isEmitting ? "particles on" : "particles off";
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool Overlaps(Collider2D other) => false;
        internal virtual bool Contains(Vector3 point) => false;
    }

    /// <summary>An axis-aligned box in world space, scaled with its transform.</summary>
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        void Box(out Vector3 min, out Vector3 max)
        {
            var c = transform.position;
            var s = transform.lossyScale;
            var half = new Vector3(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2);
            min = c - half;
            max = c + half;
        }

        internal override bool Overlaps(Collider2D other)
        {
            if (!(other is BoxCollider2D box)) return false;
            Box(out var a0, out var a1);
            box.Box(out var b0, out var b1);
            return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y;
        }

        internal override bool Contains(Vector3 p)
        {
            Box(out var min, out var max);
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The ignore argument is not read, so false also adds the pair, unlike Unity, where false
        /// lets the two collide again.
        /// </summary>
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore) => Engine.ignored.Add((a, b));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Plays in real time; a clip that does not loop stops by itself after its length.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, mute;
        bool playing;
        float startedAt;

        public bool isPlaying => playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length);
        public void Play() { playing = true; startedAt = Time.realtimeSinceStartup; }
        public void Stop() => playing = false;

        internal override string Describe() => isPlaying ? $"playing {clip.name} volume {volume:0.##}{(mute ? " muted" : "")}" : null;
    }
}
