// Stand-in for Unity's engine API (SceneManagement, AsyncOperation, Assertions)
// written for running the project's code on .NET.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction { }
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
            pending = sceneName;
            return new AsyncOperation();
        }

        internal static void Reset()
        {
            pending = null;
            active = new Scene { name = "" };
        }

        // Runs at the start of Host.Step(): destroy the old scene, build the new one with life cycle deferred,
        // then Awake/OnEnable the new objects in creation order.
        internal static void PerformPendingLoad()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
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
        }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
