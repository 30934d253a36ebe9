// Stand-in for DOTween's shortcut and settings extension methods, written for running the project's code on .NET.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// This stub ignores the snapping argument, unlike DOTween, which rounds the tweened values
        /// to whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vector(target, duration, endValue, () => target.position, v => target.position = v);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
            => Float(target, duration, endValue, () => target.position.y,
                y => { var p = target.position; p.y = y; target.position = p; });

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
            => Float(target, duration, endValue, () => target.localPosition.x,
                x => { var p = target.localPosition; p.x = x; target.localPosition = p; });

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
            => Float(target, duration, endValue, () => target.localPosition.y,
                y => { var p = target.localPosition; p.y = y; target.localPosition = p; });

        // Turns the shortest way, as DOTween's default rotate mode does.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            var tween = Vector(target, duration, endValue, () => target.localEulerAngles, v => target.localEulerAngles = v);
            tween.shortestAngles = true;
            return tween;
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Vector(target, duration, endValue, () => target.localScale, v => target.localScale = v);

        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
            => DOTween.Add(new PathTweener(target, duration, path, () => target.position, v => target.position = v));

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
            => DOTween.Add(new PathTweener(target, duration, path, () => target.localPosition, v => target.localPosition = v));

        public static Tweener DOFade(this Image target, float endValue, float duration)
            => Float(target, duration, endValue, () => target.color.a,
                a => { var c = target.color; c.a = a; target.color = c; });

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => Float(target, duration, endValue, () => target.color.a,
                a => { var c = target.color; c.a = a; target.color = c; });

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => Float(target, duration, endValue, () => target.alpha, a => target.alpha = a);

        // Kills the tweens whose target is this component; with complete, first sends them to their end.
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        static ValueTweener Vector(object target, float duration, Vector3 endValue, Func<Vector3> getter, Action<Vector3> setter)
            => DOTween.Add(new ValueTweener(target, duration, endValue, getter, setter));

        static ValueTweener Float(object target, float duration, float endValue, Func<float> getter, Action<float> setter)
            => Vector(target, duration, new Vector3(endValue, 0, 0), () => new Vector3(getter(), 0, 0), v => setter(v.x));
    }

    // Settings chained on a tween; like DOTween, they accept a null tween and do nothing with it.
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null) t.delay = delay;
            return t;
        }

        // loops: -1 for infinite; with Yoyo each way counts as one loop.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t == null) return t;
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }

        // The duration argument becomes units per second.
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            if (t != null) t.speedBased = isSpeedBased;
            return t;
        }

        // End value (or each path waypoint) becomes an offset from the start value.
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null) t.relative = isRelative;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Kills the tween; with complete, first sends it to its end and runs OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null) return;
            if (complete) t.Complete();
            t.active = false;
        }
    }
}
