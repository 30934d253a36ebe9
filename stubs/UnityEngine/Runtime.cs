// Stand-in for Unity's engine API (player loop: life-cycle messages, destruction, Invoke, Time and the Host driver)
// written for running the project's code on .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static float FrameTime { get; set; } = 1f / 30f;
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        public static void Step() => Runtime.Step();

        public static void Run(float seconds)
        {
            double end = Time.unscaledClock + seconds;
            while (Time.unscaledClock < end - 1e-6) Step();
        }

        public static void Reset() => Runtime.Reset();

        public static GameObject Prefab(Func<GameObject> build)
        {
            Runtime.prefabDepth++;
            try { return build(); }
            finally { Runtime.prefabDepth--; }
        }

        public static void Quit()
        {
            var all = Runtime.behaviours.ToArray();
            foreach (var mb in all) if (!mb.destroyed) Runtime.SendTo(mb, "OnApplicationFocus", false);
        }
    }

    public static class Time
    {
        internal static double clock, unscaledClock, fixedAccumulator;
        internal static bool inFixedStep;
        static float scale = 1f;
        static float frameDelta;

        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        /// <summary>
        /// Unlike Unity, which smooths this value over recent frames, this stub returns the
        /// unsmoothed deltaTime.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// This counts only the unscaled frame time that each Step adds, so it does not move
        /// between steps. Unity reports real elapsed time instead.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledClock;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static int frameCount { get; private set; }

        internal static void Advance(float frame)
        {
            frameCount++;
            frameDelta = frame * scale;
            unscaledClock += frame;
            clock += frameDelta;
            fixedAccumulator += frameDelta;
        }

        internal static void ResetClock()
        {
            clock = unscaledClock = fixedAccumulator = 0;
            fixedDeltaTime = 0.02f;
            frameDelta = 0f;
            scale = 1f;
            frameCount = 0;
            inFixedStep = false;
        }
    }

    // Message lookup by name through the component's type and its base types (private ones included), cached per type.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static MethodInfo Find(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (cache.TryGetValue(key, out var m)) return m;
            MethodInfo exact = null, noArgs = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(Flags))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    int n = mi.GetParameters().Length;
                    if (n == argc && exact == null) exact = mi;
                    if (n == 0 && noArgs == null) noArgs = mi;
                }
                if (exact != null) break;
            }
            m = exact ?? noArgs;
            cache[key] = m;
            return m;
        }
    }

    internal sealed class InvokeEntry
    {
        public MonoBehaviour owner;
        public string method;
        public double due;
        public float rate;
        public bool cancelled;
    }

    internal static partial class Runtime
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int prefabDepth, deferDepth, suspendDepth;
        internal static bool inFrame;
        static readonly List<GameObject> pendingDetach = new List<GameObject>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        internal static void Report(Exception e, string where)
        {
            if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
            Console.Error.WriteLine("Exception in " + where + ": " + e);
            Host.Exceptions.Add(e);
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (Exception e) { Report(e, mb.GetType().Name + "." + m.Name); return null; }
        }

        internal static object SendTo(MonoBehaviour mb, string message, params object[] args)
        {
            var m = Messages.Find(mb.GetType(), message, args.Length);
            if (m == null) return null;
            return Call(mb, m, m.GetParameters().Length == 0 ? null : args);
        }

        internal static void Register(GameObject go)
        {
            if (prefabDepth > 0) go.isAsset = true;
            else objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < objects.Count; i++)
                if (!objects[i].destroyed) yield return objects[i];
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- life cycle ----

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb) || !c.owner.IsLive) return;
            behaviours.Add(mb);
            if (deferDepth == 0 && suspendDepth == 0 && c.owner.activeInHierarchy) ActivateComponent(mb);
        }

        static void ActivateComponent(MonoBehaviour mb)
        {
            var go = mb.owner;
            if (mb.destroyed || !go.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                SendTo(mb, "Awake");
            }
            if (mb.enabled && !mb.enableCalled && !mb.destroyed && go.activeInHierarchy)
            {
                mb.enableCalled = true;
                SendTo(mb, "OnEnable");
            }
        }

        static void DisableComponent(MonoBehaviour mb)
        {
            if (mb.enableCalled)
            {
                mb.enableCalled = false;
                SendTo(mb, "OnDisable");
            }
        }

        internal static void ActivateObject(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.IsLive || !go.activeInHierarchy) return;
                if (c is MonoBehaviour mb) ActivateComponent(mb);
            }
        }

        // Brings the object and its children in line with their activeInHierarchy state (parent first).
        internal static void SyncHierarchy(GameObject go)
        {
            if (!go.IsLive) return;
            if (go.activeInHierarchy)
            {
                if (deferDepth > 0 || suspendDepth > 0) return;
                ActivateObject(go);
            }
            else
            {
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        DisableComponent(mb);
                        StopCoroutines(mb);
                    }
            }
            foreach (var child in go.rectTransform.children.ToArray()) SyncHierarchy(child.owner);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.owner == null || !mb.owner.IsLive || mb.destroyed || !mb.awoken) return;
            if (!mb.enabled) DisableComponent(mb);
            else if (deferDepth == 0 && mb.owner.activeInHierarchy && !mb.enableCalled)
            {
                mb.enableCalled = true;
                SendTo(mb, "OnEnable");
            }
        }

        // Awake/OnEnable for objects created while life cycle was deferred (scene builder), in creation order.
        internal static void FlushDeferred()
        {
            foreach (var go in objects.ToArray())
                if (go.IsLive && go.activeInHierarchy) ActivateObject(go);
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            if (Object.IsNull(obj) || obj.destroying) return;
            if ((obj as GameObject ?? (obj as Component)?.owner)?.isAsset == true)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
                return;
            }
            if (obj is GameObject go) DestroyGameObject(go, false);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        /// <summary>
        /// The objects and components are marked destroyed at once, and only detaching from the
        /// parent waits for the end of the frame. No OnDestroy is sent. Unity instead sends
        /// OnDestroy and finishes destruction after the current Update loop.
        /// </summary>
        static void DestroyGameObject(GameObject go, bool immediate)
        {
            var subtree = go.rectTransform.SubtreeSnapshot();
            foreach (var t in subtree) t.owner.destroying = true;
            foreach (var t in subtree)
                foreach (var c in t.owner.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) DisableComponent(mb);
            foreach (var t in subtree)
            {
                t.owner.destroyed = true;
                foreach (var c in t.owner.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour mb) ForgetBehaviour(mb);
                }
            }
            if (go.rectTransform.parentTransform == null) return;
            if (immediate || !inFrame) Detach(go);
            else pendingDetach.Add(go);
        }

        static void Detach(GameObject go)
        {
            var p = go.rectTransform.parentTransform;
            if (p == null) return;
            p.children.Remove(go.rectTransform);
            go.rectTransform.parentTransform = null;
        }

        /// <summary>
        /// The component gets OnDisable but never OnDestroy, and it leaves its object's component
        /// list at once. Unity sends OnDestroy and removes the component after the current Update
        /// loop.
        /// </summary>
        static void DestroyComponent(Component c)
        {
            c.destroying = true;
            if (c is MonoBehaviour mb)
            {
                DisableComponent(mb);
                ForgetBehaviour(mb);
            }
            c.destroyed = true;
            c.owner.components.Remove(c);
        }

        static void ForgetBehaviour(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            CancelInvoke(mb);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate)
        {
            if (mb.destroyed) return;
            invokes.Add(new InvokeEntry { owner = mb, method = method, due = Time.clock + Math.Max(0f, delay), rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb)
        {
            foreach (var e in invokes)
                if (e.owner == (object)mb) e.cancelled = true;
            invokes.RemoveAll(e => e.cancelled);
        }

        static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                int guard = 0;
                while (!e.cancelled && Time.clock >= e.due - 1e-6 && guard++ < 1000)
                {
                    if (e.owner.destroyed) { e.cancelled = true; break; }
                    if (e.rate >= 0f) e.due += Math.Max(e.rate, 1e-4);
                    else e.cancelled = true;
                    var m = Messages.Find(e.owner.GetType(), e.method, 0);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                    else Call(e.owner, m, null);
                }
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        // ---- frame ----

        internal static void Step()
        {
            inFrame = true;
            try
            {
                SceneManager.PerformPendingLoad();
                Time.Advance(Host.FrameTime);
                Input.BeginFrame();

                while (Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
                {
                    Time.fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    try
                    {
                        ForEachStarted("FixedUpdate");
                        Physics2D.Simulate(Time.fixedDeltaTime);
                    }
                    finally { Time.inFixedStep = false; }
                }

                // Start runs only after this frame's FixedUpdate steps, so a newly started
                // behaviour gets its first FixedUpdate in the next frame. In Unity, Start comes
                // before the first FixedUpdate.
                foreach (var mb in behaviours.ToArray())
                {
                    if (mb.destroyed || mb.started || !mb.awoken || !mb.enabled || !mb.owner.activeInHierarchy) continue;
                    mb.started = true;
                    SendTo(mb, "OnApplicationFocus", true);
                    if (mb.destroyed || !mb.owner.activeInHierarchy) continue;
                    if (SendTo(mb, "Start") is IEnumerator routine && !mb.destroyed && mb.owner.activeInHierarchy)
                        StartCoroutine(mb, routine, "Start");
                }
                // No LateUpdate is sent anywhere in the frame, unlike Unity, which calls
                // LateUpdate after Update.
                ForEachStarted("Update");
                RunInvokes();
                RunCoroutines(false);
                RunCoroutines(true);
                Input.EndFrame();
            }
            finally
            {
                inFrame = false;
                EndOfFrameCleanup();
            }
        }

        static void ForEachStarted(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.started && mb.enabled && mb.owner.activeInHierarchy)
                    SendTo(mb, message);
        }

        static void EndOfFrameCleanup()
        {
            foreach (var go in pendingDetach) Detach(go);
            pendingDetach.Clear();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        internal static void DestroyAllLive(bool keepDontDestroy)
        {
            for (int pass = 0; pass < 5; pass++)
            {
                bool any = false;
                foreach (var go in objects.ToArray())
                    if (go.IsLive && go.rectTransform.parentTransform == null && !(keepDontDestroy && go.dontDestroy))
                    {
                        any = true;
                        DestroyGameObject(go, true);
                    }
                if (!any) break;
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void Reset()
        {
            SceneManager.Reset();
            DestroyAllLive(false);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDetach.Clear();
            deferDepth = suspendDepth = 0;
            Physics2D.ClearContacts();
            Time.ResetClock();
            Input.Clear();
            PlayerPrefs.DropCache();
            Application.QuitRequested = false;
            Host.Exceptions.Clear();
        }
    }
}
