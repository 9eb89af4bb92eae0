// Stand-in for the rest of UnityEngine that the scripts call: Time, Input, Screen, Application,
// PlayerPrefs (kept in a file), SceneManager, colliders, rendering and audio state, assets and
// attributes. Rendering draws nothing; it keeps the state the host prints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static List<Touch> touchList = new List<Touch>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Touch[] touches => touchList.ToArray();
        public static int touchCount => touchList.Count;
        /// <summary>
        /// Always 0 for any axis name, where Unity reads the axes set up in its Input Manager.
        /// </summary>
        public static float GetAxisRaw(string axisName) => 0f;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>Host side: a finger at screen x (none when null), held until changed.</summary>
        public static void SetTouch(float? x)
        {
            touchList.Clear();
            if (x.HasValue) touchList.Add(new Touch { position = new Vector2(x.Value, Screen.height / 2f) });
        }

        /// <summary>Host side: the key goes down for the next frame.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size whatever the window, where Unity reports the actual screen or
        /// window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool quitRequested;
        public static List<string> openedURLs = new List<string>();
        /// <summary>
        /// Only raises the flag for the host, where Unity would close the player.
        /// </summary>
        public static void Quit() => quitRequested = true;
        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Engine.Log("open URL: " + url);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// Values live in a tab-separated text file that is rewritten on every Set, unlike Unity,
        /// which keeps prefs in platform storage and writes them on Save or quit.
        /// </summary>
        static string FilePath => Engine.PrefsFile ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "shapes-game", "playerprefs.txt");

        internal static void Load()
        {
            values = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t', 2))
                .Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        static void Set(string key, string value)
        {
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
        public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetString(string key, string value) => Set(key, value);
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // World boxes from center and size times scale; rotation is left out of the box itself.
        internal bool Overlaps(BoxCollider other)
        {
            Vector3 a = transform.TransformPoint(center), b = other.transform.TransformPoint(other.center);
            Vector3 sa = Vector3.Scale(size, transform.lossyScale), sb = Vector3.Scale(other.size, other.transform.lossyScale);
            return Math.Abs(a.x - b.x) * 2 < Math.Abs(sa.x) + Math.Abs(sb.x)
                && Math.Abs(a.y - b.y) * 2 < Math.Abs(sa.y) + Math.Abs(sb.y)
                && Math.Abs(a.z - b.z) * 2 < Math.Abs(sa.z) + Math.Abs(sb.z);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;
    }

    public static class RenderSettings
    {
        public static Material skybox = new Material();
        public static Color fogColor;
    }

    public class Mesh : Object { }
    public class Sprite : Object { }
    public class Font : Object
    {
        public Material material;
    }

    public class ScriptableObject : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }
    public class Camera : Behaviour { }
    public class Canvas : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        public bool mute;
        /// <summary>How long the clip plays, in seconds; set by the scene.</summary>
        public float clipLength = 0.5f;
        float playedAt = float.NegativeInfinity;
        public void Play() => playedAt = Time.unscaledTime;
        /// <summary>
        /// True for clipLength seconds of unscaled time after Play, whatever the pitch, where Unity
        /// takes the length from the clip and a higher pitch ends it sooner; nothing is heard.
        /// </summary>
        public bool isPlaying => Time.unscaledTime - playedAt < clipLength;
    }

    public enum TextAnchor { MiddleCenter }

    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color;
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex.ToString());
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
    }
}
