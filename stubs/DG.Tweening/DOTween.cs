// Stand-in for the DOTween tween library (DG.Tweening): move, rotate, scale and anchor tweens with eases and callbacks.
// Tweens advance on DOTween.ManualUpdate, which the engine stand-in's frame step calls once per frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// The library's RotateMode also has FastBeyond360, WorldAxisAdd and LocalAxisAdd; this stub
    /// has only Fast, so every rotation takes the per-axis shortest path.
    /// </summary>
    public enum RotateMode
    {
        // Shortest path per axis (-180..180 degrees).
        Fast
    }

    public abstract class Tween
    {
        internal Component target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.Unset;
        internal AnimationCurve curve;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;
        internal bool started;
        internal bool active = true;
        internal System.Action begin;
        internal System.Action<float> apply;

        internal float Fraction(float t)
        {
            if (curve != null) return curve.Evaluate(t);
            return EaseFunctions.Evaluate(ease, t);
        }

        // Removes the tween and runs OnKill once.
        internal void Kill()
        {
            if (!active) return;
            active = false;
            DOTween.tweens.Remove(this);
            try { if (onKill != null) onKill(); }
            catch (System.Exception e) { UnityEngine.Debug.LogWarning("An error inside a tween callback: " + e); }
        }
    }

    public sealed class Tweener : Tween
    {
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(Component target, float duration, System.Action begin, System.Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            tweens.Add(t);
            return t;
        }

        // The frame step's contract: advances every live tween by deltaTime.
        public static void ManualUpdate(float deltaTime)
        {
            // In the library, ManualUpdate takes both scaled and unscaled delta time and moves
            // only tweens set to UpdateType.Manual; this stub advances every tween, with no
            // delays, loops or time scale.
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.target == null)
                {
                    // Target destroyed: killed silently.
                    t.active = false;
                    tweens.Remove(t);
                    continue;
                }
                if (!t.started)
                {
                    t.started = true;
                    t.begin();
                }
                t.elapsed += deltaTime;
                if (t.elapsed >= t.duration)
                {
                    t.apply(1f);
                    // A callback that throws is logged and only ends its own tween, as the library does.
                    try { if (t.onComplete != null) t.onComplete(); }
                    catch (System.Exception e) { UnityEngine.Debug.LogWarning("An error inside a tween callback: " + e); }
                    t.Kill();
                }
                else
                {
                    t.apply(t.Fraction(t.elapsed / t.duration));
                }
            }
        }

        internal static int Kill(Component target)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.active && ReferenceEquals(t.target, target))
                {
                    t.Kill();
                    n++;
                }
            }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The library also has SetEase overloads that take overshoot, amplitude and period; this
        /// stub has only these two.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.curve = null;
            return t;
        }

        // The curve maps normalized time 0..1 to the eased fraction.
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            t.curve = curve;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float f)
        {
            if (f == 1f) return b;
            return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
        }

        static float ShortestDelta(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            else if (d < -180f) d += 360f;
            return d;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return DOTween.Add(target, duration, () => from = target.localPosition,
                f => target.localPosition = Lerp(from, endValue, f));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return DOTween.Add(target, duration, () => from = target.localScale,
                f => target.localScale = Lerp(from, endValue, f));
        }

        // RotateMode.Fast: each euler axis turns the shortest way to its end angle.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default(Vector3);
            Vector3 delta = default(Vector3);
            return DOTween.Add(target, duration,
                () =>
                {
                    from = target.localRotation.eulerAngles;
                    delta = new Vector3(ShortestDelta(from.x, endValue.x), ShortestDelta(from.y, endValue.y), ShortestDelta(from.z, endValue.z));
                },
                f =>
                {
                    if (f == 1f)
                        target.localRotation = Quaternion.Euler(endValue);
                    else
                        target.localRotation = Quaternion.Euler(new Vector3(from.x + delta.x * f, from.y + delta.y * f, from.z + delta.z * f));
                });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Add(target, duration, () => from = target.anchoredPosition.x,
                f =>
                {
                    float x = f == 1f ? endValue : from + (endValue - from) * f;
                    target.anchoredPosition = new Vector2(x, target.anchoredPosition.y);
                });
        }

        // Kills the target's tweens: OnKill runs, OnComplete does not. Returns how many were killed.
        public static int DOKill(this Component target)
        {
            // The library's DOKill takes a complete flag that first jumps tweens to their end;
            // this stub has none, so OnComplete never runs from a kill.
            return DOTween.Kill(target);
        }
    }
}
