// Stand-in for Unity's engine API (coroutines and yield instructions)
// written for running the project's code on .NET.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal WaitKind kind;
        internal double until;
        internal int frame;
        internal object waitObject;
        internal Coroutine child, waiter;
        internal Coroutine() { }
    }

    internal enum WaitKind { NextFrame, Scaled, EndOfFrame, Child }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }


    internal static partial class Runtime
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (mb.destroyed || !mb.owner.IsLive || !mb.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.owner == (object)mb) Stop(co);
        }

        internal static void Stop(Coroutine co)
        {
            co.done = true;
            if (co.child != null && co.waitObject is IEnumerator && !co.child.done) Stop(co.child);
        }

        // Runs the enumerator up to its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                Report(e, co.owner.GetType().Name + "." + (co.methodName ?? "coroutine"));
                more = false;
            }
            if (co.done) return;
            if (!more)
            {
                // A finished nested coroutine resumes the one waiting on it at once.
                co.done = true;
                var w = co.waiter;
                if (w != null && !w.done && w.child == co && !w.owner.destroyed) Advance(w);
                return;
            }
            var y = co.routine.Current;
            co.frame = Time.frameCount;
            co.waitObject = y;
            co.child = null;
            switch (y)
            {
                case WaitForSeconds w:
                    co.kind = WaitKind.Scaled;
                    co.until = Time.clock + w.seconds;
                    break;
                case WaitForEndOfFrame _:
                    co.kind = WaitKind.EndOfFrame;
                    break;
                case Coroutine c:
                    co.kind = WaitKind.Child;
                    co.child = c;
                    c.waiter = co;
                    break;
                case IEnumerator e:
                    co.kind = WaitKind.Child;
                    co.child = StartCoroutine(co.owner, e, co.methodName);
                    if (co.child != null) co.child.waiter = co;
                    break;
                // Any other yielded value, null included, resumes on the next frame here; Unity
                // does the same for null, but makes an AsyncOperation wait until the operation
                // finishes and WaitForFixedUpdate wait for the next physics step.
                default:
                    co.kind = WaitKind.NextFrame;
                    break;
            }
        }

        static bool Ready(Coroutine co)
        {
            bool later = Time.frameCount > co.frame;
            switch (co.kind)
            {
                case WaitKind.Scaled: return later && Time.clock >= co.until - 1e-6;
                case WaitKind.EndOfFrame: return false;
                case WaitKind.Child: return co.child == null || co.child.done;
                default: return later;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.owner.activeInHierarchy) { co.done = true; continue; }
                if (endOfFrame ? co.kind == WaitKind.EndOfFrame : Ready(co)) Advance(co);
            }
        }
    }
}
