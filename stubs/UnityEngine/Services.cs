// Stand-in for the Unity engine (UnityEngine): Time, Application, Screen, PlayerPrefs (kept in a file under
// persistentDataPath), Resources (text assets from the Resources folder, host-registered prefabs, blank art),
// Debug, Input (touches and mouse set by the host), SceneManager, Handheld, GL, GUI and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Here this is the sum of the frame deltas the host passes to BeginFrame, not wall-clock
        /// time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        internal static bool inFixedStep;
        static float frameDelta;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledTime += dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
        }

        internal static void Reset() { time = unscaledTime = frameDelta = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");
        static string persistent = Path.Combine(Path.GetTempPath(), "Eggventure");
        public static string persistentDataPath
        {
            // Unlike Unity, where this path is fixed by the platform and read-only, this stub lets
            // the host set it (which drops the cached prefs); each read creates the folder.
            get { Directory.CreateDirectory(persistent); return persistent; }
            set { persistent = value; PlayerPrefs.Reset(); }
        }
        [Obsolete("Use SceneManager to determine what scenes have been loaded")]
        public static string loadedLevelName { get; internal set; } = "";
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        static bool dirty;
        static float savedAt;
        internal static void Reset() { values = null; dirty = false; }

        // Like Unity, writes go to memory and reach the file on Save(), a scene load, quitting, or a second after a change.
        static void Put(string key, object value)
        {
            var element = JsonSerializer.SerializeToElement(value);
            if (Values.TryGetValue(key, out var old) && old.GetRawText() == element.GetRawText()) return;
            Values[key] = element;
            dirty = true;
        }

        public static void Save()
        {
            if (values == null) return;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
            dirty = false; savedAt = Time.unscaledTime;
        }

        internal static void SaveIfDue() { if (dirty && Time.unscaledTime - savedAt >= 1f) Save(); }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) dirty = true; }
        public static void SetInt(string key, int value) => Put(key, value);
        public static void SetString(string key, string value) => Put(key, value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        /// <summary>Every key and value, for the host's `prefs` command.</summary>
        public static IEnumerable<KeyValuePair<string, string>> All() => Values.Select(p => new KeyValuePair<string, string>(p.Key, p.Value.ToString())).OrderBy(p => p.Key);
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object prefab = EngineHost.Prefab(path);
            if (prefab != null) return prefab;
            var text = LoadText(path);
            if (text != null) return text;
            // A path under Graphics/ gives a blank Sprite here even when no such asset exists,
            // unlike Unity, which returns null for a missing asset.
            return path.StartsWith("Graphics/") ? Load<Sprite>(path) : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            var t = typeof(T);
            if (t == typeof(GameObject)) return (T)(Object)EngineHost.Prefab(path);
            if (typeof(Component).IsAssignableFrom(t)) return EngineHost.Prefab(path)?.GetComponent<T>();
            if (t == typeof(TextAsset)) return (T)(Object)LoadText(path);
            if (t == typeof(Object)) return (T)Load(path);
            var key = t.Name + ":" + path;
            if (!art.TryGetValue(key, out var placeholder))
            {
                // Any other asset type gets a blank object, made once per type and path and
                // reused; Unity returns null when the asset is not found.
                placeholder = (Object)Activator.CreateInstance(t, true);
                placeholder.name = path.Split('/').Last();
                art[key] = placeholder;
            }
            return (T)placeholder;
        }

        static TextAsset LoadText(string path)
        {
            foreach (var ext in new[] { ".json", ".txt" })
            {
                var file = Path.Combine(EngineHost.resourcesPath, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.log?.Invoke(message?.ToString() ?? "Null");
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        static readonly Queue<Touch[]> queued = new Queue<Touch[]>();
        static Touch[] current = new Touch[0];
        static bool mouseHeld, mouseWasHeld;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches => current;
        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];
        /// <summary>
        /// Only button 0, driven by the first queued touch, can read as held; Unity also reports
        /// the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !mouseWasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouseHeld && mouseWasHeld;

        /// <summary>Queues one frame of touches (the first finger also drives the mouse); an empty array is a frame with no touch.</summary>
        public static void QueueFrame(params Touch[] frame) => queued.Enqueue(frame);

        /// <summary>A quick tap at a screen point: down one frame, up the next.</summary>
        public static void QueueTap(Vector2 p)
        {
            QueueFrame(new Touch { position = p, phase = TouchPhase.Began });
            QueueFrame(new Touch { position = p, phase = TouchPhase.Ended });
            QueueFrame();
        }

        /// <summary>A drag from a to b in screen pixels over the given number of frames.</summary>
        public static void QueueDrag(Vector2 a, Vector2 b, int frames = 20)
        {
            QueueFrame(new Touch { position = a, phase = TouchPhase.Began });
            Vector2 last = a;
            for (int i = 1; i <= frames; i++)
            {
                var p = Vector2.Lerp(a, b, (float)i / frames);
                QueueFrame(new Touch { position = p, phase = TouchPhase.Moved, deltaPosition = p - last });
                last = p;
            }
            QueueFrame(new Touch { position = b, phase = TouchPhase.Ended });
            QueueFrame();
        }

        public static bool Pending => queued.Count > 0;

        internal static void BeginFrame()
        {
            mouseWasHeld = mouseHeld;
            current = queued.Count > 0 ? queued.Dequeue() : new Touch[0];
            if (current.Length > 0)
            {
                mousePosition = current[0].position;
                mouseHeld = current[0].phase != TouchPhase.Ended && current[0].phase != TouchPhase.Canceled;
            }
            else mouseHeld = false;
        }

        internal static void Reset() { queued.Clear(); current = new Touch[0]; mouseHeld = mouseWasHeld = false; multiTouchEnabled = true; }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs a line, while Unity vibrates the device.
        /// </summary>
        public static void Vibrate() => Debug.Log("[device] vibrate");
    }

    public static class GL { public static bool wireframe { get; set; } }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class GUIStyleState { public Color textColor; }
    public class GUIStyle { public TextAnchor alignment; public int fontSize; public GUIStyleState normal = new GUIStyleState(); }

    public static class GUI
    {
        /// <summary>The labels drawn in the last OnGUI pass (there is no screen to draw them on).</summary>
        public static readonly List<string> labels = new List<string>();
        /// <summary>
        /// Only records the text; position and style are ignored and nothing is drawn, unlike
        /// Unity.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "ball", "ignoreBall" };
        public static int NameToLayer(string name) => names.IndexOf(name);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string name) => EngineHost.RequestScene(name);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation(name);
            EngineHost.asyncLoad = op;
            return op;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        readonly string scene;
        public float progress { get; private set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;
        internal AsyncOperation(string scene) { this.scene = scene; }

        // Loading takes a few frames; the scene is switched in once activation is allowed.
        internal void Advance()
        {
            if (isDone) return;
            // Progress here rises by 0.3 per call (0.3, 0.6, 0.9), so the scene switches in on the
            // fourth call at the earliest; Unity's progress follows the actual loading.
            if (progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.3f); return; }
            if (!allowSceneActivation) return;
            EngineHost.asyncLoad = null;
            EngineHost.LoadScene(scene);
            progress = 1f;
            isDone = true;
        }
    }
}

// Imported by the scripts, nothing used from them: a namespace needs one type to exist.
namespace UnityEngine.Analytics { public static class Analytics { } }
namespace UnityEngine.iOS { public static class NotificationServices { } }
namespace UnityEngine.Apple.ReplayKit { public static class ReplayKit { } }
