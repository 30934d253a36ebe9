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
        internal void Complete()
        {
            isDone = true;
            progress = 1f;
        }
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
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;
        static AsyncOperation pendingOp;
        static Scene active = new Scene { name = "" };

        // Host API: the code that builds the scene's objects.
        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pendingOp?.Complete();
            pending = sceneName;
            pendingOp = new AsyncOperation();
            return pendingOp;
        }

        internal static void ClearPending()
        {
            pending = null;
            pendingOp = null;
        }

        internal static void Reset()
        {
            ClearPending();
            active = new Scene { name = "" };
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
            active = new Scene { name = name };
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
    }
}
