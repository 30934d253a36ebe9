// Stand-in for Unity's engine API (SceneManagement, AsyncOperation, Assertions)
// written for running the project's code on .NET.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete()
        {
            isDone = true;
            progress = 1f;
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => name != null;
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> order = new List<string>();
        static string pending;
        static AsyncOperation pendingOp;
        static Scene active = new Scene { name = "", buildIndex = -1 };

        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => order.Count;

        // Host API: the code that builds the scene's objects.
        public static void RegisterScene(string name, Action build)
        {
            if (!builders.ContainsKey(name)) order.Add(name);
            builders[name] = build;
        }

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);
        public static void LoadScene(int buildIndex) => LoadSceneAsync(buildIndex >= 0 && buildIndex < order.Count ? order[buildIndex] : "#" + buildIndex);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pendingOp?.Complete();
            pending = sceneName;
            pendingOp = new AsyncOperation();
            return pendingOp;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);

        internal static void ClearPending()
        {
            pending = null;
            pendingOp = null;
        }

        // Runs at the start of Host.Step(): destroy the old scene, build the new one with life cycle deferred,
        // then Awake/OnEnable the new objects in creation order.
        internal static void PerformPendingLoad()
        {
            if (pending == null) return;
            var op = pendingOp;
            if (op != null && !op.allowSceneActivation) { op.progress = 0.9f; return; }
            string name = pending;
            ClearPending();
            if (!builders.TryGetValue(name, out var build))
            {
                Console.Error.WriteLine("Error: Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            Runtime.DestroyAllLive(true);
            active = new Scene { name = name, buildIndex = order.IndexOf(name) };
            Time.levelLoadClock = Time.clock;
            Runtime.deferDepth++;
            try { build(); }
            catch (Exception e) { Runtime.Report(e, "scene builder '" + name + "'"); }
            finally { Runtime.deferDepth--; }
            Runtime.FlushDeferred();
            op?.Complete();
        }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static bool raiseExceptions = false;
        public static void IsTrue(bool condition, string message = null) { if (!condition) Fail(message); }
        public static void IsFalse(bool condition, string message = null) { if (condition) Fail(message); }
        public static void IsNotNull(object value, string message = null) { if (value == null || (value is Object o && !o)) Fail(message); }
        public static void IsNull(object value, string message = null) { if (value != null && !(value is Object o && !o)) Fail(message); }
        public static void AreEqual<T>(T expected, T actual, string message = null) { if (!Equals(expected, actual)) Fail(message); }
        public static void AreNotEqual<T>(T expected, T actual, string message = null) { if (Equals(expected, actual)) Fail(message); }
        static void Fail(string message) => Debug.LogError("Assertion failed. " + message);
    }
}
