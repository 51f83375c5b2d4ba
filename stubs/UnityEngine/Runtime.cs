// Stand-in for the engine's runtime services (not the engine): Time, Input, Screen, Application,
// PlayerPrefs kept in a file, Resources read from Assets/Resources, Debug and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>One frame is 1/60 s of game time.</summary>
        public const float FrameTime = 1f / 60f;
        static bool firstFrame = true;

        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Fixed here: each frame counts as FrameTime times timeScale, unlike Unity, where
        /// deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => FrameTime * timeScale;
        public static int frameCount { get; private set; }
        internal static double exactTime { get; private set; }

        internal static void BeginFrame()
        {
            if (!firstFrame)
            {
                frameCount++;
                exactTime += (double)FrameTime * timeScale;
            }
            firstFrame = false;
        }

        internal static void Reset()
        {
            firstFrame = true;
            frameCount = 0;
            exactTime = 0;
            timeScale = 1f;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly bool[] buttons = new bool[3];
        static readonly bool[] previous = new bool[3];
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// Only buttons 0 and 1 are ever set, so the middle button (2) always reads as up here,
        /// unlike Unity. An index above 2 throws.
        /// </summary>
        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttons[button] && !previous[button];
        public static bool GetMouseButtonUp(int button) => !buttons[button] && previous[button];

        /// <summary>Host's part: the mouse and touches of the next frames (screen pixels).</summary>
        public static void SetFrameInput(Vector3 mouse, bool left, bool right, params Touch[] frameTouches)
        {
            mousePosition = mouse;
            buttons[0] = left;
            buttons[1] = right;
            touches = frameTouches ?? new Touch[0];
            // As the engine does, one finger is also the left button at its point, down until lifted.
            if (touches.Length == 1)
            {
                mousePosition = touches[0].position;
                buttons[0] = touches[0].phase != TouchPhase.Ended && touches[0].phase != TouchPhase.Canceled;
            }
        }

        internal static void EndFrame() => Array.Copy(buttons, previous, buttons.Length);
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        /// <summary>The monitor's modes; a size can come more than once at other refresh rates.</summary>
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 144 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 144 },
        };

        /// <summary>
        /// Fixed at 1920 × 1080 at 60 Hz whatever SetResolution is given, whereas Unity reports the
        /// display's actual mode.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        /// <summary>
        /// Takes effect at once here, whereas Unity applies a resolution change only when the
        /// current frame is finished.
        /// </summary>
        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        public static DeviceType deviceType => Application.isMobilePlatform ? DeviceType.Handheld : DeviceType.Desktop;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Assembly-CSharp");

        /// <summary>Set by the host (--mobile).</summary>
        public static bool isMobilePlatform { get; set; }

        /// <summary>Set by the host (--editor).</summary>
        public static bool isEditor { get; set; }

        /// <summary>Where PlayerPrefs and saved files live; the host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get => dataPath;
            // Unity's persistentDataPath is read-only. Here, setting it also drops the loaded
            // PlayerPrefs, so they are read again from the new folder.
            set { dataPath = value; PlayerPrefs.Forget(); }
        }

        /// <summary>
        /// Only logs the address here, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        /// <summary>
        /// Only logs and raises Host.QuitRequested here, whereas Unity ends the player and ignores
        /// Quit in the editor.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.QuitRequested = true;
        }
    }

    /// <summary>Kept in PlayerPrefs.json in Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        internal static void Forget() => values = null;

        /// <summary>Host's part: every key with its value as text, for the host to show.</summary>
        public static IEnumerable<KeyValuePair<string, string>> Entries()
            => Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => new KeyValuePair<string, string>(p.Key, p.Value.ToString()));

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0)
            => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;

        public static string GetString(string key, string defaultValue = "")
            => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;

        public static void SetInt(string key, int value) => Set(key, JsonSerializer.SerializeToElement(value));

        public static void SetString(string key, string value) => Set(key, JsonSerializer.SerializeToElement(value));

        static void Set(string key, JsonElement value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>Reads Assets/Resources, the nearest one above the running program's folder; names
    /// that the host registered with Host.RegisterPrefab give its prefabs.</summary>
    public static class Resources
    {
        static string root;
        static readonly Dictionary<string, (DateTime, Object)> cache = new Dictionary<string, (DateTime, Object)>();

        static string Root
        {
            get
            {
                if (root != null) return root;
                for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                {
                    string candidate = Path.Combine(d.FullName, "Assets", "Resources");
                    if (Directory.Exists(candidate)) return root = candidate;
                }
                return root = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
            }
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab = Host.Prefab(path);
            if (prefab != null && systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                .OrderBy(f => f, StringComparer.Ordinal).Select(Asset).FirstOrDefault(a => systemTypeInstance.IsInstanceOfType(a));
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(Asset).Where(a => a != null).ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path).OfType<T>().ToArray();

        static Object Asset(string file)
        {
            DateTime written = File.GetLastWriteTimeUtc(file);
            if (cache.TryGetValue(file, out (DateTime, Object) hit) && hit.Item1 == written) return hit.Item2;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt": case ".json": case ".csv": case ".bytes": case ".xml":
                    asset = new TextAsset(File.ReadAllText(file)) { name = name };
                    break;
                case ".png": case ".jpg": case ".jpeg":
                    // An image loads as a Sprite built with nothing but its name, even for a plain
                    // Load. Unity gives a Texture2D unless a Sprite is asked for.
                    asset = new Sprite { name = name };
                    break;
                default:
                    return null;
            }
            cache[file] = (written, asset);
            return asset;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Host.Log("Warning: " + message);
        public static void LogError(object message) => Host.Log("Error: " + message);
        /// <summary>
        /// Draws nothing here, whereas Unity draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string active = string.Empty;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);

        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
