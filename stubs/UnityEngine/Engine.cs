// Stand-in for the Unity engine's services (not Unity): time, input, logging, preferences,
// physics, cameras, renderers, audio, resources and immediate-mode labels, written from the calls
// the game's scripts make. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        public static float timeScale { get; set; } = 1;

        // A frame is 0.02 s of game time times timeScale.
        public static float deltaTime => 0.02f * timeScale;
    }

    public static class Input
    {
        internal static bool pressed;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// This is always 0 here, unlike Unity on a touch device, so only the mouse state that
        /// Host.Press sets counts.
        /// </summary>
        public static int touchCount => 0;

        public static bool GetMouseButton(int button) => button == 0 && pressed;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 here, unlike Unity, which reports the actual screen
        /// size.
        /// </summary>
        public static int width => 1080;

        public static int height => 1920;
    }

    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception,
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// This is always English here, unlike Unity, which reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;

        internal static void Log(object message, string stackTrace, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            logMessageReceived?.Invoke(text, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(message, "", LogType.Log);

        public static void LogWarning(object message) => Application.Log(message, "", LogType.Warning);

        public static void LogError(object message) => Application.Log(message, "", LogType.Error);
    }

    // Kept in memory only.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteAll() => values.Clear();
    }

    public class Collider : Component
    {
        internal virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    // An axis-aligned box scaled by the transform.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds bounds => new Bounds(transform.position + transform.rotation * Vector3.Scale(center, transform.lossyScale), Vector3.Scale(size, transform.lossyScale));
    }

    public static class Physics
    {
        // The nearest live collider along the ray, by the slab test.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            float nearest = maxDistance;
            foreach (var c in Host.Live<Collider>())
            {
                Bounds b = c.bounds;
                // Unity skips a collider the ray starts inside. Here such a box passes with near
                // clamped to 0, so the hit is at the ray's origin.
                float near = 0, far = nearest;
                bool missed = false;
                for (int i = 0; i < 3 && !missed; i++)
                {
                    float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
                    float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                    float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z;
                    float hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
                    if (d == 0)
                    {
                        missed = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    missed = near > far;
                }
                if (missed) continue;
                nearest = near;
                hit.point = ray.origin + ray.direction * near;
                hit.collider = c;
            }
            return hit.collider != null;
        }

        internal static bool Overlap(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>
        /// This gives the first live camera found, whatever its tag, unlike Unity, which takes the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Host.Live<Camera>().FirstOrDefault();

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
            float x = (2 * pos.x / Screen.width - 1) * tan * Screen.width / Screen.height;
            float y = (2 * pos.y / Screen.height - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    // A unit cube scaled by the transform.
    public class Renderer : Component
    {
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Vector2 size = Vector2.one;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
        }
    }

    public static class Resources
    {
        // A clip when a file Resources/<path>.<any extension> was copied beside the program.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Path.GetFileName(path);
            // Any type but AudioClip gives null here, unlike Unity, which loads any kind of asset
            // from Resources.
            if (systemTypeInstance != typeof(AudioClip) || !Directory.Exists(dir) || !Directory.EnumerateFiles(dir, file + ".*").Any()) return null;
            return new AudioClip { name = file };
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public bool wordWrap;
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) => Host.labels.Add(text);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Host.scene };
    }
}
