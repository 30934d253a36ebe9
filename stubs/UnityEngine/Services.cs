// Stand-in for Unity's engine API (Input, Screen, Application, Debug, PlayerPrefs, Resources)
// written for running the project's code on .NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        /// <summary>
        /// Only three of Unity's key codes are defined here.
        /// </summary>
        Escape = 27, A = 97, T = 116,
    }

    public static class Input
    {
        static Vector2 mousePos, pendingMousePos;
        static bool pendingPressed, held, down, up;
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition => mousePos;
        /// <summary>
        /// Only button 0 is tracked, so other buttons always read false. Unity also reports buttons
        /// 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        // Host API: the mouse state the next frame sees; edges come from the change of `pressed`.
        public static void SetMouse(Vector2 screenPos, bool pressed)
        {
            pendingMousePos = screenPos;
            pendingPressed = pressed;
        }

        // Host API: GetKeyDown during the next frame, GetKeyUp the frame after.
        public static void PressKey(KeyCode key) => pendingKeys.Add(key);

        internal static void BeginFrame()
        {
            mousePos = pendingMousePos;
            down = pendingPressed && !held;
            up = !pendingPressed && held;
            held = pendingPressed;
            foreach (var k in keysHeld) if (!pendingKeys.Contains(k)) keysUp.Add(k);
            keysHeld.Clear();
            foreach (var k in pendingKeys) { keysDown.Add(k); keysHeld.Add(k); }
            pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            down = up = false;
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            mousePos = pendingMousePos = Vector2.zero;
            held = pendingPressed = false;
            pendingKeys.Clear();
            keysHeld.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are settable fixed defaults, not the live window size. Unity's Screen.width and
        /// Screen.height are read-only.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    public static class Application
    {
        static string dataDir;
        public static bool QuitRequested;

        public static string persistentDataPath
        {
            get
            {
                if (dataDir == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    dataDir = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SpaceShooter");
                }
                Directory.CreateDirectory(dataDir);
                return dataDir;
            }
            // Unity's persistentDataPath has no setter.
            set => dataDir = value;
        }
        /// <summary>
        /// This is the executable's base directory, not Unity's game data folder.
        /// </summary>
        public static string dataPath => AppContext.BaseDirectory;
        public static string identifier => "com.example.spaceshooter";

        /// <summary>
        /// Unlike Unity's Quit, which shuts the player down, this only prints a line and sets
        /// QuitRequested.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            QuitRequested = true;
        }
        /// <summary>
        /// The URL is only printed, not opened.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        static bool Verbose => Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
        /// <summary>
        /// Log and LogWarning print only when UNITY_LOG is "1", while Unity always logs them.
        /// </summary>
        public static void Log(object message) { if (Verbose) Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { if (Verbose) Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Data
        {
            get
            {
                var path = FilePath;
                if (store != null && loadedFrom == path) return store;
                loadedFrom = path;
                store = null;
                try { if (File.Exists(path)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)); }
                catch (Exception e) { Debug.LogError("PlayerPrefs: cannot read " + path + ": " + e.Message); }
                store ??= new Store();
                store.ints ??= new Dictionary<string, int>();
                store.floats ??= new Dictionary<string, float>();
                store.strings ??= new Dictionary<string, string>();
                return store;
            }
        }

        static void Write()
        {
            var s = Data;
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true }));
        }

        static void Remove(Store s, string key) { s.ints.Remove(key); s.floats.Remove(key); s.strings.Remove(key); }

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Every Set writes the whole store to the file at once, so Save below does nothing. Unity
        /// writes PlayerPrefs on Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { var s = Data; Remove(s, key); s.ints[key] = value; Write(); }
        public static void SetFloat(string key, float value) { var s = Data; Remove(s, key); s.floats[key] = value; Write(); }
        public static void SetString(string key, string value) { var s = Data; Remove(s, key); s.strings[key] = value ?? ""; Write(); }
        public static bool HasKey(string key) { var s = Data; return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key); }
        public static void Save() { }

        internal static void DropCache() { store = null; loadedFrom = null; }
    }

    public static class Resources
    {
        sealed class Entry
        {
            public Object asset;
            public Func<GameObject> build;
        }

        static readonly Dictionary<string, Entry> registry = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);

        static string Root => Path.Combine(Application.dataPath, "Resources");
        static string Norm(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        // Host API: a prefab built lazily on first use through Host.Prefab, then cached.
        public static void Register(string path, Func<GameObject> build) => registry[Norm(path)] = new Entry { build = build };

        static string LastSegment(string path) => path.Substring(path.LastIndexOf('/') + 1);

        static Object AssetOf(string path, Entry e)
        {
            if (e.asset == null)
            {
                e.asset = Host.Prefab(e.build);
                if (e.asset != null) e.asset.name = LastSegment(path);
            }
            return e.asset;
        }

        static Object Match(Object asset, Type type)
        {
            if (Object.IsNull(asset)) return null;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        static TextAsset LoadText(string file) =>
            new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };

        static IEnumerable<string> Files(string dir)
        {
            if (!Directory.Exists(dir)) yield break;
            var files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var f in files)
                if (!f.EndsWith(".meta", StringComparison.Ordinal)) yield return f;
        }

        // The file whose name without extension is the path's last segment (exact case preferred).
        static string FindFile(string path)
        {
            string name = Path.GetFileName(path), loose = null;
            foreach (var f in Files(Path.GetDirectoryName(Path.Combine(Root, path))))
            {
                var n = Path.GetFileNameWithoutExtension(f);
                if (n == name) return f;
                if (loose == null && string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) loose = f;
            }
            return loose;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            path = Norm(path);
            if (type == typeof(TextAsset))
            {
                var file = FindFile(path);
                if (file != null) return LoadText(file);
            }
            if (registry.TryGetValue(path, out var e))
            {
                var found = Match(AssetOf(path, e), type);
                if (found != null) return found;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (var o in LoadAll(path, typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
        public static Object[] LoadAll(string path, Type type)
        {
            var folder = Norm(path);
            var result = new List<Object>();
            foreach (var key in new List<string>(registry.Keys))
            {
                if (folder.Length > 0 && !key.StartsWith(folder + "/", StringComparison.OrdinalIgnoreCase)) continue;
                var found = Match(AssetOf(key, registry[key]), type);
                if (found != null) result.Add(found);
            }
            return result.ToArray();
        }
    }
}
