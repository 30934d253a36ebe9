// Stand-in for DOTween's Tween, Tweener and Sequence types and its eases, written for running the project's code on .NET.
using System;
using DG.Tweening.Plugins;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only delay, loops, ease, speed-based and relative settings and two callbacks are modelled
    /// here; a DOTween tween can also be paused, played backwards, rewound and given its own
    /// timeScale, and this stub has none of that.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration, delay;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;                 // -1 = infinite
        internal LoopType loopType;
        internal bool speedBased, relative;
        /// <summary>
        /// Only OnUpdate and OnComplete are held; DOTween also has OnStart, OnStepComplete, OnKill
        /// and other callbacks, which this stub can never fire.
        /// </summary>
        internal TweenCallback onUpdate, onComplete;
        internal bool active = true;            // false once killed or completed
        bool started;
        float delayElapsed, elapsed;
        int completedLoops;

        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        // Hooks for the value being tweened: capture start values, set the value at an eased position,
        // report the distance covered (for speed-based tweens).
        internal virtual void Startup() { }
        internal virtual void Apply(float easedPosition) { }
        internal virtual float Distance() => 0f;

        void Begin()
        {
            started = true;
            Startup();
            if (speedBased)
            {
                float distance = Distance();
                duration = distance <= 0f ? 0f : distance / duration;
            }
        }

        internal void Update(float deltaTime)
        {
            if (!started)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay) return;
                deltaTime = delayElapsed - delay;
                Begin();
            }
            elapsed += deltaTime;
            while (elapsed >= duration)
            {
                if (loops >= 0 && completedLoops + 1 >= loops) { Complete(); return; }
                completedLoops++;
                if (duration <= 0f) { elapsed = 0f; break; }
                elapsed -= duration;
            }
            Apply(Position(duration > 0f ? elapsed / duration : 1f));
            onUpdate?.Invoke();
        }

        // Jumps to the end of the last loop, runs OnUpdate and OnComplete; no effect with infinite loops.
        internal void Complete()
        {
            if (!active || loops < 0) return;
            if (TargetDestroyed) { active = false; return; }
            if (!started) Begin();
            while (completedLoops < loops - 1)
            {
                completedLoops++;
            }
            Apply(Position(1f));
            active = false;
            onUpdate?.Invoke();
            onComplete?.Invoke();
        }

        float Position(float t)
        {
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1) t = 1f - t;
            return Easing.Evaluate(ease, t);
        }
    }

    public abstract class Tweener : Tween { }

    // Exists so Sequence fields can be declared and killed; nothing here builds one.
    public sealed class Sequence : Tween
    {
        Sequence() { }
    }

    // Tweens up to three floats (a float or int value uses x only).
    internal sealed class ValueTweener : Tweener
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 endValue;
        internal bool shortestAngles;
        Vector3 start, change;

        internal ValueTweener(object target, float duration, Vector3 endValue, Func<Vector3> getter, Action<Vector3> setter)
        {
            this.target = target;
            this.duration = duration;
            this.endValue = endValue;
            this.getter = getter;
            this.setter = setter;
        }

        internal override void Startup()
        {
            start = getter();
            change = relative ? endValue : endValue - start;
            if (shortestAngles && !relative)
                change = new Vector3(Wrap(change.x), Wrap(change.y), Wrap(change.z));
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
        }

        internal override void Apply(float p) => setter(start + change * p);
        internal override float Distance() => change.magnitude;
    }

    // Moves from the current position through the waypoints along straight segments, evenly by distance.
    internal sealed class PathTweener : Tweener
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3[] waypoints;
        Vector3[] points;
        float[] lengths;

        internal PathTweener(object target, float duration, Vector3[] waypoints, Func<Vector3> getter, Action<Vector3> setter)
        {
            this.target = target;
            this.duration = duration;
            this.waypoints = (Vector3[])waypoints.Clone();
            this.getter = getter;
            this.setter = setter;
        }

        /// <summary>
        /// Only straight segments are built between the points, so DOTween's curved path types,
        /// such as CatmullRom, have no counterpart here.
        /// </summary>
        internal override void Startup()
        {
            var start = getter();
            points = new Vector3[waypoints.Length + 1];
            points[0] = start;
            for (int i = 0; i < waypoints.Length; i++)
                points[i + 1] = relative ? start + waypoints[i] : waypoints[i];
            lengths = PathPlugin.CumulativeLengths(points);
        }

        internal override void Apply(float p) => setter(PathPlugin.Evaluate(points, lengths, p));
        internal override float Distance() => lengths[lengths.Length - 1];
    }

    // Standard easing curves over t in [0, 1].
    internal static class Easing
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: return 1f - Evaluate(Ease.InBack, 1f - t);
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default: return 1f - (1f - t) * (1f - t);   // OutQuad
            }
        }
    }
}

namespace DG.Tweening.Plugins
{
    // Polyline maths for path tweens.
    public static class PathPlugin
    {
        internal static float[] CumulativeLengths(Vector3[] points)
        {
            var lengths = new float[points.Length];
            for (int i = 1; i < points.Length; i++)
                lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
            return lengths;
        }

        // Point at fraction p of the total length; p outside [0, 1] extends the first or last segment.
        internal static Vector3 Evaluate(Vector3[] points, float[] lengths, float p)
        {
            float total = lengths[lengths.Length - 1];
            if (total <= 0f) return points[points.Length - 1];
            float d = p * total;
            int i = 1;
            while (i < points.Length - 1 && (lengths[i] < d || lengths[i] == lengths[i - 1])) i++;
            while (i > 1 && lengths[i] == lengths[i - 1]) i--;
            float segment = lengths[i] - lengths[i - 1];
            return points[i - 1] + (points[i] - points[i - 1]) * ((d - lengths[i - 1]) / segment);
        }
    }
}
