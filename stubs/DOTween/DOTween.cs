// Stand-in for DOTween's static API, enums and frame driver, written for running the project's code on .NET.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public enum PathType { Linear }

    // The eases the project uses.
    public enum Ease
    {
        Linear, InOutSine, InQuad, OutQuad, InBack, OutBack, OutBounce
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => Add(new ValueTweener(null, duration, new Vector3(endValue, 0, 0),
                () => new Vector3(getter(), 0, 0), v => setter((int)Math.Round(v.x))));

        // Sends the tweens with this target to their end (OnComplete included) and kills them;
        // tweens with infinite loops are left alone, as in DOTween.
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            int count = 0;
            foreach (var t in Matching(targetOrId))
            {
                if (t.loops < 0) continue;
                t.Complete();
                count++;
            }
            return count;
        }

        public static bool IsTweening(object targetOrId) => Matching(targetOrId).Count > 0;

        internal static int Kill(object target, bool complete)
        {
            var found = Matching(target);
            foreach (var t in found)
            {
                if (complete) t.Complete();
                t.active = false;
            }
            return found.Count;
        }

        static List<Tween> Matching(object target)
            => target == null ? new List<Tween>() : tweens.FindAll(t => t.active && target.Equals(t.target));

        internal static T Add<T>(T tween) where T : Tween
        {
            if (runner is null || runner == null)
            {
                if (!(runner is null)) tweens.Clear();   // the old driver was destroyed (e.g. Host.Reset)
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        // One frame for every tween; tweens made or killed by callbacks take effect from the next frame.
        internal static void Tick(float deltaTime)
        {
            Exception error = null;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetDestroyed) { t.active = false; continue; }
                try { t.Update(deltaTime); }
                catch (Exception e) { t.active = false; error ??= e; }
            }
            tweens.RemoveAll(t => !t.active);
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Hidden driver that ticks all tweens once per frame in scaled time.
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Tick(Time.deltaTime);
    }
}
